namespace Jaltavel
{
	/// <summary>
	/// Instance stays null until a derived class sets it through the protected setter.
	/// </summary>
	public abstract class Singleton<T>
	{
		/// <summary>
		/// シングルトンインスタンスを取得します。
		/// </summary>
		public static T Instance { get; protected set; }
	}
}
