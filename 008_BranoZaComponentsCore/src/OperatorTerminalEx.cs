/*
 * Extension methods on BranoZaContext get and set one static URL, so every context shares the same
 * value, which stays empty until set.
 */
using System.Windows.Forms;
using System.ServiceModel;
using BranoZa.BusinessLogic;
using BranoZa.Communications;
using BranoZa.Services.Interfaces;

namespace BranoZa.Components.Core {
	public static class OperatorTerminalEx {

		public static string GetEmergencyCallOperatorServiceUrl (this BranoZaContext context) {
			return emergencyCallServiceUrl;
		}

		/// <summary>
		/// Stores url unchanged, unchecked, for all contexts; the context argument goes unused.
		/// </summary>
		public static void SetEmergencyCallOperatorServiceUrl (this BranoZaContext context, string url) {
			emergencyCallServiceUrl = url;
		}

		static string emergencyCallServiceUrl = string.Empty;
	}
}
