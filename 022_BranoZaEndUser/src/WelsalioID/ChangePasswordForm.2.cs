/*
 * A modal dialog that changes a password through the WelsalioIDManager held in BrivaVoIdManager.
 * OnLoad localizes the labels and, when the manager reports a logged-in state, fills in and locks
 * the ID field. The change button checks the four fields locally, calls ChangePassword
 * synchronously on the UI thread and maps the result to a message. The form closes with
 * DialogResult.OK only after a successful change.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BranoZa.Common;
using BranoZa.Components.Core;
using BranoZa.Components.CommonUI;

namespace BranoZa.EndUser.WelsalioID
{
    /// <summary>
    /// Implements the ChangePasswordForm class.
    /// </summary>
    public partial class ChangePasswordForm : Form
    {
        /// <summary>
        /// Must be assigned before the form is shown, because OnLoad and the change button read it
        /// without a null check.
        /// </summary>
        public WelsalioIDManager BrivaVoIdManager
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the ChangePasswordForm class.
        /// </summary>
        public ChangePasswordForm()
        {
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // 表示ラベルのローカライズ
            this.Localize();
            // When logged in, the account is fixed to the current login ID, so only that account's
            // password can be changed here.
            if (this.BrivaVoIdManager.LoginState == true)
            {
                this.brivaVoIdTextBox.Text = this.BrivaVoIdManager.LoginId;
                this.brivaVoIdTextBox.Enabled = false;
            }
        }
        /// <summary>
        /// 表示ラベルのローカライズ
        /// </summary>
        private void Localize()
        {
            this.Text = ResourceService.GetString("ChangePasswordForm_Title");
            this.brivaVoIdLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_BrivaVoId");
            this.oldPasswordLabel.Text= ResourceService.GetString("ChangePasswordForm_Label_OldPassword");
            this.newPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_NewPassword");
            this.retypeNewPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_RetypeNewPassword");
            this.changeButton.Text = ResourceService.GetString("ChangePasswordForm_Button_Change");
            this.cancelButton.Text = ResourceService.GetString("ChangePasswordForm_Button_Cancel");
        }
        /// <summary>
        /// 変更ボタンクリックされた場合
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void changeButton_Click(object sender, EventArgs e)
        {
            string caption = System.Windows.Forms.Application.ProductName;

            string warning = "";

            //入力文字列の取得
            string account = this.brivaVoIdTextBox.Text;
            string oldPassword = this.oldPasswordTextBox.Text;
            string newPassword = this.newPasswordTextBox.Text;
            string retypedPassword = this.retypeNewPasswordTextBox.Text;

            //入力チェック
            if (account.Length == 0 || oldPassword.Length == 0 ||
                    newPassword.Length == 0 || retypedPassword.Length == 0)
            {
                // Checks stop at the first failure, in this order: any empty field, new and
                // retyped passwords differ, new password shorter than five characters, new
                // password equal to the old one. Fields are not trimmed, so a field holding only
                // spaces passes the empty check.
                warning = ResourceService.GetString("ChangePasswordForm_IDOrPasswordEmpty");
                MessageBox.Show(this, warning, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // String inequality is ordinal and case-sensitive, so "Secret1" and "secret1" count as
            // a mismatch.
            if (newPassword != retypedPassword)
            {
                warning = ResourceService.GetString("ChangePasswordForm_NewPasswordNotMatch");
                MessageBox.Show(this, warning, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Length counts UTF-16 chars: "abcd" (4) is rejected and "abcde" (5) passes.
            if (newPassword.Length < 5)
            {
                warning = ResourceService.GetString("ChangePasswordForm_PasswordLengthInvalid");
                MessageBox.Show(this, warning, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (oldPassword == newPassword)
            {
                warning = ResourceService.GetString("ChangePasswordForm_SamePassword");
                MessageBox.Show(this, warning, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //サーバパスワード変更処理
            this.changeButton.Enabled = false;
            // Both buttons stay disabled during the blocking ChangePassword call and are
            // re-enabled afterwards whatever the result.
            this.cancelButton.Enabled = false;

            bool isSucceeded = false;
            AuthenticationResult result = BrivaVoIdManager.ChangePassword(account, oldPassword, newPassword);
            // Only Success counts as success. ServerUnavailable and PasswordIncorrect get their
            // own messages, and every other result falls to the unknown-error text.
            switch (result)
            {
                case AuthenticationResult.Success:
                    isSucceeded = true;
                    warning = ResourceService.GetString("ChangePasswordForm_PasswordChanged");
                    break;
                case AuthenticationResult.ServerUnavailable:
                    warning = ResourceService.GetString("ChangePasswordForm_CannotConnectServer");
                    break;
                case AuthenticationResult.PasswordIncorrect:
                    warning = ResourceService.GetString("ChangePasswordForm_IDNotFoundOrIncorrentPassword");
                    break;
                default:
                    warning = ResourceService.GetString("ChangePasswordForm_UnknownError");
                    break;
            }
            this.changeButton.Enabled = true;
            this.cancelButton.Enabled = true;

            //サーバパスワード変更結果によって、ユーザに表示内容を変更する
            MessageBoxIcon msgIcon = isSucceeded ? MessageBoxIcon.Information : MessageBoxIcon.Error;
            MessageBox.Show(this, warning, caption, MessageBoxButtons.OK, msgIcon);

            if (isSucceeded)
            {
                // Setting DialogResult on a form shown with ShowDialog closes it. On failure
                // nothing is set, so the dialog stays open with the entered values for another
                // try.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// 「キャンセル」ボタンが押下されたときの処理です。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Closing a modal dialog this way leaves DialogResult as Cancel, the same value the
            // designer assigns to this button.
            this.Close();
        }
    }
}
