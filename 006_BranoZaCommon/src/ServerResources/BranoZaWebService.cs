/*
 * Sets the EndUser edition and registers three pages, each under its own server root: a
 * web-service info endpoint, the video-license page and the media page.
 */
namespace BranoZa.Common.ServerResources
{
	public class BranoZaWebService : Contents
	{
		public ContentPage WebServiceInfoService { get; set; }
		public ContentPage VideoLicense { get; set; }
		public ContentPage Media { get; set; }

		public BranoZaWebService()
		{
			this.Edition = ServerResource.EditionType.EndUser;

			this.WebServiceInfoService = AddContentPage("WebServiceInfoService");
			this.WebServiceInfoService.Path = "/WebServiceServer/DataService/WebServiceInfoService.svc";

			this.VideoLicense = AddContentPage("VideoLicense");
			this.VideoLicense.Path = "/LicenseServiceServer/Videos/Default.aspx";

			this.Media = AddContentPage("Media");
			this.Media.Path = "/MediaServer/Default.aspx";
		}
	}
}
