/*
 * Registers two public ProductInfo resources without setting Edition: an HTML news page and an XML
 * document library, each in its own subfolder.
 */
namespace BranoZa.Common.ServerResources
{
	public class ProductInfo : Contents
	{
		public ContentPage ProductInfoPage { get; set; }
		public ContentPage DocumentLibrary { get; set; }

		public ProductInfo()
		{
			this.ProductInfoPage = this.AddContentPage("ProductInfoPage");
			this.ProductInfoPage.Path = "/BranoZaServer/Public/ProductInfo/Advertise/ProductInfoNews.html";

			this.DocumentLibrary = this.AddContentPage("DocumentLibrary");
			this.DocumentLibrary.Path = "/BranoZaServer/Public/ProductInfo/DocumentLibrary/DocumentLibrary.xml";
		}
	}
}
