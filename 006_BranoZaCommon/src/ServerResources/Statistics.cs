/*
 * Registers four pages under /BranoZaServer/Statistics without setting Edition: two ASPX pages,
 * one WCF service, and ModulesBase, which is a folder path ending in a slash rather than a file.
 */
namespace BranoZa.Common.ServerResources
{
	public class Statistics : Contents
	{
		public ContentPage UpdateReport { get; set; }
		public ContentPage GetReportData { get; set; }
		public ContentPage ModulesBase { get; set; }
		public ContentPage StatisticsService { get; set; }

		public Statistics()
		{
			UpdateReport = AddContentPage("UpdateReport");
			UpdateReport.Path = "/BranoZaServer/Statistics/UpdateReport.aspx";

			GetReportData = AddContentPage("GetReportData");
			GetReportData.Path = "/BranoZaServer/Statistics/GetReportData.aspx";

			ModulesBase = AddContentPage("ModulesBase");
			ModulesBase.Path = "/BranoZaServer/Statistics/Modules/";

			StatisticsService = AddContentPage("StatisticsService");
			StatisticsService.Path = "/BranoZaServer/Statistics/StatisticsService.svc";
		}
	}
}
