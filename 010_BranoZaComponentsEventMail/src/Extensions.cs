/*
 * Helper extensions used by the event-mail code. One tells whether a setting's low-remaining-ink
 * content is valid. One checks the device's last valid status for an inkcapacity entry whose first
 * element equals a marker value. One points a KeyObject at the key tables, byte order and raw
 * status data of the device's current firmware.
 */
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.InkColors;
using Jaltavel;
using Jaltavel.Device;
using System.Linq;

namespace BranoZa.Components.EventMail
{
    internal static class Extensions
    {
        /// <summary>
        /// Returns true only when the setting has a low-remaining-ink content whose IsValid is
        /// true; a null setting or a missing content gives false.
        /// </summary>
        internal static bool IsInValidLowRemainingInk(this NotificationSetting setting)
        {
            if (setting == null)
            {
                return false;
            }

            var ec = setting.GetEventMailContent(EventMailType.LowRemainingInk);
            if (ec == null)
            {
                return false;
            }

            return ec.IsValid;
        }

        /// <summary>
        /// Every missing link (device, last valid info, status or STATUS table) gives false rather
        /// than an exception.
        /// </summary>
        internal static bool IsInvalidInkRemainDeviceType(this CombinedDeviceInfo combinedDeviceInfo)
        {
            if (combinedDeviceInfo == null) return false;
            var currentInfo = combinedDeviceInfo.LastValidDeviceInfo;
            if (currentInfo == null) return false;
            var deviceStatus = currentInfo.DeviceStatus;
            if (deviceStatus == null) return false;
            //inkcapacity が[STATUS]に存在するかチェックする
            var inapSupporetedCommands = deviceStatus.GetTable("STATUS");
            if (inapSupporetedCommands == null) return false;
            // Key names are compared case-insensitively. With no match, FirstOrDefault yields a
            // default pair whose null Value gives false below.
            var kv = inapSupporetedCommands.Table.FirstOrDefault(kvp => string.Compare(kvp.Key.Name, "inkcapacity", true) == 0);
            var value = kv.Value;
            if (value == null) return false;
            // The value's runtime array type decides the check; an empty array or any other type
            // gives false.
            if (value is byte[])
            {
                var arr = (byte[])value;
                return (arr.Length > 0 && arr[0] == 0xFF);
            }
            if (value is ushort[])
            {
                var arr = (ushort[])value;
                return (arr.Length > 0 && arr[0] == 0xFFFF);
            }
            if (value is uint[])
            {
                var arr = (uint[])value;
                return (arr.Length > 0 && arr[0] == 0xFFFF);
            }
            return false;
        }
        /// <summary>
        /// Sets the key object up for the device's current firmware version: the key tables and
        /// endianness of the service port of the given type, over the device's last status. False
        /// when the device, its firmware description or that service port is missing.
        /// </summary>
        internal static bool SetupCurrentVersion(this KeyObject keyObject, CombinedDeviceInfo combinedDeviceInfo, ServiceType serviceType)
        {
            // Reads the current DeviceInfo, not LastValidDeviceInfo, so a device without a present
            // status fails here.
            var deviceInfo = combinedDeviceInfo.DeviceInfo;
            if (deviceInfo == null || deviceInfo.DeviceStatus == null || combinedDeviceInfo.FirmwareInfo == null) return false;
            if (string.IsNullOrEmpty(deviceInfo.FmiVersion)) return false;
            // The firmware description is looked up by the version the device reports; a version
            // it does not list gives false.
            var fvInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList[deviceInfo.FmiVersion];
            if (fvInfo == null) return false;
            var spInfo = fvInfo.ServicePortInfoList.Find(serviceType);
            if (spInfo == null) return false;
            // All checks come before the first assignment, so a false result leaves keyObject
            // unchanged.
            keyObject.EndianType = spInfo.PresentationControlInfo.EndianType;
            keyObject.KeyTables = spInfo.KeyTableList;
            keyObject.RawData = deviceInfo.DeviceStatus.RawData;
            return true;
        }
    }
}
