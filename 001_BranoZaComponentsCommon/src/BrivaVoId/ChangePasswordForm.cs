/*
 * Dialog that takes the member ID, the current password and a new password entered twice, checks
 * them locally, then asks the ID manager to change the password. OnLoad copies the manager's login
 * ID into both the hidden text box and the label, and shows one or the other by login state, so
 * the change handler can always read the ID from the text box. The handler stops at the first
 * failed check with an error box. Only a Succeed result sets DialogResult to OK; every other
 * outcome leaves the dialog open for another try.
 */
using System;
using System.Text;
using System.Windows.Forms;
using BranoZa.Common;
using BranoZa.Components.Core;

namespace BranoZa.Components.Common.BrivaVoId
{
    /// <summary>
    /// 会員IDのパスワードを変更するフォームクラス
    /// </summary>
    public partial class ChangePasswordForm : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ChangePasswordForm()
        {
            // Builds the controls from the designer part; BrivaVoIdManager is not set here and
            // must be assigned before the form loads.
            InitializeComponent();
        }

        /// <summary>
        /// 会員ID管理クラスを取得/設定します
        /// </summary>
        public WelsalioIDManager BrivaVoIdManager
        {
            // OnLoad reads LoginId and LoginState from this manager and the change handler calls
            // ChangePasswordV2 on it, so a null value throws at either point.
            get;
            set;
        }

        /// <summary>
        /// フォームが読み込まれる時の処理を行います
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLoad(EventArgs e)
        {
            // Localize runs after the base load, so the resource strings replace the texts set in
            // InitializeComponent.
            base.OnLoad(e);

            // 文字列を設定する
            Localize();

            // IDコントロールを設定する
            string loginId = BrivaVoIdManager.LoginId;
            // The ID is written to both controls so whichever one is shown displays it, and the
            // text box still holds it for validation while hidden.
            brivaVoIdTextBox.Text = loginId;
            brivaVoIdText.Text = loginId;

            // When logged in, the ID appears as a fixed label and cannot be edited; when logged
            // out, the editable text box is shown instead.
            bool loginState = BrivaVoIdManager.LoginState;
            brivaVoIdTextBox.Visible = !loginState;
            brivaVoIdTextBox.Enabled = !loginState;
            brivaVoIdText.Visible = loginState;
        }

        /// <summary>
        /// フォームの表示文字列を設定する
        /// </summary>
        private void Localize()
        {
            // 文字列リソースを取得して設定する
            this.Text = ResourceService.GetString("ChangePasswordForm_Title");
            brivaVoIdLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_BrivaVoId");
            oldPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_OldPassword");
            newPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_NewPassword");
            retypeNewPasswordLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_RetypeNewPassword");
            passwordSpecLabel.Text = ResourceService.GetString("ChangePasswordForm_Label_PasswordSpec");
            changeButton.Text = ResourceService.GetString("ChangePasswordForm_Button_Change");
            cancelButton.Text = ResourceService.GetString("ChangePasswordForm_Button_Cancel");
        }

        /// <summary>
        /// 変更ボタンが押された時の処理を行います
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void changeButton_Click(object sender, EventArgs e)
        {
            string title = Application.ProductName;
            string message = "";

            string brivaVoId = brivaVoIdTextBox.Text;
            string oldPassword = oldPasswordTextBox.Text;
            string newPassword = newPasswordTextBox.Text;
            string retypeNewPassword = retypeNewPasswordTextBox.Text;

            // Checks run in a fixed order, and the first failure shows its message and returns
            // with the input kept. For example, a new password "abc12345" with retype "abc12346"
            // stops at the mismatch check before any spec check runs.
            if (brivaVoId.Length == 0 || oldPassword.Length == 0 || newPassword.Length == 0 || retypeNewPassword.Length == 0)
            {
                message = ResourceService.GetString("ChangePasswordForm_IDOrPasswordEmpty");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // メールアドレスの形式かチェックする
            bool validFormat = InputTextValidiator.IsValidEmail(brivaVoId);
            if (!validFormat)
            {
                //IDの形式が不正です。
                message = ResourceService.GetString("WelsalioIDLoginFormIDFormatInvalid");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しいパスワードの確認入力をチェックする
            if (newPassword != retypeNewPassword)
            {
                message = ResourceService.GetString("ChangePasswordForm_NewPasswordNotMatch");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しいパスワードのフォーマットが正しいかチェックする
            validFormat = InputTextValidiator.IsValidPasswordSpecV2(newPassword);
            if (!validFormat)
            {
                message = ResourceService.GetString("ChangePasswordForm_PasswordSpecError");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // パスワードの文字数をチェックする
            if (newPassword.Length < 8)
            {
                // Reached for new passwords under 8 characters; with the designer's 16-character
                // limit on the password boxes, accepted lengths are 8 to 16.
                message = ResourceService.GetString("ChangePasswordForm_PasswordLengthInvalid");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しいパスワードの使用可能文字(RFC3986)かチェックする
            validFormat = InputTextValidiator.IsValidPasswordCharactors(newPassword);
            if (!validFormat)
            {
                message = ResourceService.GetString("ChangePasswordForm_CannotUsePasswordCharacters");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 新しいパスワードが古いパスワードと一致する場合はエラー
            if (oldPassword == newPassword)
            {
                // A new password equal to the current one is refused here, before the server is
                // asked.
                message = ResourceService.GetString("ChangePasswordForm_SamePassword");
                MessageBox.Show(this, message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // 多重処理防止の為、ボタンを停止する
            changeButton.Enabled = false;
            cancelButton.Enabled = false;

            bool success = false;
            // The call runs directly in the click handler, and its result alone picks the message;
            // the buttons disabled above are turned back on below for every result.
            AuthenticationResult result = BrivaVoIdManager.ChangePasswordV2(brivaVoId, oldPassword, newPassword);
            // Any result not matched below falls to the default case and shows the unknown-error
            // message.
            switch (result)
            {
                case AuthenticationResult.Succeed: // 処理成功
                    success = true;
                    message = ResourceService.GetString("ChangePasswordForm_PasswordChanged");
                    break;
                case AuthenticationResult.CannotConnectServer: // サーバーに繋がらない
                    message = ResourceService.GetString("ChangePasswordForm_CannotConnectServer");
                    break;
                case AuthenticationResult.IDNotFoundOrIncorrentPassword: // IDが登録されていないかパスワードが誤っている
                    message = ResourceService.GetString("ChangePasswordForm_IDNotFoundOrIncorrentPassword");
                    break;
                case AuthenticationResult.IncorrentPassword: // パスワードが誤っている
                    message = ResourceService.GetString("ChangePasswordForm_IncorrentPassword");
                    break;
                default: // 未定義
                    message = ResourceService.GetString("ChangePasswordForm_UnknownError");
                    break;
            }

            // 多重処理防止の為、ボタンを再開する
            changeButton.Enabled = true;
            cancelButton.Enabled = true;

            // メッセージを表示する
            MessageBoxIcon icon = success ? MessageBoxIcon.Information : MessageBoxIcon.Error;
            // The icon is Information only on success; failures use the same error box as the
            // validation steps.
            MessageBox.Show(this, message, title, MessageBoxButtons.OK, icon);

            // パスワード変更が成功した場合終了する
            if (success)
            {
                // Setting DialogResult on a modal form closes it and reports OK to the caller;
                // failures skip this, so the user can retry with the entered values.
                DialogResult = DialogResult.OK;
            }
        }
        
        /// <summary>
        /// キャンセルが押された時の処理を行います
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            // このフォームを終了する
            Close();
        }
    }
}
