/*
 * Sets the EndUser edition and registers one XML resource describing the available software.
 */
namespace BranoZa.Common.ServerResources
{
	public class SoftwareCenter : Contents
	{
		public ContentPage SoftwareInfo { get; set; }

		public SoftwareCenter()
		{
			this.Edition = ServerResource.EditionType.EndUser;

			this.SoftwareInfo = this.AddContentPage("SoftwareInfo");
			this.SoftwareInfo.Path = "/BranoZaServer/Public/SoftwareCenter/SoftwareInfo.xml";
		}
	}
}
