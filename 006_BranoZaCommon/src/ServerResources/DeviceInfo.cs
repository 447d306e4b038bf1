/*
 * Registers a single DeviceInfoService endpoint under BranoZaServer; Edition is not set.
 */
namespace BranoZa.Common.ServerResources
{
	public class DeviceInfo : Contents
	{
		public ContentPage DeviceInfoService { get; set; }

		public DeviceInfo()
		{
			this.DeviceInfoService = this.AddContentPage("DeviceInfoService");
			this.DeviceInfoService.Path = "/BranoZaServer/DeviceInfo/DeviceInfoService.svc";
		}
	}
}
