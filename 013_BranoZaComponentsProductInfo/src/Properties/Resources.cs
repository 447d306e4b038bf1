using System.Drawing;

namespace BranoZa.Components.ProductInfo.Properties
{
    /// <summary>
    /// ProductInfo's images. The art did not come with the code: each is a blank placeholder of the
    /// size the code draws it at.
    /// </summary>
    internal class Resources
    {
        /// <summary>The header strip above a document page's list (621 × 22).</summary>
        internal static Bitmap TabImage_Background => new Bitmap(621, 22);

        /// <summary>The panel's button image in the main window's stack panel.</summary>
        internal static Bitmap ContentMenu_ProductInfo => new Bitmap(32, 32);
    }
}
