using System;

namespace BranoZa.Common.ServerResources
{
	public class ResourceUpdater : Contents
	{
		public ContentPage UpdateResourceInfo { get; set; }

		public string UpdaterModuleFolder {
			get
			{
				// UpdateResourceInfo のフォルダまでのパスを返す
				var baseUri = new Uri(UpdateResourceInfo.ServerUrl);
				// Resolving "./" against the file URL drops the file name and keeps the trailing
				// slash.
				var folderUri = new Uri(baseUri, "./");
				// Trims the trailing slash so callers can append "/" and a file name.
				return folderUri.AbsoluteUri.TrimEnd('/');
			}
		}

		public ResourceUpdater()
		{
			this.UpdateResourceInfo = this.AddContentPage("UpdateResourceInfo");
			this.UpdateResourceInfo.Path = "/BranoZaServer/Public/ResourceUpdater/UpdateResourceInfo.xml";
		}
	}
}
