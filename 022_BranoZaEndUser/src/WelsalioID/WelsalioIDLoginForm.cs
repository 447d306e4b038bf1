/*
 * Runs a modal login dialog that collects an ID and a password, passes them to
 * WelsalioIDManager.Login and turns the outcome into a dialog result, an error box or a focus
 * move. OnLoad fills the ID box from the manager's stored LoginId only when MemorizeLoginId is
 * set. OnShown then moves the cursor to the password box if an ID is already there. A login click
 * runs Login, which saves the checkbox back to the manager, rejects empty fields, maps
 * AuthenticationFailedException to its Result and closes with OK on success. WelsalioIDManager
 * must be assigned before the form loads, because loading, login and the reset link all read it.
 */
using BranoZa.Common;
using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.EndUser.WelsalioID
{
    public class WelsalioIDLoginForm : LoginDialog
    {
        /// <summary>
        /// The form never creates this manager, so the caller has to assign it before showing the
        /// dialog.
        /// </summary>
        public WelsalioIDManager WelsalioIDManager { get; set; }

        private System.ComponentModel.IContainer components;
        private LinkLabel forgetLinkLabel;
        private Label welsalioIDLabel;
        private TextBox welsalioIDTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private CheckBox memoryIDCheckBox;
        private BranoZa.Components.CommonUI.Button loginButton;
        private BranoZa.Components.CommonUI.Button cancelButton;
        private LinkLabel newAccountLinkLabel;

        public WelsalioIDLoginForm()
        {
            InitializeComponent();

            // HotTrack
            forgetLinkLabel.LinkColor = ColorPalette.LinkColor;
            // These colours are set after InitializeComponent so that the palette colour replaces
            // the designer's value.
            newAccountLinkLabel.LinkColor = ColorPalette.LinkColor;
        }

        /// <summary>
        /// Replaces the designer's built-in texts with resource strings, so the UI language follows
        /// ResourceService and not the designer.
        /// </summary>
        public override void Localize()
        {
            // フォーム
            Text = ResourceService.GetString("WelsalioIDLoginForm_Title");

            // ラベル
            welsalioIDLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_WelsalioID");
            passwordLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_Password");

            // チェックボックス
            memoryIDCheckBox.Text = ResourceService.GetString("WelsalioIDLoginForm_MemorizeID");

            // ボタン
            loginButton.Text = ResourceService.GetString("WelsalioIDLoginForm_Login");
            cancelButton.Text = ResourceService.GetString("Form_Cancel");

            // リンクラベル
            forgetLinkLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_ForgetIDOrPassword");
            newAccountLinkLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_NewAccount");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Localizing runs before base.OnLoad, so the texts are already in place when the Load
            // event is raised.
            Localize();
            base.OnLoad(e);

            ClearFlag();
            welsalioIDTextBox.Text = this.WelsalioIDManager.LoginId;
            passwordTextBox.Text = "";

            // The ID is copied in first and then erased when remembering is off: with
            // MemorizeLoginId false, the box starts empty even if LoginId holds a value.
            memoryIDCheckBox.Checked = this.WelsalioIDManager.MemorizeLoginId;
            if (!memoryIDCheckBox.Checked)
            {
                welsalioIDTextBox.Text = null;
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);

            // Focus goes to the ID box first and moves on only when it has text, so a remembered
            // ID puts the cursor in the password box.
            this.welsalioIDTextBox.Focus();

            // ログインIDが入力済みの場合のみパスワードへフォーカス
            if (!String.IsNullOrEmpty(this.welsalioIDTextBox.Text))
            {
                this.passwordTextBox.Focus();
            }
        }

        /// <summary>
        /// Login runs on the UI thread. Focus afterwards depends on the result: a server error goes
        /// to Cancel, an ID or password error (including empty fields) goes to the ID box, and
        /// anything else goes to the login button.
        /// </summary>
        private void loginButton_Click(object sender, EventArgs e)
        {
            // ログイン処理中はEnableをFalseにしておく(二重クリック対策)
            this.loginButton.Enabled = false;
            this.cancelButton.Enabled = false;
            // The buttons stay disabled until this call returns, because WelsalioIDManager.Login
            // blocks the UI thread.
            AuthenticationResult result = this.Login();
            this.loginButton.Enabled = true;
            this.cancelButton.Enabled = true;

            Control control;
            switch (result)
            {
                case AuthenticationResult.ErrorAtAccessingServer:
                    control = this.cancelButton;
                    break;

                case AuthenticationResult.WelsalioIdPasswordError:
                    control = this.welsalioIDTextBox;
                    break;

                default:
                    control = this.loginButton;
                    break;
            }
            control.Focus();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
        }

        private void forgetLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // パスワードリセット画面を表示
            ResetPasswordForm resetPasswordForm = new ResetPasswordForm();
            resetPasswordForm.ServerResource = this.WelsalioIDManager.ServerResource;
            resetPasswordForm.ShowDialog(this);
        }

        /// <summary>
        /// This link also ends the dialog with OK, so the caller tells it apart from a successful
        /// login by checking NeedNewAccount.
        /// </summary>
        private void newAccountLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            NeedNewAccount = true;
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// ログイン処理を実行します
        /// </summary>
        /// <returns>ログイン結果</returns>
        private AuthenticationResult Login()
        {
            // The checkbox choice is stored before validation, so it is kept even when the fields
            // are empty or the login fails.
            this.WelsalioIDManager.MemorizeLoginId = memoryIDCheckBox.Checked;

            string id = welsalioIDTextBox.Text;
            string pass = passwordTextBox.Text;
            string caption = ResourceService.GetString("WelsalioIDLoginForm_LoginError");
            string error;

            // IDやパスワードが入力されていない
            if ((id.Length == 0) || (pass.Length == 0))
            {
                // Empty input is reported as WelsalioIdPasswordError without contacting the
                // server, so the click handler puts focus back on the ID box.
                error = ResourceService.GetString("WelsalioIDLoginForm_IDOrPasswordEmpty");
                MessageBox.Show(this, error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return AuthenticationResult.WelsalioIdPasswordError;
            }

            AuthenticationResult result;
            // Only AuthenticationFailedException is translated here; its Result gives the failure
            // kind that picks the message and the focus target.
            try
            {
                // ログイン
                this.WelsalioIDManager.Login(id, pass);

                result = AuthenticationResult.Success;
            }
            catch (AuthenticationFailedException ex)
            {
                result = ex.Result;
            }

            if (result == AuthenticationResult.Success)
            {
                // Setting DialogResult on a modal dialog already ends it, and ShowDialog returns
                // OK to the caller.
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                caption = ResourceService.GetString("WelsalioIDLoginForm_LoginError");
                // 失敗理由に応じたメッセージ
                switch (result)
                {
                    case AuthenticationResult.ErrorAtAccessingServer:
                        error = ResourceService.GetString("WelsalioIDLoginForm_CannotConnectServer");
                        break;

                    case AuthenticationResult.WelsalioIdPasswordError:
                        error = ResourceService.GetString("WelsalioIDLoginForm_IDNotFoundOrIncorrentPassword");
                        break;

                    // Any result other than a server-access or ID/password error, for example a
                    // new failure kind, falls back to the generic unknown-error message.
                    default:
                        error = ResourceService.GetString("WelsalioIDLoginForm_UnknownError");
                        break;
                }
                MessageBox.Show(this, error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return result;
        }

        /// <summary>
        /// リソース破棄処理
        /// </summary>
        /// <param name="disposing">リソース破棄する場合は[true]、リソース破棄しない場合は[false]</param>
        protected override void Dispose(bool disposing)
        {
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
            this.forgetLinkLabel = new System.Windows.Forms.LinkLabel();
            this.welsalioIDLabel = new System.Windows.Forms.Label();
            this.welsalioIDTextBox = new System.Windows.Forms.TextBox();
            this.passwordLabel = new System.Windows.Forms.Label();
            this.passwordTextBox = new System.Windows.Forms.TextBox();
            this.memoryIDCheckBox = new System.Windows.Forms.CheckBox();
            this.loginButton = new BranoZa.Components.CommonUI.Button();
            this.cancelButton = new BranoZa.Components.CommonUI.Button();
            this.newAccountLinkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // forgetLinkLabel
            // 
            this.forgetLinkLabel.AutoSize = true;
            this.forgetLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.forgetLinkLabel.Location = new System.Drawing.Point(10, 145);
            this.forgetLinkLabel.Name = "forgetLinkLabel";
            this.forgetLinkLabel.Size = new System.Drawing.Size(105, 12);
            this.forgetLinkLabel.TabIndex = 7;
            this.forgetLinkLabel.TabStop = true;
            this.forgetLinkLabel.Text = "パスワードを忘れた方";
            this.forgetLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.forgetLinkLabel_LinkClicked);
            // 
            // welsalioIDLabel
            // 
            this.welsalioIDLabel.AutoSize = true;
            this.welsalioIDLabel.Location = new System.Drawing.Point(20, 20);
            this.welsalioIDLabel.Name = "welsalioIDLabel";
            this.welsalioIDLabel.Size = new System.Drawing.Size(61, 12);
            this.welsalioIDLabel.TabIndex = 0;
            this.welsalioIDLabel.Text = "WelsalioID : ";
            // 
            // welsalioIDTextBox
            // 
            this.welsalioIDTextBox.Location = new System.Drawing.Point(106, 17);
            this.welsalioIDTextBox.MaxLength = 50;
            this.welsalioIDTextBox.Name = "welsalioIDTextBox";
            this.welsalioIDTextBox.Size = new System.Drawing.Size(244, 19);
            this.welsalioIDTextBox.TabIndex = 1;
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(20, 45);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new System.Drawing.Size(62, 12);
            this.passwordLabel.TabIndex = 2;
            this.passwordLabel.Text = "パスワード : ";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(106, 42);
            this.passwordTextBox.MaxLength = 50;
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(244, 19);
            this.passwordTextBox.TabIndex = 3;
            this.passwordTextBox.UseSystemPasswordChar = true;
            // 
            // memoryIDCheckBox
            // 
            this.memoryIDCheckBox.AutoSize = true;
            this.memoryIDCheckBox.Checked = true;
            this.memoryIDCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.memoryIDCheckBox.Location = new System.Drawing.Point(110, 67);
            this.memoryIDCheckBox.Name = "memoryIDCheckBox";
            this.memoryIDCheckBox.Size = new System.Drawing.Size(130, 16);
            this.memoryIDCheckBox.TabIndex = 4;
            this.memoryIDCheckBox.Text = "Welsalio ID を記憶する";
            this.memoryIDCheckBox.UseVisualStyleBackColor = true;
            // 
            // loginButton
            // 
            this.loginButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonHighlight;
            this.loginButton.Location = new System.Drawing.Point(87, 100);
            this.loginButton.Margin = new System.Windows.Forms.Padding(4);
            this.loginButton.Name = "loginButton";
            this.loginButton.Size = new System.Drawing.Size(92, 24);
            this.loginButton.TabIndex = 5;
            this.loginButton.Text = "ログイン";
            this.loginButton.UseVisualStyleBackColor = true;
            this.loginButton.Click += new System.EventHandler(this.loginButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(187, 100);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(92, 24);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // newAccountLinkLabel
            // 
            this.newAccountLinkLabel.AutoSize = true;
            this.newAccountLinkLabel.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.newAccountLinkLabel.Location = new System.Drawing.Point(10, 168);
            this.newAccountLinkLabel.Name = "newAccountLinkLabel";
            this.newAccountLinkLabel.Size = new System.Drawing.Size(113, 12);
            this.newAccountLinkLabel.TabIndex = 8;
            this.newAccountLinkLabel.TabStop = true;
            this.newAccountLinkLabel.Text = "新しいアカウントを作成";
            this.newAccountLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.newAccountLinkLabel_LinkClicked);
            // 
            // WelsalioIDLoginForm
            // 
            this.AcceptButton = this.loginButton;
            this.Active = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(366, 197);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.loginButton);
            this.Controls.Add(this.memoryIDCheckBox);
            this.Controls.Add(this.passwordTextBox);
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.welsalioIDTextBox);
            this.Controls.Add(this.welsalioIDLabel);
            this.Controls.Add(this.newAccountLinkLabel);
            this.Controls.Add(this.forgetLinkLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelsalioIDLoginForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ログイン";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
