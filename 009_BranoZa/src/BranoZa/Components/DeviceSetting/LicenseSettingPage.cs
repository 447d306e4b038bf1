using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.RvwLicenseServiceReference;
using BranoZa.Components.DeviceSetting.Utility;
using BranoZa.IdentityModel;
using Jaltavel.Device;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// The licence tab of the device setting dialog (VersaWorks edition): the software and the
    /// licence this PC holds for the current device, and the licence wizard for it. The licence
    /// service decides; nothing here grants a licence.
    /// </summary>
    public class LicenseSettingPage : SettingPage
    {
        readonly Label softwareLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        readonly Label packageLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        readonly Label optionsLabel = new Label { Dock = DockStyle.Top, AutoSize = true };
        readonly System.Windows.Forms.Button activateButton = new System.Windows.Forms.Button { AutoSize = true };
        readonly System.Windows.Forms.Button deactivateButton = new System.Windows.Forms.Button { AutoSize = true };

        public LicenseSettingPage()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(activateButton);
            buttons.Controls.Add(deactivateButton);
            // Later-added controls dock first, so from the top the labels read software, package,
            // options, and the buttons sit at the bottom.
            Controls.Add(optionsLabel);
            Controls.Add(packageLabel);
            Controls.Add(softwareLabel);
            Controls.Add(buttons);
            activateButton.Click += (s, e) => ShowWizard(FunctionType.Activate);
            deactivateButton.Click += (s, e) => ShowWizard(FunctionType.Deactivate);
        }

        /// <summary>
        /// The installer information's applications; the page names those made for the device.
        /// </summary>
        internal IEnumerable<SoftwareInfo> SoftwareList { get; set; }

        public ModelInfo AutoSettingModelInfo { get; set; }

        public override CombinedDeviceInfo CurrentCombinedDeviceInfo
        {
            get { return base.CurrentCombinedDeviceInfo; }
            set
            {
                base.CurrentCombinedDeviceInfo = value;
                // Every device change refreshes the labels and buttons.
                UpdateView();
            }
        }

        public override void Localize()
        {
            activateButton.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage_ActivateButton");
            deactivateButton.Text = ResourceService.GetString("LicenseWizardForm_OnlinePage_DeactivateButton");
            // The labels start with resource strings, so they are rebuilt in the new language.
            UpdateView();
        }

        DeviceSettingForm Form
        {
            get { return Owner as DeviceSettingForm; }
        }

        void UpdateView()
        {
            CombinedDeviceInfo info = CurrentCombinedDeviceInfo;
            // A device on the auto-setting model counts as unknown: it shows no software and no
            // licence, and both buttons are off.
            bool known = info != null && info.ModelInfo != AutoSettingModelInfo;
            var software = known ? SoftwareList.GetSoftwareInfos(info) : null;
            softwareLabel.Text = software == null ? string.Empty : string.Join(", ", software.Select(s => s.ToString()));
            License license = known ? info.GetLicense() : null;
            packageLabel.Text = ResourceService.GetString("DeviceSettingForm_License_Package") + " " + (license == null ? string.Empty : Extensions.LocalizedPackageName(license.PackageName));
            optionsLabel.Text = ResourceService.GetString("DeviceSettingForm_License_Options") + " " + (license?.Options == null ? string.Empty : string.Join(", ", license.Options.Select(Extensions.LocalizedOption)));
            LicenseStatus status = known ? info.GetLicenseStatus() : LicenseStatus.Unknown;
            // Activate needs an inactive licence, and Deactivate needs one active on this PC. A
            // licence active elsewhere disables both.
            activateButton.Enabled = status == LicenseStatus.Inactive;
            deactivateButton.Enabled = status == LicenseStatus.ActiveOnThisPC;
        }

        void ShowWizard(FunctionType functionType)
        {
            CombinedDeviceInfo info = CurrentCombinedDeviceInfo;
            var wizard = new LicenseWizardForm
            {
                FunctionType = functionType,
                CombinedDeviceInfo = info,
                LoginComponent = Form.LoginComponent,
                InstallID = RemoteInfoManager?.InstallationAssistant.InstallationId,
                LicenseFilePath = Path.Combine(ErrorLogger.ApplicationDataPath, "License", info.GetDefaultExportFilename("License") + ".lic"),
                DoActivate = device => CallService(device, (client, id, bytes) => client.ActivateLicense(id, string.Empty, bytes)),
                DoDeactivate = device => CallService(device, (client, id, bytes) => client.DeactivateLicense(id, string.Empty, bytes)),
            };
            // Modal. The view is refreshed and listeners are told after the wizard closes,
            // whatever it did.
            wizard.ShowDialog(this);
            UpdateView();
            OnDeviceInfoValueChanged(new SettingPageEventArgs(info));
        }

        /// <summary>
        /// Sends this PC's identity for the device to the licence service under the signed-in ID.
        /// </summary>
        ActivateLicenseResult CallService(CombinedDeviceInfo info, Func<VersaWorksServiceClient, string, byte[], ActivateLicenseResult> call)
        {
            // This PC's identity for the device, written as a single entry by IdentityFile.Write.
            var identity = new Identity
            {
                Creation = DateTime.Now,
                CpuId = FingerPrint.CpuID,
                MacAddress = FingerPrint.MacAddress,
                MachineName = FingerPrint.MachineName,
                ModelName = info.LastValidDeviceInfo.ModelName,
                SerialNumber = info.LastValidDeviceInfo.SerialNumber,
                FirmwareVersion = info.LastValidDeviceInfo.FirmwareVersion,
            };
            var client = new VersaWorksServiceClient(new BasicHttpBinding(), new EndpointAddress(Form.ServerResource.RvwManagementService.ServerUrl));
            try
            {
                return call(client, Form.LoginComponent.LoginId, IdentityFile.Write(new[] { identity }));
            }
            finally
            {
                // The client is aborted whether the call returned or threw.
                client.Abort();
            }
        }
    }
}
