/*
 * Looks up the named object in the project's resource manager and returns it as a Bitmap, or null
 * when it is missing or is not a bitmap.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Common
{
    public static class CommonResources
    {
        public static Bitmap GetBitmap(string resourceName)
        {
            Bitmap bitmap = Properties.Resources.ResourceManager.GetObject(resourceName) as Bitmap;
            return bitmap;
        }
    }
}
