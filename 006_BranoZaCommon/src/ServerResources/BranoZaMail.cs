/*
 * Registers a single SendMail page under the BranoZaServer mail path; Edition is not set.
 */
namespace BranoZa.Common.ServerResources
{
	public class BranoZaMail : Contents
	{
		public ContentPage SendMail { get; set; }

		public BranoZaMail()
		{
			this.SendMail = this.AddContentPage("SendMail");
			this.SendMail.Path = "/BranoZaServer/BranoZaMail/SendMail.aspx";
		}
	}
}
