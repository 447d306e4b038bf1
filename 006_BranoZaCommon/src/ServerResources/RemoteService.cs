/*
 * Sets the EndUser edition and registers one XML resource holding the remote-service price data.
 */
namespace BranoZa.Common.ServerResources
{
	public class RemoteService : Contents
	{
		public ContentPage RemoteServicePrice { get; set; }

		public RemoteService()
		{
			this.Edition = ServerResource.EditionType.EndUser;

			this.RemoteServicePrice = this.AddContentPage("RemoteServicePrice");
			this.RemoteServicePrice.Path = "/BranoZaServer/Public/RemoteService/RemoteServicePrice.xml";
		}
	}
}
