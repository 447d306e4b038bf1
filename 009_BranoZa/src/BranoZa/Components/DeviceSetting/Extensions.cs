using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// The licence wizard's helpers.
    /// </summary>
    internal static class Extensions
    {
        public static string LocalizedPackageName(string packageName)
        {
            return Localized("RvwPackage_" + packageName, packageName);
        }

        public static string LocalizedOption(string option)
        {
            return Localized("RvwOption_" + option, option);
        }

        static string Localized(string key, string fallback)
        {
            string text = ResourceService.GetString(key);
            return string.IsNullOrEmpty(text) ? fallback : text;
        }

        /// <summary>
        /// The path typed in a text box, without the quotes and blanks around it.
        /// </summary>
        public static string GetFileName(string text)
        {
            return (text ?? string.Empty).Trim().Trim('"');
        }

        /// <summary>
        /// Whether the licence file can be written where it goes: its folder is made, and a file is
        /// created beside it and removed.
        /// </summary>
        public static bool CheckAccessControl(string filePath, out Exception exception)
        {
            exception = null;
            try
            {
                string directory = Path.GetDirectoryName(Path.GetFullPath(filePath));
                Directory.CreateDirectory(directory);
                string probe = Path.Combine(directory, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllBytes(probe, new byte[0]);
                File.Delete(probe);
                return true;
            }
            catch (Exception e)
            {
                exception = e;
                return false;
            }
        }

        public static bool IsVisible(this System.Windows.Forms.Button[] buttons)
        {
            return buttons.Any(button => button.Visible);
        }
    }
}
