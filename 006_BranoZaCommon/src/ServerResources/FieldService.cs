/*
 * Sets the FieldService edition and registers two service endpoints, terminal registration and
 * public resources, both under the FieldServiceServer root rather than BranoZaServer.
 */
namespace BranoZa.Common.ServerResources
{
	public class FieldService : Contents
	{
		public ContentPage TerminalRegistrationService { get; set; }
		public ContentPage PublicResourceService { get; set; }

		public FieldService()
		{
			this.Edition = ServerResource.EditionType.FieldService;

			this.TerminalRegistrationService = AddContentPage("TerminalRegistrationService");
			this.TerminalRegistrationService.Path = "/FieldServiceServer/TerminalRegistration/TerminalRegistrationService.svc";

			this.PublicResourceService = AddContentPage("PublicResourceService");
			this.PublicResourceService.Path = "/FieldServiceServer/PublicResource/PublicResourceService.svc";
		}
	}
}
