/*
 * Shows a device's remote-management status and the user's login state, and opens the management
 * account form. OnLoad and OnVisibleChanged refresh both displays, and assigning
 * CurrentCombinedDeviceInfo refreshes the device side. The login link hides the owner form and
 * runs the login dialog, and it may hand off to an ID registration panel. When that panel closes
 * with success, a flag makes the next OnLoad reopen the login dialog. The account button can first
 * query the server on a worker through a TaskWaiter, with the outcome passed back in two fields,
 * then shows the settings form and raises a change event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BranoZa.Common.RemoteService;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    public partial class RemoteSettingPage : SettingPage
    {
        /// <summary>
        /// Set by the registration panel's close handler on success; OnLoad consumes it and resets
        /// it.
        /// </summary>
        private bool needLoginDialogWhenOnLoad;
        /// <summary>
        /// Filled by Localize; ShowCurrentRemoteSettingStatus indexes it by status, so Localize
        /// must run before a valid device's status is shown, or the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        private Dictionary<RemoteManagementStatus, string> managementStatusTexts = new Dictionary<RemoteManagementStatus, string>();
        /// <summary>
        /// Written by the worker in QueryRemoteInfoThreadEntry and read by StartQueryRemoteInfo
        /// once DoWork returns.
        /// </summary>
        private bool queryRemoteInfoResult;
        /// <summary>
        /// True when the worker thread was aborted; the button handler then returns without opening
        /// the settings form.
        /// </summary>
        private bool queryRemoteInfoCancel;

        /// <summary>
        /// Must be assigned before the page loads, because OnLoad and OnVisibleChanged dereference
        /// it through UpdateByLoginStatus.
        /// </summary>
        public LoginComponent LoginComponent { get; set; }

        public RemoteSettingPage()
        {
            InitializeComponent();

            warningBox.Image = ResourceService.GetBitmap("Warning16x16");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            UpdateByLoginStatus();

            UpdateByCurrentCombinedDeviceInfo();

            // ログインダイアログ表示処理の実行順番を考慮して、ここで処理を行う。
            if (needLoginDialogWhenOnLoad)
            {
                // Cleared before posting, so a later load does not open the dialog again.
                needLoginDialogWhenOnLoad = false;

                Action<object,LinkLabelLinkClickedEventArgs> action = loginLinkLabel_LinkClicked;
                // BeginInvoke queues the call, so the login dialog opens only after OnLoad has
                // finished; null sender and args are passed because the handler does not read
                // them.
                this.BeginInvoke(action, new object[] { null, null });
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // Refreshes on each show, since login state or device info may have changed while the
            // page was hidden.
            if (Visible)
            {
                UpdateByCurrentCombinedDeviceInfo();
                UpdateByLoginStatus();
            }
        }

        /// <summary>
        /// ローカライズ
        /// </summary>
        public override void Localize()
        {
            managementStatusTexts[RemoteManagementStatus.None] = ResourceService.GetString("RemoteSettingPage_ManagementStatus_None");
            managementStatusTexts[RemoteManagementStatus.ManagedByThisPC] = ResourceService.GetString("RemoteSettingPage_ManagementStatus_ManagedByThisPC");
            managementStatusTexts[RemoteManagementStatus.ManagedByOtherPC] = ResourceService.GetString("RemoteSettingPage_ManagementStatus_ManagedByOtherPC");

            managementAccountSettingButton.Text = ResourceService.GetString("RemoteSettingPage_Button_ManagementSetting");
            loginLinkLabel.Text = ResourceService.GetString("RemoteSettingPage_Login");

            loginStatusLabel.Text = ResourceService.GetString("RemoteSettingPage_LoginStatus");
            loginIDLabel.Text = ResourceService.GetString("RemoteSettingPage_LoginID");

            // The base call runs after this page's own strings have been set.
            base.Localize();
        }

        /// <summary>
        /// 現在のComItem情報
        /// </summary>
        public override CombinedDeviceInfo CurrentCombinedDeviceInfo 
        {
            get
            {
                return base.CurrentCombinedDeviceInfo;
            }
            set
            {
                base.CurrentCombinedDeviceInfo = value;                
                // Each assignment re-evaluates the button's enabled state and rewrites the status
                // labels.
                UpdateByCurrentCombinedDeviceInfo();
            }
        }

        /// <summary>
        /// ログインリンククリック
        /// </summary>
        private void loginLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Owner is cast to Form and hidden while the login dialog is modal.
            Form parentForm = (Form)Owner;
            parentForm.Visible = false;
            LoginComponent.ShowDialog(this);

            // ログインIDを持っていない場合
            if (LoginComponent.LoginDialogResult == LoginDialog.Result.NeedNewAccount)
            {
                // On this path the owner form stays hidden and the registration panel takes over;
                // its close handler only records whether login should reopen on the next load.
                LoginComponent.LoginIdRegistrationPanelClosed += LoginComponent_RegistrationPanelClosed;
                LoginComponent.ShowLoginIdRegistrationPanel();

                return;
            }
            else
            {
                // Refreshes the labels before the owner form is shown again.
                UpdateByLoginStatus();
                parentForm.Visible = true;
            }
        }

        /// <summary>
        /// ID登録画面クローズ時の処理
        /// </summary>
        private void LoginComponent_RegistrationPanelClosed(object sender, LoginIdRegistrationPanel.ClosedEventArgs e)
        {
            if (e.Result == LoginIdRegistrationPanel.Result.Success)
            {
                needLoginDialogWhenOnLoad = true;
                return;
            }

            needLoginDialogWhenOnLoad = false;
        }

        /// <summary>
        /// アカウント設定ボタンクリック。アカウント設定フォームを表示する。
        /// </summary>
        private void ManagementAccountSettingButton_Click(object sender, EventArgs e)
        {
            // The button is already disabled for invalid info, but the handler checks again.
            if (IsCurrentCombinedDeviceInfoValid == false)
            {
                return;
            }

            if (HasInstallationId)
            {
                // Refreshes remote info from the server before the form opens; this blocks behind
                // the TaskWaiter.
                bool queryResult = StartQueryRemoteInfo(CurrentCombinedDeviceInfo);
                if (queryRemoteInfoCancel)
                {
                    return;
                }
                // A failed query only shows an error; the form still opens with the info already
                // held.
                if (!queryResult)
                {
                    string text = ResourceService.GetString("DeviceSettingForm_CannotConnectServer");
                    MessageBox.Show(this, text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            RemoteManagementSettingForm remoteManagementSettingForm = new RemoteManagementSettingForm();
            remoteManagementSettingForm.RemoteInfoManager = RemoteInfoManager;
            remoteManagementSettingForm.LoginComponent = LoginComponent;
            remoteManagementSettingForm.CombinedDeviceInfo = CurrentCombinedDeviceInfo;
            bool result = (remoteManagementSettingForm.ShowDialog(this) == DialogResult.OK);

            // Only an OK result applies the device info list.
            if (result)
            {
                ApplyCombinedDeviceInfoList(combinedDeviceInfoList);                                
            }

            // The status is redrawn and the change event raised whether or not the form returned
            // OK.
            ShowCurrentRemoteSettingStatus();
            OnDeviceInfoValueChanged(new SettingPageEventArgs(CurrentCombinedDeviceInfo));
        }

        private bool IsCurrentCombinedDeviceInfoValid 
        {
            get
            {
                return IsCombinedDeviceInfoValid(CurrentCombinedDeviceInfo);
            }
        }

        /// <summary>
        /// ComItem情報が有効であるかを返す。有効とは、それを元に管理情報の参照、設定が行えることを指す。
        /// </summary>
        /// <param name="info">ComItem情報</param>
        /// <returns></returns>
        private bool IsCombinedDeviceInfoValid(CombinedDeviceInfo info)
        {
            // Valid means non-null info and FirmwareInfo plus a non-empty model name and serial
            // number; for example, a serial of "" returns false and disables the account button.
            if (info == null)
            {
                return false;
            }
            if (info.FirmwareInfo == null)
            {
                return false;
            }
            if (info.DeviceInfo.ModelName == string.Empty)
            {
                return false;
            }
            if (info.DeviceInfo.SerialNumber == string.Empty)
            {
                return false;
            }

            return true;
        }

        private void UpdateByLoginStatus()
        {
            // When logged in, shows the ID and hides the login link and warning icon; when not, it
            // clears the ID and shows both.
            if (LoginComponent.IsLogined)
            {
                loginStatusValueLabel.Text = ResourceService.GetString("RemoteSettingPage_LoginStatus_Login");
                loginIDValueLabel.Text = LoginComponent.LoginId;

                loginLinkLabel.Visible = false;
                warningBox.Visible = false;
            }
            else
            {
                loginStatusValueLabel.Text = ResourceService.GetString("RemoteSettingPage_LoginStatus_NotLogin");
                loginIDValueLabel.Text = string.Empty;

                loginLinkLabel.Visible = true;
                warningBox.Visible = true;
            }
        }

        internal void UpdateByCurrentCombinedDeviceInfo()
        {
            managementAccountSettingButton.Enabled = IsCurrentCombinedDeviceInfoValid;

            ShowCurrentRemoteSettingStatus();
        }

        /// <summary>
        /// 現在のリモート管理状態を表示する。
        /// </summary>
        private void ShowCurrentRemoteSettingStatus()
        {
            // Cleared first, so an invalid device leaves all three labels blank.
            managementStatusLabel.Text = "";
            managementAccountLabel.Text = "";
            managementComputerLabel.Text = "";
            
            if (IsCurrentCombinedDeviceInfoValid == false)
            {
                return;
            }

            RemoteManagementInfo remoteInfo = CurrentCombinedDeviceInfo.RemoteManagementInfo;
            RemoteManagementStatus status = RemoteInfoManager.GetRemoteManagementStatus(remoteInfo);

            // Status text comes from the localized dictionary, keyed by the status computed from
            // the device's RemoteManagementInfo.
            managementStatusLabel.Text = managementStatusTexts[status];

            var managedByString = ResourceService.GetString("RemoteSettingPage_RemoteMamager");
            var computerString = ResourceService.GetString("RemoteSettingPage_Computer");
            // ManagedByThisPC shows only the account; ManagedByOtherPC also shows the managing
            // computer's name; None leaves both blank.
            switch (status)
            {
                case RemoteManagementStatus.ManagedByThisPC:
                    managementAccountLabel.Text = managedByString + remoteInfo.WelsalioID;
                    break;
                case RemoteManagementStatus.ManagedByOtherPC:
                    managementAccountLabel.Text = managedByString + remoteInfo.WelsalioID;
                    managementComputerLabel.Text = computerString + remoteInfo.ComputerName;
                    break;
                case RemoteManagementStatus.None:
                    break;
                default: break;
            }

            // A product-support registration overrides the switch above: the status becomes the
            // None text, a newline and the other-user message, and the account line uses the
            // registrant prefix.
            if (remoteInfo.HasRegisteredViaProductSupport)
            {
                string managementStateText = this.managementStatusTexts[RemoteManagementStatus.None] + "\n";
                managementStateText += ResourceService.GetString("RemoteSettingPage_RegisterByOtherUser");
                managementStatusLabel.Text = managementStateText;

                managementAccountLabel.Text = ResourceService.GetString("RemoteSettingPage_RegistrantId") + remoteInfo.WelsalioID;

                // ユーザーが登録しているので、コンピュータ名は表示しない。
                managementComputerLabel.Text = string.Empty;
            }
        }

        private bool StartQueryRemoteInfo(CombinedDeviceInfo combinedDeviceInfo)
        {
            // タイムアウトとして処理させる。
            queryRemoteInfoResult = false;

            // The waiter is parented to ParentForm, shows a progress message and a cancel button,
            // and runs the entry with the device info as its parameter.
            TaskWaiter waiter = new TaskWaiter(this.ParentForm);
            waiter.Message = ResourceService.GetString("DeviceSettingForm_GettingServerInfoMessage");
            waiter.CancelButtonText = ResourceService.GetString("Form_Cancel");

            waiter.DoWork(QueryRemoteInfoThreadEntry, combinedDeviceInfo);

            // Read only after DoWork returns, so the value is the one the worker stored.
            return queryRemoteInfoResult;
        }

        private void QueryRemoteInfoThreadEntry(object parameter)
        {
            // Reset at the start of every run, so an earlier cancellation does not carry over.
            queryRemoteInfoCancel = false;
            try
            {
                CombinedDeviceInfo combinedDeviceInfo = (CombinedDeviceInfo)parameter;
                // The query's boolean outcome goes into the shared field for the UI thread to
                // read.
                bool queryResult = DeviceManagedOperation.QueryRemoteInfo(RemoteInfoManager, combinedDeviceInfo);
                queryRemoteInfoResult = queryResult;
            }
            catch (ThreadAbortException)
            {
                // An abort marks the run as cancelled and is rethrown; any other exception leaves
                // the result field at false.
                queryRemoteInfoCancel = true;
                throw;
            }
        }
    }
}
