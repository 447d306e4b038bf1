using System.Drawing;

namespace BranoZa.Components.CommonUI.Properties
{
	/// <summary>
	/// Resources of this assembly. The original art is not in the repository, so the images are
	/// blank placeholders of the size the code uses; each read returns a new image, as a
	/// ResourceManager does, because callers rotate what they get.
	/// </summary>
	internal class Resources
	{
		/// <summary>
		/// Scroll bar arrow button image (placeholder 16x16).
		/// </summary>
		internal static Bitmap Arrow
		{
			get { return new Bitmap(16, 16); }
		}

		/// <summary>
		/// WaitingMessageBox background, stretched over its 340x128 client area (placeholder).
		/// </summary>
		internal static Bitmap WaitingMessageBox_Background
		{
			get { return new Bitmap(340, 128); }
		}

		/// <summary>
		/// Page shown when a browser has no content; %NO_CONTENT% takes the localized message.
		/// </summary>
		internal static string WebBrowser_NoContent
		{
			get { return "<html><body>%NO_CONTENT%</body></html>"; }
		}
	}
}
