/*
 * Presents a dialog where the user chooses a device's remote-management status: none, managed by
 * this PC, or managed by another PC. The host must set RemoteInfoManager, LoginComponent and
 * CombinedDeviceInfo before the form loads, and must assign the static delegates before any change
 * is applied. UpdateControlsState reads the current status from RemoteInfoManager and rebuilds
 * every control state from it. This happens on load and again after a cancelled or failed apply.
 * OK and Reset run SetRemoteManagementInfo on a worker through TaskWaiter, and two shared flags
 * carry its result and cancellation back to the UI thread.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using BranoZa.Components.Core;
using BranoZa.Common.RemoteService;
using Jaltavel.Device;

namespace BranoZa.Components.DeviceSetting {

    public partial class RemoteManagementSettingForm : Dialog {

        /// <summary>
        /// Hooks invoked by SetRemoteManagementInfo with no null check, so each must be assigned
        /// before a status change or reset is applied.
        /// </summary>
        public static Func<CombinedDeviceInfo, bool> AccumulateInitialDeviceHistory;
        public static Func<CombinedDeviceInfo, bool> AccumulateDhyStatus;
        public static Func<CombinedDeviceInfo, bool> AccumulateDhySetting;
        public static Func<CombinedDeviceInfo, UploadDeviceHistoryUploadType, UploadDeviceHistoryResult> UploadDeviceHistory;

        /// <summary>
        /// Every status used as currentStatus needs an entry here, otherwise the indexer in
        /// UpdateControlsStateByManagementStatus throws KeyNotFoundException.
        /// </summary>
        private Dictionary<RemoteManagementStatus, RadioButton> radioButtons;
        /// <summary>
        /// The status last read from the server-side info; OK compares the selection against it.
        /// </summary>
        private RemoteManagementStatus currentStatus;
        /// <summary>
        /// Written by the worker and read on the UI thread after DoWork returns.
        /// </summary>
        private bool setRemoteManagementInfoEntryResult;
        /// <summary>
        /// Becomes true only when the worker is aborted with ThreadAbortException, which the
        /// TaskWaiter cancel button leads to.
        /// </summary>
        private bool setRemoteManagementInfoEntryCancel;

        public RemoteInfoManager RemoteInfoManager {
            get;
            set;
        }

        public LoginComponent LoginComponent {
            get;
            set;
        }

        public CombinedDeviceInfo CombinedDeviceInfo {
            get;
            set;
        }

        /// <summary>
        /// The designer's warning image and texts are replaced here by resource-service values.
        /// </summary>
        public RemoteManagementSettingForm() {
            this.InitializeComponent();
            this.cautionImageLabel.Image = ResourceService.GetBitmap("Warning16x16");
            this.radioButtons = new Dictionary<RemoteManagementStatus, RadioButton>() { 
                {RemoteManagementStatus.None, this.manage_NoneRadioButton },
                {RemoteManagementStatus.ManagedByThisPC, this.manage_ThisComputerRadioButton},
                {RemoteManagementStatus.ManagedByOtherPC, this.manage_OtherComputerRadioButton},
            };
            this.Localize();
        }

        public override void Localize() {
            this.Text = ResourceService.GetString("RemoteManagementSetting_Title");
            this.selectLabel.Text = ResourceService.GetString("RemoteManagementSetting_SelectManagementSetting");
            this.manage_NoneRadioButton.Text = ResourceService.GetString("RemoteManagementSetting_None");
            this.manage_ThisComputerRadioButton.Text = ResourceService.GetString("RemoteManagementSetting_ManageByThisPC");
            this.manage_OtherComputerRadioButton.Text = ResourceService.GetString("RemoteManagementSetting_ManageByOtherPC");
            this.okButton.Text = ResourceService.GetString("Form_OK");
            this.cancelButton.Text = ResourceService.GetString("Form_Cancel");
            this.resetManagementButton.Text = ResourceService.GetString("RemoteManagementSetting_Reset");
        }

        /// <summary>
        /// Unguarded dereference; OnLoad ensures LoginComponent is set before any caller runs.
        /// </summary>
        private bool Logined {
            get {
                return this.LoginComponent.IsLogined;
            }
        }

        /// <summary>
        /// Null when not logged in, so comparisons below treat a logged-out user as having no ID.
        /// </summary>
        private string WelsalioID {
            get {
                return (this.Logined) ? this.LoginComponent.LoginId : null;
            }
        }

        private RemoteManagementInfo RemoteManagementInfo {
            get { return this.CombinedDeviceInfo.RemoteManagementInfo; }
        }

        /// <summary>
        /// Returns the first checked button in dictionary order, or None when no button is checked.
        /// </summary>
        private RemoteManagementStatus SelectedStatus {
            get {
                foreach (KeyValuePair<RemoteManagementStatus, RadioButton> radioButtonPair in this.radioButtons) {
                    if (radioButtonPair.Value.Checked) {
                        return radioButtonPair.Key;
                    }
                }
                return RemoteManagementStatus.None;
            }
        }

        /// <summary>
        /// The dependency checks run before base.OnLoad so Load handlers never see a
        /// half-configured form.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            if (this.RemoteInfoManager == null) {
                throw new InvalidOperationException("RemoteInfoManagerが設定されてません");
            }
            if (this.LoginComponent == null) {
                throw new InvalidOperationException("LoginComponentが設定されてません");
            }

            if (this.CombinedDeviceInfo == null) {
                throw new InvalidOperationException("CombinedDeviceInfoが設定されてません");
            }

            base.OnLoad(e);
            this.UpdateControlsState();
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e) {
            this.UpdateOKButtonEnabled();
        }

        /// <summary>
        /// An unchanged selection closes with OK without contacting the server. DoEvents lets the
        /// disabled buttons repaint before the blocking wait. On cancel or failure the dialog stays
        /// open with the state re-read from the server.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            if(this.SelectedStatus == this.currentStatus) {
                this.DialogResult = DialogResult.OK;
                return;
            }
            this.DisableAllButton();
            Application.DoEvents();
            bool result = this.SetRemoteManagementInfoWithWaitngBox(this.SelectedStatus);
            if (this.setRemoteManagementInfoEntryCancel) {
                this.UpdateControlsState();
                this.cancelButton.Enabled = true;
                return;
            }
            if (!result) {
                DeviceManagedOperation.ShowSetRemoteManagementInfoMessageBox(this);
                this.UpdateControlsState();
                this.cancelButton.Enabled = true;
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The result flag is reset first, so a run that is aborted before assigning it reports
        /// false.
        /// </summary>
        private bool SetRemoteManagementInfoWithWaitngBox(RemoteManagementStatus status) {
            this.setRemoteManagementInfoEntryResult = false;
            TaskWaiter taskDialog = new TaskWaiter(this);
            taskDialog.Message = ResourceService.GetString("DeviceSettingForm_UpdatingServerInfoMessage");
            taskDialog.CancelButtonText = ResourceService.GetString("Form_Cancel");
            taskDialog.DoWork(new ParameterizedThreadStart(this.SetRemoteManagementInfoEntry), status);
            return this.setRemoteManagementInfoEntryResult;
        }

        /// <summary>
        /// Runs on the worker thread. The abort is recorded, then rethrown so it keeps propagating.
        /// </summary>
        private void SetRemoteManagementInfoEntry(object parameter) {
            this.setRemoteManagementInfoEntryCancel = false;
            try {
                RemoteManagementStatus status = (RemoteManagementStatus)parameter;
                this.setRemoteManagementInfoEntryResult = this.SetRemoteManagementInfo(status);
            } catch (ThreadAbortException) {
                this.setRemoteManagementInfoEntryCancel = true;
                throw;
            }
        }

        /// <summary>
        /// Moving from ManagedByThisPC to None accumulates status history and uploads it as a
        /// Release. The server status changes only if that final upload succeeded. Every other
        /// transition sets the server status first. When the new status is ManagedByThisPC, it then
        /// accumulates initial history and settings and uploads as Initial, and only that upload's
        /// outcome becomes the result. Example: current None and request ManagedByThisPC gives set
        /// status, then the Initial upload, and returns IsInitialUploadResultSucceed.
        /// </summary>
        private bool SetRemoteManagementInfo(RemoteManagementStatus requestStatus) {
            bool result = false;
            if(this.currentStatus == RemoteManagementStatus.ManagedByThisPC && requestStatus == RemoteManagementStatus.None) {
                RemoteManagementSettingForm.AccumulateDhyStatus(this.CombinedDeviceInfo);

                result =  DeviceManagedOperation.IsFinalUploadResultSucceed(

                    RemoteManagementSettingForm.UploadDeviceHistory(this.CombinedDeviceInfo, UploadDeviceHistoryUploadType.Release));
                if(result == false) {
                    return false;
                }
                result = DeviceManagedOperation.SetRemoteManagementInfo(this.RemoteInfoManager, this.CombinedDeviceInfo, requestStatus);
                if (result == false) {
                    Trace.WriteLine("RemoteManagementSettingForm：リモート管理の設定要求失敗");
                    return false;
                }
                result = true;
            } else {
                result = DeviceManagedOperation.SetRemoteManagementInfo(this.RemoteInfoManager, this.CombinedDeviceInfo, requestStatus);
                if (result == false) {
                    Trace.WriteLine("RemoteManagementSettingForm：リモート管理の設定要求失敗");
                    return false;
                }

                if(requestStatus == RemoteManagementStatus.ManagedByThisPC) {
                    result = RemoteManagementSettingForm.AccumulateInitialDeviceHistory(this.CombinedDeviceInfo);
                    RemoteManagementSettingForm.AccumulateDhySetting(this.CombinedDeviceInfo);
                    result = DeviceManagedOperation.IsInitialUploadResultSucceed(
                        RemoteManagementSettingForm.UploadDeviceHistory(this.CombinedDeviceInfo, UploadDeviceHistoryUploadType.Initial));
                } else {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// currentStatus must be refreshed first because every later step compares against it.
        /// Right after this runs, the checked button matches currentStatus, so
        /// UpdateOKButtonEnabled leaves OK disabled until the user picks another option.
        /// </summary>
        private void UpdateControlsState() {
            this.currentStatus = this.RemoteInfoManager.GetRemoteManagementStatus(this.RemoteManagementInfo);
            this.UpdateControlsStateByManagementStatus();
            this.UpdateControlsStateByLoginStatus();
            this.UpdateOKButtonEnabled();
            this.UpdateResetManagementButton();
            this.cancelButton.Enabled = true;
        }

        /// <summary>
        /// Checking one radio button unchecks its siblings in the same container. The other-PC
        /// option is hidden unless it is already the current status, so it cannot be newly chosen.
        /// </summary>
        private void UpdateControlsStateByManagementStatus() {
            this.radioButtons[this.currentStatus].Checked = true;

            switch (this.currentStatus) {
                case RemoteManagementStatus.None:
                case RemoteManagementStatus.ManagedByThisPC:
                    this.radioButtons[RemoteManagementStatus.ManagedByOtherPC].Visible = false;
                    break;
                case RemoteManagementStatus.ManagedByOtherPC:
                default:
                    break;
            }
        }

        /// <summary>
        /// Logged out disables every option and OK. For None, a caution appears only if a
        /// registrant ID is recorded and differs case-insensitively from the login ID. For a
        /// managed status, the IDs are compared case-sensitively. Example: recorded "ABC" and login
        /// "abc" pass under None but show the manager caution under ManagedByThisPC.
        /// </summary>
        private void UpdateControlsStateByLoginStatus() {
            if (!this.Logined) {
                this.cautionMessageLabel.Text = ResourceService.GetString("RemoteManagementSetting_Caution_NeedLogin");
                foreach (RadioButton radioButton in this.radioButtons.Values) {
                    radioButton.Enabled = false;
                }
                this.okButton.Enabled = false;
                return;
            }

            if (this.currentStatus == RemoteManagementStatus.None) {
                this.cautionImageLabel.Visible = false;
                this.cautionMessageLabel.Visible = false;
                if (string.IsNullOrEmpty(this.RemoteManagementInfo.WelsalioID) == false &&
                    string.Compare(this.WelsalioID, this.RemoteManagementInfo.WelsalioID, true) != 0) {
                    this.cautionImageLabel.Visible = true;
                    this.cautionMessageLabel.Visible = true;
                    this.cautionMessageLabel.Text = ResourceService.GetString("RemoteManagementSetting_Caution_NeedRegistrantID");
                    foreach (RadioButton radioButton in this.radioButtons.Values) {
                        radioButton.Enabled = false;
                    }
                }
            } else if (this.WelsalioID != this.RemoteManagementInfo.WelsalioID) {
                this.cautionMessageLabel.Text = ResourceService.GetString("RemoteManagementSetting_Caution_NeedManagerID");
                foreach (RadioButton radioButton in this.radioButtons.Values) {
                    radioButton.Enabled = false;
                }
            } else {
                this.cautionImageLabel.Visible = false;
                this.cautionMessageLabel.Visible = false;
            }
        }

        /// <summary>
        /// OK is useful only when the selection differs from the stored status.
        /// </summary>
        private void UpdateOKButtonEnabled() {
            this.okButton.Enabled = (this.SelectedStatus == this.currentStatus) ? false : true;
        }

        /// <summary>
        /// Reset always requests None, so from ManagedByThisPC it takes the Release upload path.
        /// After a cancel the form stays open with refreshed state, and UpdateControlsState
        /// re-enables the Cancel button. Otherwise the dialog closes with OK on success, or Abort
        /// after the failure message.
        /// </summary>
        private void resetManagementButton_Click(object sender, EventArgs e) {
            if (MessageBox.Show(
                ResourceService.GetString("RemoteManagementSetting_ConfirmingResetMessage"),
                Application.ProductName,
                MessageBoxButtons.YesNo) != DialogResult.Yes) {
                return;
            }
            this.DisableAllButton();
            bool result = this.SetRemoteManagementInfoWithWaitngBox(RemoteManagementStatus.None);
            if (this.setRemoteManagementInfoEntryCancel) {
                this.UpdateControlsState();
                return;
            }
            if (result == false) {
                DeviceManagedOperation.ShowSetRemoteManagementInfoMessageBox(this);
            }
            this.DialogResult = result ? DialogResult.OK : DialogResult.Abort;
        }

        /// <summary>
        /// Radio buttons stay enabled; only the three command buttons are locked during an apply.
        /// </summary>
        private void DisableAllButton() {
            this.okButton.Enabled = false;
            this.cancelButton.Enabled = false;
            this.resetManagementButton.Enabled = false;
        }

        /// <summary>
        /// Reset is shown only for USB-verified devices. It is enabled only when logged in and the
        /// recorded ID is not the empty string and differs, case-sensitively, from the login ID.
        /// </summary>
        private void UpdateResetManagementButton() {
            this.resetManagementButton.Visible = (this.CombinedDeviceInfo?.DeviceInfo?.VerifyingDeviceType == VerifyingDeviceType.Usb);
            this.resetManagementButton.Enabled = (Logined && (this.RemoteManagementInfo?.WelsalioID != ""
                && this.RemoteManagementInfo?.WelsalioID != this.WelsalioID));
        }
    }
}
