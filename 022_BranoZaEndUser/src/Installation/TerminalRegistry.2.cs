/*
 * Reads and writes one string value under a fixed key of HKEY_CURRENT_USER. A terminal counts as
 * registered when that value exists and is not empty.
 */
using Microsoft.Win32;
using System;

namespace BranoZa.EndUser.Installation
{
    /// <summary>
    /// 端末登録(Registry)を管理するクラスです。
    /// </summary>
    public class TerminalRegistry
    {
        private static readonly RegistryKey BaseKey = Registry.CurrentUser;
        /// <summary>
        /// Starts with a backslash so that adding it to BaseKey.Name ("HKEY_CURRENT_USER") gives
        /// the full path that Registry.GetValue and SetValue expect.
        /// </summary>
        private const string KeyName = @"\Software\Welsalio DG Corporation\BranoZa";
        //GetValue,SetValueに渡す文字列値
        protected const string ValueName_JaltavelRegistryString = "JaltavelRegistryString";    // クレーム管理システムキー

        public string RegKeyFullName
        {
            get
            {
                return BaseKey.Name + KeyName;
            }
        }

        /// <summary>
        /// クレーム管理システム登録済みか判定を行います。
        /// </summary>
        public static bool VerifyTerminalRegistrated()
        {
            TerminalRegistry termRegistry = new TerminalRegistry();
            string RegString = termRegistry.GetRegistryString();
            // A missing value and an empty string both count as not registered.
            if (string.IsNullOrEmpty(RegString))
            {
                // なければfalse;
                return false;
            }
            else
            {
                //あればtrue
                return true;
            }

        }

        // JaltavelRegistryStringを取得する
        public string GetRegistryString()
        {
            // Returns null when the key or the value is missing, and the as cast also gives null
            // when the stored value is not a string.
            object val = Registry.GetValue(this.RegKeyFullName, ValueName_JaltavelRegistryString, null);
            string RegString = val as string;
            return RegString;
        }
        // JaltavelRegistryStringを設定する
        public void SetRegistryString(string registryString)
        {
            // Registry.SetValue creates the key if it does not exist and writes the value as
            // REG_SZ.
            Registry.SetValue(this.RegKeyFullName, ValueName_JaltavelRegistryString, registryString, RegistryValueKind.String);
        }
    }
}
