using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BranoZa.Components.Core;
using BranoZa.IdentityModel;

namespace BranoZa.Components.DeviceSetting.Utility
{
    /// <summary>
    /// The device setting's helpers on its devices: file names, and the licence that this PC holds
    /// for a device (the licence wizard keeps it here after reading or writing its file).
    /// </summary>
    public static class DeviceSettingExtensions
    {
        static readonly Dictionary<Guid, License> licenseCache = new Dictionary<Guid, License>();

        /// <summary>
        /// The key of the first entry holding the value, or the key type's default.
        /// </summary>
        public static TKey GetKey<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value)
        {
            return dictionary.FirstOrDefault(pair => EqualityComparer<TValue>.Default.Equals(pair.Value, value)).Key;
        }

        /// <summary>
        /// "prefix_model_serial", with the characters a file name cannot hold replaced by '_'.
        /// </summary>
        public static string GetDefaultExportFilename(this CombinedDeviceInfo info, string prefix)
        {
            string name = string.Format("{0}_{1}_{2}", prefix, info.LastValidDeviceInfo.ModelName, info.LastValidDeviceInfo.SerialNumber);
            return string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
        }

        /// <summary>
        /// Where the identity of a licence request made offline waits for its answer.
        /// </summary>
        public static string GetTempIdFilePath(this CombinedDeviceInfo info)
        {
            return Path.Combine(ErrorLogger.ApplicationDataPath, "License", info.GetDefaultExportFilename("Identity") + ".tmp");
        }

        public static License GetLicense(this CombinedDeviceInfo info)
        {
            lock (licenseCache)
            {
                License license;
                licenseCache.TryGetValue(info.Guid, out license);
                return license;
            }
        }

        public static void SetLicenseCache(this CombinedDeviceInfo info, License license)
        {
            lock (licenseCache)
                licenseCache[info.Guid] = license;
        }

        public static void ClearLicenseCache(this CombinedDeviceInfo info)
        {
            lock (licenseCache)
                licenseCache.Remove(info.Guid);
        }

        /// <summary>
        /// Inactive without a licence; otherwise active on this PC when the licence names it.
        /// </summary>
        internal static LicenseStatus GetLicenseStatus(this CombinedDeviceInfo info)
        {
            License license = info.GetLicense();
            if (license == null)
                return LicenseStatus.Inactive;
            return FingerPrint.IdentifyMachine(license.CpuId, license.MacAddress, license.MachineName)
                ? LicenseStatus.ActiveOnThisPC
                : LicenseStatus.ActiveOnOtherPC;
        }
    }
}
