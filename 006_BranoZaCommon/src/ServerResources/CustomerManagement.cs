/*
 * Sets the EndUser edition and registers the customer registration and customer search pages, both
 * under the BranoZaServer customer-management folder.
 */
namespace BranoZa.Common.ServerResources
{
	public class CustomerManagement : Contents
	{
		public ContentPage Registration { get; set; }
		public ContentPage Search { get; set; }

		public CustomerManagement()
		{
			this.Edition = ServerResource.EditionType.EndUser;

			this.Registration = this.AddContentPage("Registration");
			this.Registration.Path = "/BranoZaServer/CustomerManagement/CustomerRegistration.aspx";

			this.Search = this.AddContentPage("Search");
			this.Search.Path = "/BranoZaServer/CustomerManagement/CustomerSearch.aspx";
		}
	}
}
