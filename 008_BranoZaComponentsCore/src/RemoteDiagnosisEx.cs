/*
 * Keeps one emergency call service URL in a static field, read and written through extension
 * methods on RemoteDiagnosis that never use their resource argument.
 */
using BranoZa.Common.ServerResources;

namespace BranoZa.Components.Core
{
	public static class RemoteDiagnosisEx
	{
		/// <summary>
		/// Shared by every RemoteDiagnosis instance; the getter returns an empty string until the
		/// setter is called.
		/// </summary>
		private static string emergencyCallServiceUrl = string.Empty;

		public static string GetEmergencyCallServiceUrl(this RemoteDiagnosis resource)
		{
			return emergencyCallServiceUrl;
		}

		public static void SetEmergencyCallServiceUrl(this RemoteDiagnosis resource, string url)
		{
			emergencyCallServiceUrl = url;
		}
	}
}
