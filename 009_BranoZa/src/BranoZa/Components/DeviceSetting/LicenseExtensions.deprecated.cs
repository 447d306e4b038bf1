/*
 * Keeps the software entries that have at least one model pattern matching the device's last valid
 * model name. It returns null, not an empty sequence, when the list, the device, its last valid
 * info or the model name is missing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Jaltavel.Device;

namespace BranoZa.Components.DeviceSetting
{
    internal static class LicenseExtensions
    {
        internal static IEnumerable<SoftwareInfo> GetSoftwareInfos(this IEnumerable<SoftwareInfo> list, CombinedDeviceInfo d)
        {
            if (list == null)             return null;
            if (d == null)                return null;
            if (d.LastValidDeviceInfo == null) return null;
            if (string.IsNullOrEmpty(d.LastValidDeviceInfo.ModelName))  return null;
            return list.Where(s => s.Models
                .FirstOrDefault(model =>
                {
                    var convertedModel = model;
                    if (convertedModel.IndexOf('*') != -1)
                    {
                        // 正規表現的な記述なら、コンパイル可能な正規表現に変換する
                        convertedModel = string.Format("({0})+", convertedModel.Replace("*", string.Empty));
                        return Regex.IsMatch(d.LastValidDeviceInfo.ModelName, convertedModel);
                    }
                    // デバイスの名前に一致するか調べる
                    return string.Compare(d.LastValidDeviceInfo.ModelName, convertedModel, false) == 0;
                }) != null);
        }
    }
}
