/*
 * Runs the online branch. onlinePage1 is a login step through LoginComponent; after a successful
 * login the wizard moves to onlinePage2, which shows the device model and serial with the current
 * license and offers Activate or Deactivate according to FunctionType. A click disables the UI and
 * starts a thread-pool worker that checks access to the license file path and the current license
 * status, then calls the owner-supplied DoActivate or DoDeactivate. On a successful service result
 * the license file is written or removed; if that file step fails, the opposite delegate is called
 * and the result is reported as ServerError. Results return to the UI thread through Invoke, which
 * opens lastPage or shows an error.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.Utility;
using BranoZa.Components.DeviceSetting.RvwLicenseServiceReference;
using BranoZa.IdentityModel;

namespace BranoZa.Components.DeviceSetting
{
    partial class LicenseWizardForm
    {
        /// <summary>
        /// May be null; IsLoggedIn and LoginID then report logged out and an empty ID.
        /// </summary>
        internal LoginComponent LoginComponent { get; set; }
        /// <summary>
        /// Location of the license file; its directory is created on activation and removed on
        /// deactivation when empty.
        /// </summary>
        internal string LicenseFilePath { get; set; }

        /// <summary>
        /// Owner-supplied service calls, run on a worker thread. A Success code means the service
        /// accepted the request; on activation, result.License is what gets written to disk.
        /// </summary>
        internal Func<CombinedDeviceInfo, ActivateLicenseResult> DoActivate { get; set; }
        internal Func<CombinedDeviceInfo, ActivateLicenseResult> DoDeactivate { get; set; }

        /// <summary>
        /// Links the online pages. Both pages go back to the top page, except that Previous is
        /// disabled when IsOnlineOnly skipped it. onlinePage2 ends with CanGoNext false and no
        /// Next, because it is finished through the action buttons.
        /// </summary>
        private void InitializeOnlinePage()
        {
            this.onlinePage1.CanCancel = true;
            this.onlinePage1.Prev = this.topPage;
            this.onlinePage1.CanGoPrev = !this.IsOnlineOnly;

            this.onlinePage2.CanGoNext = true;
            this.onlinePage2.Next = null;
            this.onlinePage2.CanGoNext = false;
            this.onlinePage2.Prev = this.topPage;
            this.onlinePage2.CanGoPrev = !this.IsOnlineOnly;

            this.onlineActivateButton.Visible = false;
            this.onlineDeactivateButton.Visible = false;
        }

        private bool IsLoggedIn
        {
            get
            {
                if (this.LoginComponent == null)
                {
                    return false;
                }
                else
                {
                    return this.LoginComponent.IsLogined;
                }
            }
        }

        private string LoginID
        {
            get
            {
                if (this.LoginComponent == null)
                {
                    return string.Empty;
                }
                else
                {
                    return this.LoginComponent.LoginId;
                }
            }
        }

        /// <summary>
        /// Shows the login dialog modally. If the user asks for a new account, the registration
        /// panel opens and the wizard closes with Abort. Otherwise, once logged in, the action
        /// buttons are set from the license status and the wizard moves to onlinePage2; if login
        /// did not succeed, the wizard stays on this page.
        /// </summary>
        private void loginLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.LoginComponent.ShowDialog(this);
            if (this.LoginComponent.LoginDialogResult == Core.LoginDialog.Result.NeedNewAccount)
            {
                this.LoginComponent.ShowLoginIdRegistrationPanel();
                this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                this.onlinePage1.CanCancel = false;
                this.Close();
            }
            else
            {
                if (this.IsLoggedIn)
                {
                    LicenseStatus status = this.CombinedDeviceInfo.GetLicenseStatus();
                    if (this.FunctionType == FunctionType.Activate)
                    {
                        // Activation is offered only when the license is Inactive, and
                        // deactivation only when it is ActiveOnThisPC.
                        this.onlineActivateButton.Visible = (status == LicenseStatus.Inactive);
                        this.onlineDeactivateButton.Visible = false;
                    }
                    else if (this.FunctionType == FunctionType.Deactivate)
                    {
                        this.onlineActivateButton.Visible = false;
                        this.onlineDeactivateButton.Visible = (status == LicenseStatus.ActiveOnThisPC);
                    }
                    else
                    {
                        this.onlineActivateButton.Visible = false;
                        this.onlineDeactivateButton.Visible = false;
                    }
                    this.wizard.SelectedTab = this.onlinePage2;
                }
            }
        }

        /// <summary>
        /// Same exit as the NeedNewAccount case: open registration and close the wizard with Abort.
        /// CanCancel is cleared before Close.
        /// </summary>
        private void createAccountLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.LoginComponent.ShowLoginIdRegistrationPanel();
            this.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.onlinePage1.CanCancel = false;
            this.Close();
        }

        /// <summary>
        /// Next is always off here; the only way forward is the login link.
        /// </summary>
        private void onlinePage1_SelectionChanged(object sender, EventArgs e)
        {
            if (this.onlinePage1.IsSelected)
            {
                this.onlinePage1.CanCancel = true;
                this.onlinePage1.CanGoNext = false;
            }
            else
            {
                this.onlinePage1.CanCancel = false;
            }
        }

        /// <summary>
        /// On entry, shows the Activate or Deactivate button according to FunctionType and records
        /// it in onlineActionButton, which the click handlers disable. It then fills the
        /// model/serial line and the license summary. On leaving, both buttons are hidden and
        /// onlineActionButton is cleared.
        /// </summary>
        private void onlinePage2_SelectionChanged(object sender, EventArgs e)
        {
            if (this.onlinePage2.IsSelected)
            {
                this.onlinePage2.CanGoNext = false;
                this.onlinePage2.CanCancel = true;

                if (this.FunctionType == FunctionType.Activate)
                {
                    this.onlineActivateButton.Visible = true;
                    this.onlineActivateButton.Enabled = true;

                    this.onlineDeactivateButton.Visible = false;
                    this.onlineDeactivateButton.Enabled = false;
                    this.onlineActionButton = this.onlineActivateButton;
                }
                else if (this.FunctionType == FunctionType.Deactivate)
                {
                    this.onlineActivateButton.Visible = false;
                    this.onlineActivateButton.Enabled = false;
                    this.onlineDeactivateButton.Visible = true;
                    this.onlineDeactivateButton.Enabled = true;

                    this.onlineActionButton = this.onlineDeactivateButton;
                }

                var combInfo = this.CombinedDeviceInfo;

                this.online2MessageLabel.Text = string.Empty;

                this.online2modelserialLabel.Text = string.Format(ResourceService.GetString("LicenseWizardForm_ModelSerial"), combInfo.ModelInfo.LongModelName, combInfo.LastValidDeviceInfo.SerialNumber);

                License license = combInfo.GetLicense();
                // All ten option labels are cleared before filling, so options from an earlier
                // visit do not remain; options fill the labels in index order.
                Label[] labels = new[] { this.option1, this.option2, this.option3, this.option4, this.option5, this.option6, this.option7, this.option8, this.option9, this.option10 };
                foreach (var label in labels)
                {
                    label.Text = string.Empty;
                }
                this.software.Text = string.Empty;
                if (license != null)
                {
                    this.software.Text = "Welsalio VersaWorks PLUS";
                    LicenseStatus licenseStatus = this.CombinedDeviceInfo.GetLicenseStatus();
                    this.package.Text = Extensions.LocalizedPackageName(license.PackageName);
                    if (license.Options != null)
                    {
                        for (int i = 0; i < license.Options.Length; i++)
                        {
                            labels[i].Text = Extensions.LocalizedOption(license.Options[i]);
                        }
                    }
                }
            }
            else
            {
                this.onlinePage2.CanCancel = false;
                this.onlineActivateButton.Visible = false;
                this.onlineActionButton.Enabled = false;
                this.onlineDeactivateButton.Visible = false;
                this.onlineDeactivateButton.Enabled = false;
                this.onlineActionButton = null;
            }
        }

        /// <summary>
        /// Locks the UI and marks the form busy before the worker starts, so neither navigation nor
        /// closing can happen during the service call.
        /// </summary>
        private void onlineActivationButton_Click(object sender, EventArgs e)
        {
            this.prevButton.Enabled = false;
            this.cancelButton.Enabled = false;
            this.wizard.Enabled = false;
            this.onlineActionButton.Enabled = false;
            this.isBusy = true;
            ThreadPool.QueueUserWorkItem(OnlineActivateThreadEntry);
        }

        /// <summary>
        /// Runs on a thread-pool thread. Failures collect a message in msg. Every exit path
        /// marshals back with Invoke to unlock the UI and clear isBusy.
        /// </summary>
        private void OnlineActivateThreadEntry(object state)
        {
            bool isAccessAllowed = false;
            string msg = string.Empty;

            Exception exception;
            // Access to the license file path is checked first; if it fails, the exception message
            // becomes the error shown.
            isAccessAllowed = Extensions.CheckAccessControl(this.LicenseFilePath, out exception);
            msg = exception != null ? exception.Message : string.Empty;
            if (isAccessAllowed)
            {
                // The flag is reset so activation goes ahead only when the status is Inactive.
                // ActiveOnOtherPC and every other status each get their own message, and an
                // exception while reading the status shows its message.
                isAccessAllowed = false;
                try
                {
                    LicenseStatus status = CombinedDeviceInfo.GetLicenseStatus();
                    if (status == LicenseStatus.Inactive)
                    {
                        isAccessAllowed = true;
                    }
                    else if (status == LicenseStatus.ActiveOnOtherPC)
                    {
                        msg = ResourceService.GetString("DeviceSettingForm_LicensePage_Failure_ActivateOnOtherOC");
                    }
                    else
                    {
                        msg = ResourceService.GetString("DeviceSettingForm_LicensePage_Failure_UnknownError");
                    }
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                }
            }

            if (isAccessAllowed)
            {
                // Called only after both checks pass.
                var result = this.DoActivate(this.CombinedDeviceInfo);

                if (result.Code == LicenseOperatorResultCode.Success)
                {
                    // Replacing the license is done as delete then write. Failing to delete the
                    // temporary identity file afterwards is ignored and does not fail the
                    // activation.
                    bool ioSuccessed = true;
                    try
                    {
                        if (System.IO.File.Exists(LicenseFilePath))
                        {
                            System.IO.File.Delete(LicenseFilePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        ioSuccessed = false;
                        msg = ex.Message;
                    }

                    try
                    {
                        if (ioSuccessed)
                        {
                            var license = result.License;
                            LicenseFile.Write(LicenseFilePath, license);

                            // IdentityFileを削除
                            try
                            {

                                string tempPath = CombinedDeviceInfo.GetTempIdFilePath();
                                if (System.IO.File.Exists(tempPath))
                                {
                                    System.IO.File.Delete(tempPath);
                                }
                            }
                            catch (Exception)
                            {

                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ioSuccessed = false;
                        msg = ex.Message;
                    }

                    // The result of the compensating call is not checked; the code is forced to
                    // ServerError so the UI reports failure with the file error message.
                    if (!ioSuccessed)
                    {
                        // ファイルアクセスに失敗しているのでDeactivate
                        this.DoDeactivate(this.CombinedDeviceInfo);
                        result.Code = LicenseOperatorResultCode.ServerError;
                    }
                }

                // On success Cancel is disabled and the last page opens. On failure Previous and
                // Cancel come back; with an empty message the unknown-error text is followed by
                // the code in parentheses, and otherwise the activation error is formatted with
                // the message.
                this.Invoke(new Action<ActivateLicenseResult, string>((ActivateLicenseResult res, string message) =>
                {
                    this.isBusy = false;

                    this.wizard.Enabled = true;

                    if (res.Code == LicenseOperatorResultCode.Success)
                    {
                        this.onlinePage2.CanCancel = false;
                        this.wizard.SelectedTab = this.lastPage;
                    }
                    else
                    {
                        this.prevButton.Enabled = true;
                        this.cancelButton.Enabled = true;
                        if (string.IsNullOrEmpty(message))
                        {
                            this.online2MessageLabel.Text = string.Format("{0} ({1})", ResourceService.GetString("DeviceSettingForm_LicensePage_UnknownError"), res.Code);
                        }
                        else
                        {
                            this.online2MessageLabel.Text = string.Format(ResourceService.GetString("LicenseWizardForm_ActivationError"), message);
                        }
                    }
                }), result, msg);
            }
            else
            {
                // A failed access or status check never reaches DoActivate; the UI is unlocked and
                // the reason is shown.
                this.Invoke(new Action<string>((string message) =>
                {
                    this.prevButton.Enabled = true;
                    this.cancelButton.Enabled = true;
                    this.wizard.Enabled = true;
                    isBusy = false;
                    this.online2MessageLabel.Text = string.Format(ResourceService.GetString("LicenseWizardForm_ActivationError"), message);
                }), msg);
            }
        }

        /// <summary>
        /// Same locking as activation, for the deactivate button.
        /// </summary>
        private void onlineDeactivateButton_Click(object sender, EventArgs e)
        {
            this.prevButton.Enabled = false;
            this.onlineActionButton.Enabled = false;
            this.wizard.Enabled = false;
            this.cancelButton.Enabled = false;
            this.isBusy = true;
            ThreadPool.QueueUserWorkItem(OnlineDeactivateThreadEntry);
        }

        /// <summary>
        /// Mirror of OnlineActivateThreadEntry: deactivation goes ahead only when the status is
        /// ActiveOnThisPC. Inactive and unknown statuses get the unknown-error text, and
        /// ActiveOnOtherPC gets its own message.
        /// </summary>
        private void OnlineDeactivateThreadEntry(object state)
        {
            bool isAccessAllowed = false;
            string msg = string.Empty;

            Exception exception;
            isAccessAllowed = Extensions.CheckAccessControl(this.LicenseFilePath, out exception);
            msg = exception != null ? exception.Message : string.Empty;
            if (isAccessAllowed)
            {
                isAccessAllowed = false;
                // 認証済みの場合は、デアクティベートへ進む
                try
                {
                    LicenseStatus status = CombinedDeviceInfo.GetLicenseStatus();
                    if (status == LicenseStatus.ActiveOnThisPC)
                    {
                        isAccessAllowed = true;
                    }
                    else if (status == LicenseStatus.Inactive)
                    {
                        msg = ResourceService.GetString("DeviceSettingForm_LicensePage_Failure_UnknownError");
                    }
                    else if (status == LicenseStatus.ActiveOnOtherPC)
                    {
                        msg = ResourceService.GetString("nonntDeactivateOnThisPC");
                    }
                    else
                    {
                        msg = ResourceService.GetString("DeviceSettingForm_LicensePage_Failure_UnknownError");
                    }
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                }
            }

            if (isAccessAllowed)
            {
                var result = DoDeactivate(this.CombinedDeviceInfo);

                // On success the local license file is deleted, its directory is removed if empty,
                // and the temporary identity file is deleted, with a failure of that last step
                // ignored.
                if (result.Code == LicenseOperatorResultCode.Success)
                {
                    bool ioSuccessed = true;
                    try
                    {
                        if (System.IO.File.Exists(LicenseFilePath))
                        {
                            System.IO.File.Delete(LicenseFilePath);
                        }

                        string licensedir = System.IO.Path.GetDirectoryName(LicenseFilePath);

                        if (System.IO.Directory.Exists(licensedir))
                        {
                            string[] items = System.IO.Directory.GetFiles(licensedir);
                            if (items == null || items.Length == 0)
                            {
                                System.IO.Directory.Delete(licensedir);
                            }
                        }

                        // IdentityFileを削除
                        try
                        {
                            string tempPath = CombinedDeviceInfo.GetTempIdFilePath();
                            if (System.IO.File.Exists(tempPath))
                            {
                                System.IO.File.Delete(tempPath);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                    catch (Exception ex)
                    {
                        ioSuccessed = false;
                        msg = ex.Message;
                    }

                    // Compensating activation when the local cleanup failed; the code becomes
                    // ServerError so the failure is reported.
                    if (!ioSuccessed)
                    {
                        // ファイルアクセスに失敗しているのでActivate
                        DoActivate(this.CombinedDeviceInfo);
                        result.Code = LicenseOperatorResultCode.ServerError;
                    }
                }

                // Same result handling as activation, using the deactivation error text.
                this.Invoke(new Action<ActivateLicenseResult, string>((ActivateLicenseResult res, string message) =>
                {
                    this.isBusy = false;

                    this.wizard.Enabled = true;

                    if (res.Code == LicenseOperatorResultCode.Success)
                    {
                        this.onlinePage2.CanCancel = false;
                        this.wizard.SelectedTab = this.lastPage;
                    }
                    else
                    {
                        this.prevButton.Enabled = true;
                        this.cancelButton.Enabled = true;
                        if (string.IsNullOrEmpty(message))
                        {
                            this.online2MessageLabel.Text = string.Format("{0} ({1})", ResourceService.GetString("DeviceSettingForm_LicensePage_UnknownError"), res.Code);
                        }
                        else
                        {
                            this.online2MessageLabel.Text = string.Format(ResourceService.GetString("LicenseWizardForm_DactivationError"), message);
                        }
                    }
                }), result, msg);
            }
            else
            {
                this.Invoke(new Action<string>((string message) =>
                {
                    this.prevButton.Enabled = true;
                    this.cancelButton.Enabled = true;
                    this.wizard.Enabled = true;
                    isBusy = false;
                    this.online2MessageLabel.Text = string.Format(ResourceService.GetString("LicenseWizardForm_DactivationError"), message);
                }), msg);
            }
        }
    }
}
