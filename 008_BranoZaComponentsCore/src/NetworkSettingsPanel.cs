using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The network page of the preferences: how the program reaches the proxy server.
    /// </summary>
    public class NetworkSettingsPanel : PreferencePanel
    {
        private readonly RadioButton directRadioButton = new RadioButton { AutoSize = true };
        private readonly RadioButton autoDetectRadioButton = new RadioButton { AutoSize = true };
        private readonly RadioButton manualRadioButton = new RadioButton { AutoSize = true };
        private readonly Label addressLabel = new Label { AutoSize = true };
        private readonly TextBox addressTextBox = new TextBox { Width = 200 };
        private readonly Label portLabel = new Label { AutoSize = true };
        /// <summary>
        /// The range is that of a TCP port. Setting Value outside it throws
        /// ArgumentOutOfRangeException, so a stored port outside 0–65535 makes the Setting setter
        /// throw.
        /// </summary>
        private readonly NumericUpDown portUpDown = new NumericUpDown { Minimum = 0, Maximum = 65535, Width = 80 };

        public NetworkSettingsPanel()
        {
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            // The address and port take input only while the manual proxy is chosen.
            var manualLayout = new FlowLayoutPanel { AutoSize = true, Enabled = false };
            manualLayout.Controls.AddRange(new Control[] { addressLabel, addressTextBox, portLabel, portUpDown });
            layout.Controls.AddRange(new Control[] { directRadioButton, autoDetectRadioButton, manualRadioButton, manualLayout });
            Controls.Add(layout);
            // CheckedChanged fires only on a change. A loaded Manual setting checks the button
            // from unchecked, so this handler is what enables the address and port.
            manualRadioButton.CheckedChanged += (sender, e) => manualLayout.Enabled = manualRadioButton.Checked;
        }

        public override Setting Setting
        {
            get { return base.Setting; }
            set
            {
                base.Setting = value;
                var networkSettings = value as NetworkSettings;
                // A setting of any other type leaves the controls as they were.
                if (networkSettings == null)
                    return;
                // A proxy type other than these three leaves no button checked, and SyncSetting
                // then saves Direct.
                directRadioButton.Checked = networkSettings.NetworkProxyType == NetworkProxyType.Direct;
                autoDetectRadioButton.Checked = networkSettings.NetworkProxyType == NetworkProxyType.AutoDetect;
                manualRadioButton.Checked = networkSettings.NetworkProxyType == NetworkProxyType.Manual;
                addressTextBox.Text = networkSettings.ProxyAddress;
                portUpDown.Value = networkSettings.Port;
            }
        }

        public override void Localize()
        {
            Name = ResourceService.GetString("PreferenceForm_NetworkTab");
            directRadioButton.Text = ResourceService.GetString("PreferenceForm_ProxyDirect");
            autoDetectRadioButton.Text = ResourceService.GetString("PreferenceForm_ProxyAutoDetect");
            manualRadioButton.Text = ResourceService.GetString("PreferenceForm_ProxyManual");
            addressLabel.Text = ResourceService.GetString("PreferenceForm_ProxyAddress");
            portLabel.Text = ResourceService.GetString("PreferenceForm_ProxyPort");
            base.Localize();
        }

        public override void SyncSetting()
        {
            base.SyncSetting();
            // Precondition: Setting holds a NetworkSettings. Otherwise the cast gives null and the
            // next line throws NullReferenceException.
            var networkSettings = setting as NetworkSettings;
            // Manual takes precedence over auto-detect; with none checked the result is Direct.
            networkSettings.NetworkProxyType = manualRadioButton.Checked ? NetworkProxyType.Manual
                : autoDetectRadioButton.Checked ? NetworkProxyType.AutoDetect : NetworkProxyType.Direct;
            networkSettings.ProxyAddress = addressTextBox.Text;
            // The value is a whole number within 0–65535, so the cast to int is exact.
            networkSettings.Port = (int)portUpDown.Value;
        }
    }
}
