/*
 * Registers a single DiagnosisService endpoint under BranoZaServer; Edition is not set.
 */
namespace BranoZa.Common.ServerResources
{
	public class Diagnosis : Contents
	{
		public ContentPage DiagnosisService { get; set; }

		public Diagnosis()
		{
			this.DiagnosisService = this.AddContentPage("DiagnosisService");
			this.DiagnosisService.Path = "/BranoZaServer/Diagnosis/DiagnosisService.svc";
		}
	}
}
