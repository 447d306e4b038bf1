namespace Jaltavel
{
	/// <summary>
	/// Produces an object from arguments, with optional cancellation.
	/// </summary>
	public interface IObjectProvider
	{
		object Provide(object[] args);
		void Cancel();

		string Name { get; }
		bool ProviderSupportsCancellation { get; }
		bool CancellationPending { get; }
		bool Providing { get; }
	}
}
