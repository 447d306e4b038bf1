using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BranoZa.Components.Core.SilverlightSetup
{
    /// <summary>
    /// Checks for the Silverlight runtime that the product pages need, and offers to install it.
    /// </summary>
    public class SilverlightSetupComponent : Component
    {
        private const string SILVERLIGHT_KEY = @"SOFTWARE\Microsoft\Silverlight";
        private const string DOWNLOAD_URL = "https://www.microsoft.com/silverlight/";
        /// <summary>
        /// The installed version must be at least 5.1. For example, 5.1.30514.0 passes and
        /// 5.0.61118.0 does not.
        /// </summary>
        private static readonly Version RequiredVersion = new Version(5, 1);

        /// <summary>
        /// True after the dialog when the runtime has become available, so that the program
        /// starts again to use it.
        /// </summary>
        public bool IsRestartRequired { get; private set; }

        public bool IsRequiedVersionAvailable()
        {
            // A missing key, or a Version value that is not a parsable string, gives false.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SILVERLIGHT_KEY))
            {
                Version version;
                return Version.TryParse(key?.GetValue("Version") as string, out version) && version >= RequiredVersion;
            }
        }

        public DialogResult ShowDialog()
        {
            using (var form = new SilverlightSetupForm())
            {
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    try
                    {
                        // A failure to open the page is only traced, and the dialog result is
                        // still returned.
                        Process.Start(DOWNLOAD_URL);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine(ex.Message);
                    }
                }
                // This is checked right after the page is opened, so it is true only if the
                // runtime is already present by then. Cancel always gives false.
                IsRestartRequired = result == DialogResult.OK && IsRequiedVersionAvailable();
                return result;
            }
        }

        private class SilverlightSetupForm : Dialog
        {
            public SilverlightSetupForm()
            {
                var message = new Label { Dock = DockStyle.Fill, Padding = new Padding(12), Text = ResourceService.GetString("SilverlightSetup_Message") };
                var installButton = new Button { DialogResult = DialogResult.OK, Text = ResourceService.GetString("SilverlightSetup_Install"), AutoSize = true };
                var cancelButton = new Button { DialogResult = DialogResult.Cancel, Text = ResourceService.GetString("Common_Cancel"), AutoSize = true };
                LayoutWithButtons(message, installButton, cancelButton, FormStartPosition.CenterScreen, new Size(400, 160));
                Text = Application.ProductName;
            }
        }
    }
}
