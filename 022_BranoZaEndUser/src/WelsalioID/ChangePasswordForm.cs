/*
 * Runs a dialog that collects an ID, the current password and a new password typed twice, checks
 * them locally, and then submits the change through the assigned WelsalioIDManager. OnLoad swaps
 * the designer texts for resource strings and, when the manager reports a login, fills and locks
 * the ID field. changeButton_Click runs its local checks in a fixed order, and the first failure
 * shows an error and returns without calling the manager. The dialog closes with OK only after the
 * manager returns Success.
 */
using System;
using System.Windows.Forms;
using BranoZa.Components.CommonUI;
using BranoZa.Common;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.WelsalioID
{
    public partial class ChangePasswordForm : Form
    {
        public ChangePasswordForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read in OnLoad for the login state and ID, and in changeButton_Click to perform the
        /// change.
        /// </summary>
        public WelsalioIDManager BrivaVoIdManager
        {
            get;
            set;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs after base.OnLoad, so the resource strings replace the fixed Japanese texts set
            // in InitializeComponent.
            Localize();
            // BrivaVoIdManager must be set before the form loads. When logged in, the ID is
            // locked to the current login.
            if (this.BrivaVoIdManager.LoginState)
            {
                // A disabled box still reports its Text, so changeButton_Click sends this
                // logged-in ID.
                this.brivaVoIdTextBox.Text = this.BrivaVoIdManager.LoginId;
                this.brivaVoIdTextBox.Enabled = false;
            }
        }

        private void Localize()
        {
            Text = ResourceService.GetString("ChangePasswordForm_Title");
            this.brivaVoIdLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_BrivaVoId");
            this.oldPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_OldPassword");
            this.newPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_NewPassword");
            this.retypeNewPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_RetypeNewPassword");
            this.changeButton.Text = ResourceService.GetString("ChangePasswordForm_Button_Change");
            this.cancelButton.Text = ResourceService.GetString("ChangePasswordForm_Button_Cancel");
        }

        private void changeButton_Click(object sender, EventArgs e)
        {
            //メッセージボックスのキャプション
            string caption = Application.ProductName;
            //メッセージ文字列
            string message = "";
            //ID取得
            string id = this.brivaVoIdTextBox.Text;
            //現在のパスワード取得
            string oldPassword = this.oldPasswordTextBox.Text;
            //新しいパスワード取得
            string newPassword = this.newPasswordTextBox.Text;
            //新しいパスワード(確認用)取得
            string reTypeNewPassword = this.retypeNewPasswordTextBox.Text;

            //IDかパスワードが空欄であれば、メッセージを表示して終了
            if ((id.Length == 0) || (oldPassword.Length == 0) || (newPassword.Length == 0) || (reTypeNewPassword.Length == 0))
            {
                message = ResourceService.GetString("ChangePasswordForm_IDOrPasswordEmpty");
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //新しいパスワードが2回とも異なっていた場合、メッセージを表示して終了
            if (newPassword != reTypeNewPassword)
            {
                message = ResourceService.GetString("ChangePasswordForm_NewPasswordNotMatch");
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // Runs only after the two new entries match, so a mismatch is reported first; for
            // example "abcd" (4 characters) is rejected and "abcde" passes.
            if (newPassword.Length < 5)
            {
                message = ResourceService.GetString("ChangePasswordForm_PasswordLengthInvalid");
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //現在のパスワードと新しいパスワードが同じ場合、メッセージを表示して終了
            if (oldPassword == newPassword)
            {
                message = ResourceService.GetString("ChangePasswordForm_SamePassword");
                MessageBox.Show(this, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //画面のボタンは押せなくしておく
            this.changeButton.Enabled = false;
            // Disabling both buttons keeps a second click from starting another change while
            // ChangePassword runs.
            this.cancelButton.Enabled = false;

            //成功を表すフラグを初期化
            bool isSucceeded = false;

            // The handler waits here for the manager's result, and the buttons come back below
            // whatever result arrives.
            AuthenticationResult result = this.BrivaVoIdManager.ChangePassword(id, oldPassword, newPassword);
            switch (result)
            {
                case AuthenticationResult.Success:
                    isSucceeded = true;
                    message = ResourceService.GetString("ChangePasswordForm_PasswordChanged");
                    break;

                case AuthenticationResult.RemoteError:
                    message = ResourceService.GetString("ChangePasswordForm_CannotConnectServer");
                    break;

                case AuthenticationResult.LoginError:
                    message = ResourceService.GetString("ChangePasswordForm_IDNotFoundOrIncorrentPassword");
                    break;

                // Any other result value falls back to the generic unknown-error message.
                default:
                    message = ResourceService.GetString("ChangePasswordForm_UnknownError");
                    break;
            }

            this.changeButton.Enabled = true;
            this.cancelButton.Enabled = true;

            // Server-side failures use the Stop icon, while the local checks above use Error.
            MessageBoxIcon icon = (isSucceeded) ?  MessageBoxIcon.Information : MessageBoxIcon.Stop;
            MessageBox.Show(this, message, caption, MessageBoxButtons.OK, icon);
            if (isSucceeded)
            {
                // Setting DialogResult closes a modally shown form and hands OK to the caller; on
                // failure the form stays open with the entered values kept for a retry.
                this.DialogResult = DialogResult.OK;
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel, so a modal caller receives
            // Cancel.
            this.Close();
        }
    }
}
