/*
 * Supplies a two-image icon list for device status display: None shows the offline image and every
 * other status shows the online image. The ImageList is built on the first read of ImageList and
 * reused after that.
 */
using Jaltavel.Device;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.DeviceSetting
{
    internal static class DeviceStatusIcon
    {
        #region 定数定義
        public const string Off = "Off";
        public const string On  = "On";
        #endregion

        #region === プロパティ ===

        private static ImageList imageList;
        public static ImageList ImageList
        {
            get
            {
                if (imageList == null)
                    CreateDeviceStatusIcon();
                return imageList;
            }
        }
        #endregion

        #region === メソッド ===
        private static void CreateDeviceStatusIcon()
        {
            imageList = new ImageList();
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            // Both images are drawn at the offline image's size, so the online image is scaled if
            // its own size differs.
            imageList.ImageSize = Properties.Resources.Device_Offline.Size;

            imageList.Images.Add(Off, Properties.Resources.Device_Offline);
            imageList.Images.Add(On, Properties.Resources.Device_Online);
        }

        public static string GetDeviceStatusIconKey(ActiveDeviceStatus.ActiveStatusKeyType type)
        {
            string key;

            if (type == ActiveDeviceStatus.ActiveStatusKeyType.None)
            {
                key = Off;
            }
            else
            {
                key = On;
            }

            return key;
        }

        public static Image GetStatusIcon(ActiveDeviceStatus.ActiveStatusKeyType type)
        {
            string key = GetDeviceStatusIconKey(type);
            return ImageList.Images[key];
        }
        
        #endregion
    }
}
