/*
 * Reads and writes one string value under a fixed key in the current user's registry hive. It
 * builds the full key path and calls the static Registry.GetValue and SetValue methods.
 */
using Microsoft.Win32;

namespace BranoZa.EndUser.Installation
{
    /// <summary>
    /// 利用者端末の情報を書き込んだレジストリキーを扱います。
    /// </summary>
    public class TerminalRegistry
    {
        private static readonly RegistryKey BaseKey = Registry.CurrentUser;
        private const string KeyName = @"\Software\Welsalio DG Corporation\BranoZa";
        protected const string ValueName_JaltavelRegistryString = "JaltavelRegistryString";

        public string RegKeyFullName
        {
            get
            {
                // Produces "HKEY_CURRENT_USER\Software\...\BranoZa"; the leading backslash in
                // KeyName supplies the separator.
                return BaseKey.Name + KeyName;
            }
        }

        public string GetRegistryString()
        {
            // Returns null when the key or value is missing, or when the stored value is not a
            // string.
            return Registry.GetValue(RegKeyFullName, ValueName_JaltavelRegistryString, null) as string;
        }

        public void SetRegistryString(string registryString)
        {
            // Creates the key if it is missing, and replaces any existing value with a REG_SZ
            // string.
            Registry.SetValue(RegKeyFullName, ValueName_JaltavelRegistryString, registryString, RegistryValueKind.String);
        }
    }
}
