using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BranoZa.Components.Core.Utility
{
    /// <summary>
    /// Makes the program's WebBrowser controls render as Internet Explorer 11 does, through the
    /// per-program FEATURE_BROWSER_EMULATION value of the current user.
    /// </summary>
    public static class FeatureBrowserEmulationSetup
    {
        private const string FEATURE_KEY = @"Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
        private const int IE11_EDGE_MODE = 11001;

        private static string ValueName => Path.GetFileName(Application.ExecutablePath);

        public static bool HasSetup()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(FEATURE_KEY))
            {
                return key?.GetValue(ValueName) as int? == IE11_EDGE_MODE;
            }
        }

        public static void Execute()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(FEATURE_KEY))
            {
                key.SetValue(ValueName, IE11_EDGE_MODE, RegistryValueKind.DWord);
            }
        }
    }
}
