/*
 * Holds three remote-diagnosis pages, each created in the constructor by the inherited
 * AddContentPage call under a name and then given its server path.
 */
using System;

namespace BranoZa.Common.ServerResources
{
	[Obsolete]
	public class RemoteDiagnosis : Contents
	{

		public ContentPage UpdateReport
		{
			get;
			set;
		}

		public ContentPage GetReportData
		{
			get;
			set;
		}

		public ContentPage ModulesBase
		{
			get;
			set;
		}

		public RemoteDiagnosis()
		{
			UpdateReport = AddContentPage("UpdateReport");
			UpdateReport.Path = "/BranoZaServer/RemoteDiagnosis/UpdateReport.aspx";

			GetReportData = AddContentPage("GetReportData");
			GetReportData.Path = "/BranoZaServer/RemoteDiagnosis/GetReportData.aspx";

			ModulesBase = AddContentPage("ModulesBase");
			// Unlike the two .aspx pages, this path is a folder that ends in a slash.
			ModulesBase.Path = "/BranoZaServer/RemoteDiagnosis/Modules/";
		}
	}
}
