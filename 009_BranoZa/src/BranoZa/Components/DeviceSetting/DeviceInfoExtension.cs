/*
 * Builds a display port name from the device's connection type: Ethernet devices give "IP:"
 * followed by the IP address, USB devices give "USB:" followed by the USB port name, and any other
 * type gives an empty string rather than null.
 */
namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// Jaltavel.Device.DeviceInfo クラスに拡張メソッドを定義するためのクラスです。
    /// </summary>
    public static class DeviceInfoExtension
    {
        /// <summary>
        /// 通信ポート名を取得します。
        /// </summary>
        public static string MakePortName(this Jaltavel.Device.DeviceInfo info)
        {
            string portName = null;
            if (info.VerifyingDeviceType == Jaltavel.Device.VerifyingDeviceType.Ethernet)
            {
                portName = string.Format("IP:{0}", info.IpAddress);
            }
            else if (info.VerifyingDeviceType == Jaltavel.Device.VerifyingDeviceType.Usb)
            {
                portName = string.Format("USB:{0}", info.UsbPortName);
            }
            else
            {
                portName = string.Empty;
            }
            return portName;
        }
    }
}
