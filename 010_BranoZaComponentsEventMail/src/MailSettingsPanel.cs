/*
 * Edits a MailSettings object inside a preference panel. The Setting setter copies its values into
 * the controls, the user edits them, and SyncSetting copies them back. Two radio buttons choose
 * between a fixed server and a custom one, and the custom-server, account and password fields are
 * enabled or disabled to match. A connection test builds a separate MailSettings from the fields
 * and checks IsValid, then runs SmtpInspector on a background thread and marshals the result back
 * to the UI thread. The inspectThread field is shared by the UI thread and that worker; it blocks
 * a second concurrent test and is aborted when the parent form closes.
 */
using BranoZa.Components.Core;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace BranoZa.Components.EventMail
{
    public class MailSettingsPanel : PreferencePanel
    {
        /// <summary>
        /// Captured once in the constructor from the designer size (388x245), so RequiredSize keeps
        /// reporting that layout size even if the panel is resized later.
        /// </summary>
        private Size requiredSize;
        /// <summary>
        /// Last port text that parsed as an int, used to restore the box when an edit makes it
        /// non-numeric; it is null until the first successful parse.
        /// </summary>
        private string previousSmtpPort;
        /// <summary>
        /// Non-null while a connection test runs. The click handler sets it on the UI thread, and
        /// the worker at the end of Inspect or CancelInspect clears it.
        /// </summary>
        private Thread inspectThread = null;

        #region Constructor
        public MailSettingsPanel()
        {
            this.InitializeComponent();

            // Read after InitializeComponent so it holds the designer Size rather than the
            // control's default size.
            requiredSize = new Size(Size.Width, Size.Height);
        }
        #endregion

        #region override
        /// <summary>
        /// Replaces the designer's fixed captions with resource strings, including the panel Name,
        /// before the base class does its own localization.
        /// </summary>
        public override void Localize()
        {
            Name = ResourceService.GetString("PreferenceForm_Mail");

            serverWelsalioRadioButton.Text = ResourceService.GetString("PreferenceForm_Mail_UseBrivaVoServer");
            serverCustomRadioButton.Text = ResourceService.GetString("PreferenceForm_Mail_UseCustomServer");

            this.senderMailAddressLabel.Text = ResourceService.GetString("PreferenceForm_SenderMailAddress");
            this.smtpAddrLabel.Text = ResourceService.GetString("PreferenceForm_SendingServer");
            this.smtpPortLabel.Text = ResourceService.GetString("PreferenceForm_SMTP_Port");
            this.useSslCheckBox.Text = ResourceService.GetString("PreferenceForm_UseSSL");
            this.useCertCheckBox.Text = ResourceService.GetString("PreferenceForm_UseCertification");
            this.accountLabel.Text = ResourceService.GetString("PreferenceForm_AccountName");
            this.passwordLabel.Text = ResourceService.GetString("PreferenceForm_Password");
            this.inspectButton.Text = ResourceService.GetString("EventMail_MailSettingsPanel_ConfirmMailServerConnection");

            base.Localize();
        }

        public override void SyncSetting()
        {
            // The base runs first; if the setting is not a MailSettings, nothing here is written
            // back.
            base.SyncSetting();

            MailSettings mailSetting = this.setting as MailSettings;
            if (mailSetting == null) return;

            mailSetting.UseBrivaVoServer = serverWelsalioRadioButton.Checked;
            mailSetting.SenderMailAddress = this.senderMailAddressTextBox.Text;
            mailSetting.SmtpServer = this.smtpAddrTextBox.Text;
            int port;
            // When the text does not parse (for example an empty box), SmtpPort keeps whatever
            // value the object already had.
            if (int.TryParse(this.smtpPorTextBox.Text, out port))
            {
                mailSetting.SmtpPort = port;
            }
            mailSetting.UseSSL = this.useSslCheckBox.Checked;
            mailSetting.UseCertification = this.useCertCheckBox.Checked;
            mailSetting.AccountName = this.accountTextBox.Text;
            mailSetting.Password = this.passwordTextBox.Text;
        }

        public override Setting Setting
        {
            get { return base.Setting; }
            set
            {
                // The base stores any Setting, but the controls are filled only for a
                // MailSettings.
                base.Setting = value;
                MailSettings mailSetting = value as MailSettings;
                if (mailSetting == null) return;

                serverWelsalioRadioButton.Checked = mailSetting.UseBrivaVoServer;
                // Both buttons are set explicitly; their CheckedChanged handlers may fire here,
                // and the call at the end of the setter then reapplies the final enabled state.
                serverCustomRadioButton.Checked = !mailSetting.UseBrivaVoServer;
                this.senderMailAddressTextBox.Text = mailSetting.SenderMailAddress;
                this.smtpAddrTextBox.Text = mailSetting.SmtpServer.ToString();
                this.smtpPorTextBox.Text = mailSetting.SmtpPort.ToString();
                this.useSslCheckBox.Checked = mailSetting.UseSSL;
                this.useCertCheckBox.Checked = mailSetting.UseCertification;
                // Called explicitly because CheckedChanged fires only when the value changes, so
                // an unchanged checkbox would leave the account and password fields in their old
                // state.
                if (this.useCertCheckBox.Checked == true)
                {
                    this.useCertification();
                }
                else
                {
                    this.DontUseCertification();
                }
                this.accountTextBox.Text = mailSetting.AccountName;
                this.passwordTextBox.Text = mailSetting.Password;

                // Kept last because it can enable or disable the account and password fields
                // again, overriding the certification step above.
                this.UpdateUseCustomMailServerControls(mailSetting.UseBrivaVoServer == false);
            }
        }

        public override Size RequiredSize
        {
            get { return requiredSize; }
        }
        #endregion

        #region event
        /// <summary>
        /// Passes a fixed value; CheckedChanged fires both when this button becomes checked and
        /// when it becomes unchecked.
        /// </summary>
        private void serverWelsalioRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUseCustomMailServerControls(false);
        }

        private void serverCustomRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateUseCustomMailServerControls(true);
        }

        /// <summary>
        /// Keeps the port text parseable as an int. Empty text is allowed and not recorded. For
        /// example, with "25" and "a" typed at the end, "25a" fails with the caret at 3, so the
        /// text goes back to "25" and the caret to 2. Setting Text raises this event again, which
        /// re-records "25".
        /// </summary>
        private void smtpPorTextBox_TextChanged(object sender, EventArgs e)
        {
            TextBox textbox = (TextBox)sender;
            if (textbox.Text.Length == 0) return;

            int value;
            if (int.TryParse(textbox.Text, out value))
            {
                previousSmtpPort = textbox.Text;
            }
            else
            {
                int selectionStart = textbox.SelectionStart;
                textbox.Text = previousSmtpPort;
                textbox.SelectionStart = selectionStart - 1;
            }
        }

        private void useCertCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.useCertCheckBox.Checked == true)
            {
                this.useCertification();
            }
            else
            {
                this.DontUseCertification();
            }
        }

        private void inspectButton_Click(object sender, EventArgs e)
        {
            // Ignores clicks while a test is already running.
            if (inspectThread != null) return;

            // EnabledUI skips inspectButton, so the button stays clickable and the guard above
            // handles repeat clicks.
            this.EnabledUI = false;

            // "接続のテスト中です"
            this.progressLabel.Enabled = true;
            this.progressLabel.Text = ResourceService.GetString("EventMail_MailSettingsPanel_ConnectionTesting");

            // A fresh object is used so testing never changes the stored Setting; only SyncSetting
            // writes there.
            MailSettings mailSetting = new MailSettings();
            mailSetting.SenderMailAddress = this.senderMailAddressTextBox.Text;
            mailSetting.SmtpServer = this.smtpAddrTextBox.Text;
            int port;
            if (int.TryParse(this.smtpPorTextBox.Text, out port))
            {
                mailSetting.SmtpPort = port;
            }
            mailSetting.UseSSL = this.useSslCheckBox.Checked;
            mailSetting.UseCertification = this.useCertCheckBox.Checked;
            mailSetting.AccountName = this.accountTextBox.Text;
            mailSetting.Password = this.passwordTextBox.Text;

            // Stops before any thread starts and restores the UI the same way ShowResult does.
            if (mailSetting.IsValid() == false)
            {
                // 未入力の項目があります"
                string message = ResourceService.GetString("EventMail_MailSettingsPanel_UnfilledItemsFound");
                MessageBox.Show(this, message, Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.EnabledUI = true;
                this.progressLabel.Text = string.Empty;
                return;
            }

            inspectThread = new Thread(Inspect);
            // Background, so a running test does not keep the process alive.
            inspectThread.IsBackground = true;
            inspectThread.Start(mailSetting);
        }

        private void Inspect(object param)
        {
            // Runs on the worker thread; ShowResult marshals itself to the UI thread.
            SmtpInspector.ResultCode result = SmtpInspector.InspectMailSettings(param as MailSettings);
            this.ShowResult(result);

            // Cleared only after ShowResult returns; Invoke waits for the UI-thread call,
            // including the modal message box, to finish.
            inspectThread = null;
        }

        private void ShowResult(SmtpInspector.ResultCode resultCode)
        {
            // When called from the worker, it re-enters itself on the UI thread through Invoke
            // with the same result code.
            if (this.InvokeRequired == true)
            {
                Action<SmtpInspector.ResultCode> action = ShowResult;
                this.Invoke(action, resultCode);
            }
            else
            {
                string caption = Application.ProductName;
                string message;
                MessageBoxIcon icon = MessageBoxIcon.Error;
                // OK shows the information icon. CannotConnectSmtpServer gets its own message, and
                // any other code gets the generic failure text with the error icon.
                switch (resultCode)
                {
                    case SmtpInspector.ResultCode.OK:
                        message = ResourceService.GetString("EventMail_MailSettingsPanel_ConfirmServerConnectionSucceed");
                        icon = MessageBoxIcon.Information;
                        break;
                    case SmtpInspector.ResultCode.CannotConnectSmtpServer:
                        message = ResourceService.GetString("EventMail_MailSettingsPanel_CannotConnectServer");
                        break;
                    default:
                        message = ResourceService.GetString("EventMail_MailSettingsPanel_ConfirmServerConnectionFailed");
                        break;
                }
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, icon);

                this.EnabledUI = true;
                this.progressLabel.Text = string.Empty;
                this.inspectButton.Focus();
            }
        }

        /// <summary>
        /// Aborts a running worker and resets the progress text and controls; it is reached from
        /// the parent form's FormClosed handler.
        /// </summary>
        private void CancelInspect()
        {
            if (inspectThread != null)
            {
                inspectThread.Abort();
            }
            progressLabel.Text = string.Empty;
            EnabledUI = true;
            inspectThread = null;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // If the panel is not hosted in a form at load time, no close hook is attached and a
            // running test is not aborted.
            if (ParentForm != null)
            {
                ParentForm.FormClosed += ParentForm_FormClosed;
            }
        }

        private void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            CancelInspect();
        }

        private bool EnabledUI
        {
            set
            {
                // Walks only the direct child controls and leaves inspectButton as it is.
                foreach (Control control in this.Controls)
                {
                    if (control == this.inspectButton) continue;
                    control.Enabled = value;
                }
            }
        }
        #endregion
        /// <summary>
        /// Changes only the two text boxes; their labels keep their current enabled state.
        /// </summary>
        public void useCertification()
        {
            this.accountTextBox.Enabled = true;
            this.passwordTextBox.Enabled = true;
        }

        public void DontUseCertification()
        {
            this.accountTextBox.Enabled = false;
            this.passwordTextBox.Enabled = false;
        }

        /// <summary>
        /// With false, every custom-server field is disabled, including account and password. With
        /// true, everything is enabled, and then account and password are disabled again if the
        /// certification box is unchecked.
        /// </summary>
        private void UpdateUseCustomMailServerControls(bool enabled)
        {
            this.senderMailAddressLabel.Enabled = enabled;
            this.senderMailAddressTextBox.Enabled = enabled;
            this.smtpAddrTextBox.Enabled = enabled;
            this.smtpPorTextBox.Enabled = enabled;

            this.smtpAddrLabel.Enabled = enabled;
            this.smtpPortLabel.Enabled = enabled;

            this.useSslCheckBox.Enabled = enabled;
            this.useCertCheckBox.Enabled = enabled;
            this.accountTextBox.Enabled = enabled;
            this.accountLabel.Enabled = enabled;
            this.passwordLabel.Enabled = enabled;
            this.passwordTextBox.Enabled = enabled;

            if (enabled == true)
            {
                if (this.useCertCheckBox.Checked == true)
                {
                    this.useCertification();
                }
                else
                {
                    this.DontUseCertification();
                }
            }
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only during explicit disposal, then lets the base
            // release the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary> 
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.senderMailAddressLabel = new System.Windows.Forms.Label();
            this.senderMailAddressTextBox = new System.Windows.Forms.TextBox();
            this.smtpAddrTextBox = new System.Windows.Forms.TextBox();
            this.smtpPorTextBox = new System.Windows.Forms.TextBox();
            this.smtpAddrLabel = new System.Windows.Forms.Label();
            this.smtpPortLabel = new System.Windows.Forms.Label();
            this.useSslCheckBox = new System.Windows.Forms.CheckBox();
            this.useCertCheckBox = new System.Windows.Forms.CheckBox();
            this.accountTextBox = new System.Windows.Forms.TextBox();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.accountLabel = new System.Windows.Forms.Label();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.inspectButton = new System.Windows.Forms.Button();
            this.progressLabel = new System.Windows.Forms.Label();
            this.serverWelsalioRadioButton = new System.Windows.Forms.RadioButton();
            this.serverCustomRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // senderMailAddressLabel
            // 
            this.senderMailAddressLabel.AutoSize = true;
            this.senderMailAddressLabel.Location = new System.Drawing.Point(27, 55);
            this.senderMailAddressLabel.Name = "senderMailAddressLabel";
            this.senderMailAddressLabel.Size = new System.Drawing.Size(113, 12);
            this.senderMailAddressLabel.TabIndex = 0;
            this.senderMailAddressLabel.Text = "Sender Mail Address:";
            // 
            // senderMailAddressTextBox
            // 
            this.senderMailAddressTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.senderMailAddressTextBox.Location = new System.Drawing.Point(206, 52);
            this.senderMailAddressTextBox.Name = "senderMailAddressTextBox";
            this.senderMailAddressTextBox.Size = new System.Drawing.Size(175, 19);
            this.senderMailAddressTextBox.TabIndex = 1;
            // 
            // smtpAddrTextBox
            // 
            this.smtpAddrTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.smtpAddrTextBox.Location = new System.Drawing.Point(206, 77);
            this.smtpAddrTextBox.Name = "smtpAddrTextBox";
            this.smtpAddrTextBox.Size = new System.Drawing.Size(175, 19);
            this.smtpAddrTextBox.TabIndex = 2;
            // 
            // smtpPorTextBox
            // 
            this.smtpPorTextBox.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.smtpPorTextBox.Location = new System.Drawing.Point(206, 102);
            this.smtpPorTextBox.MaxLength = 6;
            this.smtpPorTextBox.Name = "smtpPorTextBox";
            this.smtpPorTextBox.Size = new System.Drawing.Size(53, 19);
            this.smtpPorTextBox.TabIndex = 3;
            this.smtpPorTextBox.TextChanged += new System.EventHandler(this.smtpPorTextBox_TextChanged);
            // 
            // smtpAddrLabel
            // 
            this.smtpAddrLabel.AutoSize = true;
            this.smtpAddrLabel.Location = new System.Drawing.Point(27, 80);
            this.smtpAddrLabel.Name = "smtpAddrLabel";
            this.smtpAddrLabel.Size = new System.Drawing.Size(136, 12);
            this.smtpAddrLabel.TabIndex = 4;
            this.smtpAddrLabel.Text = "Send Mail Server (SMTP):";
            // 
            // smtpPortLabel
            // 
            this.smtpPortLabel.AutoSize = true;
            this.smtpPortLabel.Location = new System.Drawing.Point(27, 102);
            this.smtpPortLabel.Name = "smtpPortLabel";
            this.smtpPortLabel.Size = new System.Drawing.Size(28, 12);
            this.smtpPortLabel.TabIndex = 5;
            this.smtpPortLabel.Text = "Port:";
            // 
            // useSslCheckBox
            // 
            this.useSslCheckBox.AutoSize = true;
            this.useSslCheckBox.Location = new System.Drawing.Point(29, 137);
            this.useSslCheckBox.Name = "useSslCheckBox";
            this.useSslCheckBox.Size = new System.Drawing.Size(127, 16);
            this.useSslCheckBox.TabIndex = 6;
            this.useSslCheckBox.Text = "Use SSL connection";
            this.useSslCheckBox.UseVisualStyleBackColor = true;
            // 
            // useCertCheckBox
            // 
            this.useCertCheckBox.AutoSize = true;
            this.useCertCheckBox.Location = new System.Drawing.Point(29, 159);
            this.useCertCheckBox.Name = "useCertCheckBox";
            this.useCertCheckBox.Size = new System.Drawing.Size(113, 16);
            this.useCertCheckBox.TabIndex = 7;
            this.useCertCheckBox.Text = "Use Certification:";
            this.useCertCheckBox.UseVisualStyleBackColor = true;
            this.useCertCheckBox.CheckedChanged += new System.EventHandler(this.useCertCheckBox_CheckedChanged);
            // 
            // accountTextBox
            // 
            this.accountTextBox.Location = new System.Drawing.Point(206, 181);
            this.accountTextBox.Name = "accountTextBox";
            this.accountTextBox.Size = new System.Drawing.Size(175, 19);
            this.accountTextBox.TabIndex = 8;
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(206, 206);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(175, 19);
            this.passwordTextBox.TabIndex = 9;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // accountLabel
            // 
            this.accountLabel.AutoSize = true;
            this.accountLabel.Location = new System.Drawing.Point(45, 184);
            this.accountLabel.Name = "accountLabel";
            this.accountLabel.Size = new System.Drawing.Size(82, 12);
            this.accountLabel.TabIndex = 10;
            this.accountLabel.Text = "Account Name:";
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(45, 209);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(56, 12);
            this.passwordLabel.TabIndex = 11;
            this.passwordLabel.Text = "Password:";
            // 
            // inspectButton
            // 
            this.inspectButton.AutoSize = true;
            this.inspectButton.Enabled = false;
            this.inspectButton.Location = new System.Drawing.Point(29, 240);
            this.inspectButton.Name = "inspectButton";
            this.inspectButton.Size = new System.Drawing.Size(178, 23);
            this.inspectButton.TabIndex = 12;
            this.inspectButton.Text = "Confirm Mail Server Connection";
            this.inspectButton.UseVisualStyleBackColor = true;
            this.inspectButton.Visible = false;
            this.inspectButton.Click += new System.EventHandler(this.inspectButton_Click);
            // 
            // progressLabel
            // 
            this.progressLabel.AutoSize = true;
            this.progressLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.progressLabel.Location = new System.Drawing.Point(204, 252);
            this.progressLabel.Name = "progressLabel";
            this.progressLabel.Size = new System.Drawing.Size(0, 12);
            this.progressLabel.TabIndex = 13;
            // 
            // serverWelsalioRadioButton
            // 
            this.serverWelsalioRadioButton.AutoSize = true;
            this.serverWelsalioRadioButton.Checked = true;
            this.serverWelsalioRadioButton.Location = new System.Drawing.Point(9, 10);
            this.serverWelsalioRadioButton.Name = "serverWelsalioRadioButton";
            this.serverWelsalioRadioButton.Size = new System.Drawing.Size(212, 16);
            this.serverWelsalioRadioButton.TabIndex = 14;
            this.serverWelsalioRadioButton.TabStop = true;
            this.serverWelsalioRadioButton.Text = "Welsalio DG のメールサーバーを使用する";
            this.serverWelsalioRadioButton.UseVisualStyleBackColor = true;
            this.serverWelsalioRadioButton.CheckedChanged += new System.EventHandler(this.serverWelsalioRadioButton_CheckedChanged);
            // 
            // serverCustomRadioButton
            // 
            this.serverCustomRadioButton.AutoSize = true;
            this.serverCustomRadioButton.Location = new System.Drawing.Point(9, 28);
            this.serverCustomRadioButton.Name = "serverCustomRadioButton";
            this.serverCustomRadioButton.Size = new System.Drawing.Size(185, 16);
            this.serverCustomRadioButton.TabIndex = 14;
            this.serverCustomRadioButton.TabStop = true;
            this.serverCustomRadioButton.Text = "指定したメールサーバーを使用する";
            this.serverCustomRadioButton.UseVisualStyleBackColor = true;
            this.serverCustomRadioButton.CheckedChanged += new System.EventHandler(this.serverCustomRadioButton_CheckedChanged);
            // 
            // MailSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.serverCustomRadioButton);
            this.Controls.Add(this.serverWelsalioRadioButton);
            this.Controls.Add(this.progressLabel);
            this.Controls.Add(this.inspectButton);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.accountLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.accountTextBox);
            this.Controls.Add(this.useCertCheckBox);
            this.Controls.Add(this.useSslCheckBox);
            this.Controls.Add(this.smtpPortLabel);
            this.Controls.Add(this.smtpAddrLabel);
            this.Controls.Add(this.smtpPorTextBox);
            this.Controls.Add(this.smtpAddrTextBox);
            this.Controls.Add(this.senderMailAddressTextBox);
            this.Controls.Add(this.senderMailAddressLabel);
            this.Name = "MailSettingsPanel";
            this.Size = new System.Drawing.Size(388, 245);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label senderMailAddressLabel;
        private System.Windows.Forms.TextBox senderMailAddressTextBox;
        private System.Windows.Forms.TextBox smtpAddrTextBox;
        /// <summary>
        /// Port box; the designer caps it at 6 characters and the TextChanged handler keeps its
        /// text parseable as an int.
        /// </summary>
        private System.Windows.Forms.TextBox smtpPorTextBox;
        private System.Windows.Forms.Label smtpAddrLabel;
        private System.Windows.Forms.Label smtpPortLabel;
        private System.Windows.Forms.CheckBox useSslCheckBox;
        private System.Windows.Forms.CheckBox useCertCheckBox;
        private System.Windows.Forms.TextBox accountTextBox;
        private System.Windows.Forms.TextBox passwordTextBox;
        private System.Windows.Forms.Label accountLabel;
        private System.Windows.Forms.Label passwordLabel;
        private System.Windows.Forms.Button inspectButton;
        private System.Windows.Forms.Label progressLabel;
        private System.Windows.Forms.RadioButton serverWelsalioRadioButton;
        private System.Windows.Forms.RadioButton serverCustomRadioButton;
        #endregion
    }
}
