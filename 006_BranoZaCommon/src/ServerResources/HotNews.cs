/*
 * Sets the EndUser edition and registers a News page whose path is a folder ending in a slash, not
 * a file.
 */
namespace BranoZa.Common.ServerResources
{
	public class HotNews : Contents
	{
		public ContentPage News { get; set; }

		public HotNews()
		{
			this.Edition = ServerResource.EditionType.EndUser;

			this.News = this.AddContentPage("News");
			this.News.Path = "/BranoZaServer/Public/HotNews/";
		}
	}
}
