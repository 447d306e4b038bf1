namespace BranoZa.Components.CommonUI
{
	using System;
	using System.Text;
	using System.Windows.Forms;
	using BranoZa.Components.Core;
	using BranoZa.Components.CommonUI.Properties;

	/// <summary>
	/// Some utility extensions for WebBrowser class
	/// </summary>
	public static class WebBrowserExtensions
	{
		#region SetNoContentsDocument

		/// <summary>
		/// Show "no content" message in the browser.
		/// </summary>
		/// <param name="browser"></param>
		public static void SetNoContentsDocument(this WebBrowser browser)
		{
			// Falls back to plain text when the resource is missing; the placeholder is then
			// replaced in whatever text is used.
			string html = Resources.WebBrowser_NoContent;

			if (string.IsNullOrEmpty(html))
			{
				html = "There is no content.";
			}

			// The message text comes from the resource service, so the template and the wording
			// can be localized apart.
			string noContents = ResourceService.GetString("WebBrowser_NoContent");
			html = html.Replace("%NO_CONTENT%", noContents);
			browser.DocumentText = html;
		}
		#endregion
	}
}
