/*
 * Sets the list of servers that issue installation IDs. The list holds one entry,
 * InstallationIDPublishServer1 from the application settings, and is converted to an array for the
 * base property.
 */
using BranoZa.Components.Core;
using BranoZa.EndUser.Properties;
using System.Collections.Generic;

namespace BranoZa.EndUser.Installation
{
    /// <summary>
    /// EndUserに必要なインストールを行うクラス。
    /// </summary>
    public class EndUserInstallationAssistant : InstallationAssistant3
    {
        /// <summary>
        /// 初期化を行う。
        /// </summary>
        public EndUserInstallationAssistant()
        {
            // IDを配信するサーバのURLを配列に変換する
            List<string> installationIDPublishServerList = new List<string>();
            installationIDPublishServerList.Add(Settings.Default.InstallationIDPublishServer1);

            this.InstallationIDPublishServerList = installationIDPublishServerList.ToArray();
        }
    }
}
