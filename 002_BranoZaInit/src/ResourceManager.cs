using System.Globalization;
using BranoZaInit.Properties;

namespace BranoZaInit
{
	/// <summary>
	/// リソースの管理クラス
	/// </summary>
	public static class ResourceManager
	{
		/// <summary>
		/// 現在指定されているカルチャー情報を表します。
		/// </summary>
		public static CultureInfo CurrentCultureInfo { get; set; }

		/// <summary>
		/// 指定した言語のリソースから、指定したキーで特定されるリソース文字列を取得します。
		/// </summary>
		/// <param name="key">リソース キーの文字列。</param>
		/// <param name="cultureInfo">リソースのロードに使用するカルチャー情報を表し、リソースの実際のロードの目的地でもあります。</param>
		/// <returns>
		/// 適切なカルチャー情報に基づいて指定されたリソースから取得されるリソース文字列が格納されます。
		/// </returns>
		public static string GetString(string key, CultureInfo cultureInfo)
		{
			// Only Japanese and English have their own resource sets. A null culture throws here.
			switch (cultureInfo.TwoLetterISOLanguageName)
			{
				case "ja":
					return Resource_ja.ResourceManager.GetString(key);
				case "en":
					return Resource_en.ResourceManager.GetString(key);
				default:
					// Every other language falls back to the neutral Properties.Resources set.
					return Properties.Resources.ResourceManager.GetString(key);
			}
		}

		/// <summary>
		/// 指定したキーで特定されるリソース文字列を取得します。
		/// </summary>
		/// <param name="key">リソース キーの文字列。</param>
		/// <returns>適切なカルチャー情報に基づいて指定されたリソースから取得されるリソース文字列が格納されます。</returns>
		public static string GetString(string key)
		{
			// Uses the culture set by Initializer.SetupCulture. Calling this earlier passes null.
			return GetString(key, CurrentCultureInfo);
		}
	}
}
