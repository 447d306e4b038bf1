using System.Drawing;

namespace BranoZa.Components.Core.Properties
{
    /// <summary>
    /// Core's images. The art did not come with the code: each is a blank placeholder of the size
    /// the stack panel draws it at.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap ico_new_xS => new Bitmap(16, 16);

        internal static Bitmap pane_resize_opened_rest => new Bitmap(16, 16);

        internal static Bitmap pane_resize_opened_hover => new Bitmap(16, 16);

        internal static Bitmap pane_resize_closed_rest => new Bitmap(16, 16);

        internal static Bitmap pane_resize_closed_hover => new Bitmap(16, 16);
    }
}
