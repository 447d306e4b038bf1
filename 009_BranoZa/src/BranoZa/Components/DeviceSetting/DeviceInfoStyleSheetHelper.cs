/*
 * Finds the style sheet that sits next to a firmware file and returns its text. The ".dis" file is
 * preferred and read as plain UTF-8; when it is absent the ".disc" path is used, and that file is
 * decoded through Rcf before its bytes become text. If neither file exists, the result is an empty
 * string.
 */
using System;
using System.IO;
using System.Text;

using Jaltavel.RcfCodec;

namespace BranoZa.Components.DeviceSetting
{
    public static class DeviceInfoStyleSheetHelper
    {
        public static string GetStyleSheet(CombinedDeviceInfo info)
        {
            return GetStyleSheet(info.FirmwareInfo);
        }

        public static string GetStyleSheet(Jaltavel.Device.FirmwareInfo info)
        {
            var filePath = GetStyleSheetFileName(info);
            if (File.Exists(filePath) == false)
            {
                return string.Empty;
            }
            string styleSheet;
            // Only the ".disc" fallback ends in "c", so this branch sends that file through the
            // Rcf decoder.
            if (filePath.EndsWith("c", StringComparison.CurrentCultureIgnoreCase))
            {
                styleSheet = LoadRcfFile(filePath);
            }
            else
            {
                styleSheet = File.ReadAllText(filePath, Encoding.UTF8);
            }

            return styleSheet;
        }

        public static string GetStyleSheetFileName(Jaltavel.Device.FirmwareInfo info)
        {
            var firmwarePath = info.FilePath;
            var disPath = Path.ChangeExtension(firmwarePath, ".disc");
            var dPath = Path.ChangeExtension(firmwarePath, ".dis");
            // For firmware "fw.bin", "fw.dis" is returned if it exists, otherwise "fw.disc", even
            // when that file does not exist either.
            if (File.Exists(dPath) == false)
            {
                return disPath;
            }

            return dPath;
        }

        public static string LoadRcfFile(string rcfFilePath)
        {
            byte[] styleSheet = null;
            string procInformation = string.Empty;
            Rcf.Decode(rcfFilePath, out styleSheet, out procInformation);
            // Only the decoded bytes are used; procInformation is ignored.
            return Encoding.UTF8.GetString(styleSheet, 0, styleSheet.Length);
        }
    }
}
