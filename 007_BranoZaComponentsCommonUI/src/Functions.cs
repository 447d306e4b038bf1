/*
 * Renders a control's client area into a new bitmap of the control's size; the caller owns the
 * returned Bitmap and disposes it.
 */
namespace BranoZa.Components.CommonUI
{
    using System.Drawing;
    using System.Windows.Forms;
    public static class Functions
    {
        public static Bitmap CaptureControl(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, control.ClientRectangle);
            return bitmap;
        }
    }
}
