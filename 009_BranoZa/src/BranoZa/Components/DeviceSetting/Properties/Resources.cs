using System.Drawing;

namespace BranoZa.Components.DeviceSetting.Properties
{
    /// <summary>
    /// The device setting's images. The art did not come with the code: each is a blank placeholder
    /// of the size the code shows it at (the status icons 16x16, the buttons 23x23).
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// Each access builds a new Bitmap, so two reads never share an instance and the caller
        /// owns what it gets. The status icons are 16x16.
        /// </summary>
        internal static Bitmap Device_Offline => new Bitmap(16, 16);
        internal static Bitmap Device_Online => new Bitmap(16, 16);

        /// <summary>
        /// The button images are 23x23 and, like the icons, are built anew on each access.
        /// </summary>
        internal static Bitmap add_disable => new Bitmap(23, 23);
        internal static Bitmap add_press => new Bitmap(23, 23);
        internal static Bitmap add_rest => new Bitmap(23, 23);
        internal static Bitmap add_select => new Bitmap(23, 23);
        internal static Bitmap del_disable => new Bitmap(23, 23);
        internal static Bitmap del_press => new Bitmap(23, 23);
        internal static Bitmap del_rest => new Bitmap(23, 23);
        internal static Bitmap del_select => new Bitmap(23, 23);
        internal static Bitmap down_disable => new Bitmap(23, 23);
        internal static Bitmap down_press => new Bitmap(23, 23);
        internal static Bitmap down_rest => new Bitmap(23, 23);
        internal static Bitmap down_select => new Bitmap(23, 23);
        internal static Bitmap up_disable => new Bitmap(23, 23);
        internal static Bitmap up_press => new Bitmap(23, 23);
        internal static Bitmap up_rest => new Bitmap(23, 23);
        internal static Bitmap up_select => new Bitmap(23, 23);
        internal static Bitmap upload_disable => new Bitmap(23, 23);
        internal static Bitmap upload_press => new Bitmap(23, 23);
        internal static Bitmap upload_rest => new Bitmap(23, 23);
        internal static Bitmap upload_select => new Bitmap(23, 23);
        internal static Bitmap ico_exportToFile_disable => new Bitmap(23, 23);
        internal static Bitmap ico_exportToFile_hover => new Bitmap(23, 23);
        internal static Bitmap ico_exportToFile_press => new Bitmap(23, 23);
        internal static Bitmap ico_exportToFile_rest => new Bitmap(23, 23);
        internal static Bitmap ico_reload_disable => new Bitmap(23, 23);
        internal static Bitmap ico_reload_hover => new Bitmap(23, 23);
        internal static Bitmap ico_reload_press => new Bitmap(23, 23);
        internal static Bitmap ico_reload_rest => new Bitmap(23, 23);
    }
}
