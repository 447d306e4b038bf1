/*
 * Sets up the installation assistant with a one-entry list of installation ID publish servers,
 * read from the application's settings.
 */
using System.Collections.Generic;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.Installation
{
    public class EndUserInstallationAssistant : InstallationAssistant3
    {
        public EndUserInstallationAssistant()
        {
            List<string> publishServerList = new List<string>();
            publishServerList.Add(global::BranoZa.EndUser.Properties.Settings.Default.InstallationIDPublishServer1);
            this.InstallationIDPublishServerList = publishServerList.ToArray();
        }
    }
}
