/*
 * Installation component whose only change is to use the end-user installation assistant, set at
 * construction.
 */
using Microsoft.Win32;
using BranoZa.Components.Core;
using System.Windows.Forms;

namespace BranoZa.EndUser.Installation
{
    public class EndUserInstallationComponent : InstallationComponent
    {
        #region Constructors

        public EndUserInstallationComponent()
        {
            this.InstallationAssistant = new EndUserInstallationAssistant();
        }

        #endregion
    }
}
