namespace BranoZa.Common.ServerResources
{
	/// <summary>
	/// Declares the page paths of the reference device services. Both paths sit under the
	/// FieldServiceServer root, not BranoZaServer.
	/// </summary>
	public class ReferenceDevice : Contents
	{
		public ContentPage ReferenceDeviceService { get; set; }
		public ContentPage ExtraProcessService { get; set; }

		public ReferenceDevice()
		{
			this.ReferenceDeviceService = this.AddContentPage("ReferenceDeviceService");
			this.ReferenceDeviceService.Path = "/FieldServiceServer/ReferenceDevice/ReferenceDeviceService.svc";

			this.ExtraProcessService = this.AddContentPage("ExtraProcessService");
			this.ExtraProcessService.Path = "/FieldServiceServer/ReferenceDevice/ExtraProcessService.svc";
		}
	}
}
