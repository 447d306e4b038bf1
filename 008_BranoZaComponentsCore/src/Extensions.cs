namespace BranoZa.Components.Core
{
	public static class Extensions
	{
		/// <summary>
		/// These fields are static, so all BranoZaContext instances share them; the context
		/// argument is never read.
		/// </summary>
		private static string emergencyCallServiceUrl = string.Empty;
		private static string windowsLiveRedirectUrl = string.Empty;

		public static string GetEmergencyCallOperatorServiceUrl(this BranoZaContext context)
		{
			return emergencyCallServiceUrl;
		}

		public static void SetEmergencyCallOperatorServiceUrl(this BranoZaContext context, string url)
		{
			emergencyCallServiceUrl = url;
		}

		public static string GetWindowsLiveRedirectUrl(this BranoZaContext context)
		{
			return windowsLiveRedirectUrl;
		}

		public static void SetWindowsLiveRedirectUrl(this BranoZaContext context, string url)
		{
			windowsLiveRedirectUrl = url;
		}
	}
}
