/*
 * Shows a modal login dialog that pre-fills the ID and saved password from WelsalioIDManager. It
 * checks the input locally, then calls the manager's Login and turns any LoginFunctionException
 * into an AuthenticationResult. On success it closes with OK and asks its owner to save settings.
 * On failure it shows an error box and moves focus to the control that suits the error.
 * WelsalioIDManager must be assigned before the form loads, because OnLoad reads it without a null
 * check.
 */
using System;

using System.Windows.Forms;

using BranoZa.Components.Core;
using BranoZa.Common;

using BranoZa.Common.ServerResources;

using BranoZa.Components.CommonUI;

namespace BranoZa.Components.Common.BrivaVoId
{
    public partial class WelsalioIDLoginForm : LoginDialog
    {
        public WelsalioIDLoginForm()
        {
            InitializeComponent();

            this.forgetLinkLabel.LinkColor = ColorPalette.LinkColor;
            this.newAccountLinkLabel.LinkColor = ColorPalette.LinkColor;
        }

        public WelsalioIDManager WelsalioIDManager { get; set; }
        
        /// <summary>
        /// Called only after a successful login, when the manager already holds the new
        /// keep-logged-in flag and password.
        /// </summary>
        public Action RequestSaveSetting { get; set; }

        private void RaiseRequestSaveSetting()
        {
            if (this.RequestSaveSetting != null)
            {
                this.RequestSaveSetting();
            }
        }

        public override void Localize()
        {
            this.Text = ResourceService.GetString("WelsalioIDLoginForm_Title");
            this.welsalioIDLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_WelsalioID");
            this.passwordLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_Password");
            this.keepLoggedInCheckBox.Text = ResourceService.GetString("WelsalioIDLoginForm_KeepLoggedIn");

            this.loginButton.Text = ResourceService.GetString("WelsalioIDLoginForm_Login");
            this.cancelButton.Text = ResourceService.GetString("Form_Cancel");

            this.forgetLinkLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_ForgetIDOrPassword");
            this.newAccountLinkLabel.Text = ResourceService.GetString("WelsalioIDLoginForm_NewAccount");
        }

        protected override void OnLoad(EventArgs e)
        {
            // Localize runs before base.OnLoad, so the texts are set before the base class does
            // its own load work.
            this.Localize();

            base.OnLoad(e);

            this.ClearFlag();

            this.welsalioIDTextBox.Text = this.WelsalioIDManager.LoginId;
            this.passwordTextBox.Text = "";

            this.keepLoggedInCheckBox.Checked = this.WelsalioIDManager.LoginSettings.IsKeepLoggedIn;
            if (this.WelsalioIDManager.LoginSettings.IsKeepLoggedIn)
            {
                // The saved password is filled in only when keep-logged-in is on, even though
                // settings may still hold one.
                this.passwordTextBox.Text = this.WelsalioIDManager.LoginPassword;

                // Puts the caret after the pre-filled password, so typing adds to the end and does
                // not replace it.
                this.passwordTextBox.SelectionStart = this.passwordTextBox.Text.Length;
            }
        }

        protected override void OnShown(EventArgs eventArgs)
        {
            base.OnShown(eventArgs);

            //ログインidがなかったら、IDに自動的フォーカス
            this.welsalioIDTextBox.Focus();
            if (!String.IsNullOrEmpty(this.welsalioIDTextBox.Text))
            {
                // When the ID was pre-filled, this second Focus call moves focus on to the
                // password.
                this.passwordTextBox.Focus();
            }
        }

        private void loginButton_Click(object sender, EventArgs e)
        {
            // Controls are disabled and the form is repainted with DoEvents before the blocking
            // Login call, so the user sees the wait and cannot start a second attempt.
            this.loginButton.Enabled = false;
            this.cancelButton.Enabled = false;
            this.keepLoggedInCheckBox.Enabled = false;

            Application.DoEvents();

            AuthenticationResult result = this.Login();

            this.loginButton.Enabled = true;
            this.cancelButton.Enabled = true;
            this.keepLoggedInCheckBox.Enabled = true;
            
            Control control;
            // CannotConnectServer focuses Cancel. InputError, which covers empty, malformed or
            // wrong credentials, focuses the ID box. Succeed and UnknownError focus Login.
            switch (result)
            {
                case (AuthenticationResult.CannotConnectServer):
                    control = cancelButton;
                    break;

                case (AuthenticationResult.InputError):
                    control = welsalioIDTextBox;
                    break;

                default:
                    control = loginButton;
                    break;
            }
            control.Focus();

            if (result == AuthenticationResult.Succeed)//ログインが成功した場合
            {
                RaiseRequestSaveSetting();
            }
        }

        /// <summary>
        /// Left empty because the designer gives cancelButton DialogResult.Cancel, and that value
        /// closes the dialog.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
        }

        private void forgetLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            var form = new ResetPasswordForm();

            form.ServerResource = this.WelsalioIDManager.ServerResource;
            form.ShowDialog(this);
        }

        private void newAccountLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Setting DialogResult closes the modal dialog with OK. NeedNewAccount is what marks
            // this case apart from a real login.
            this.NeedNewAccount = true;
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        private AuthenticationResult Login()
        {
            //ログイン状態を保持するかどうかのフラグ
            this.WelsalioIDManager.LoginSettings.IsKeepLoggedIn = this.keepLoggedInCheckBox.Checked;

            string welsalioId = this.welsalioIDTextBox.Text;
            string password = this.passwordTextBox.Text;

            string title = ResourceService.GetString("WelsalioIDLoginForm_LoginError");
            string errorMessage = String.Empty;

            // An empty ID or password is rejected before any server call and gets the localized
            // LoginError title. Server-side errors further down use the product name as the title
            // instead.
            if ((welsalioId.Length == 0) || (password.Length == 0))
            {
                errorMessage = ResourceService.GetString("WelsalioIDLoginForm_IDOrPasswordEmpty");
                MessageBox.Show(this,
                    errorMessage,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return AuthenticationResult.InputError;
            }

            // The ID must look like an email address. A plain name such as "user1" fails here and
            // returns InputError.
            bool isEmail = InputTextValidiator.IsValidEmail(welsalioId);

            if (!isEmail)
            {
                errorMessage = ResourceService.GetString("WelsalioIDLoginFormIDFormatInvalid");
                MessageBox.Show(this,
                    errorMessage,
                    title,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);

                return AuthenticationResult.InputError;
            }

            // Only a completed Login call sets Succeed; the catches below overwrite this value.
            var result = AuthenticationResult.UnknownError;

            try
            {
                this.WelsalioIDManager.Login(welsalioId, password);
                result = AuthenticationResult.Succeed;
            }
            catch (LoginFunctionException loginFunctionException)
            {
                // Any code not handled below, including ApplicationUpdateRequired and
                // ServiceClientError, stays CannotConnectServer, so focus goes to Cancel.
                result = AuthenticationResult.CannotConnectServer;

                switch (loginFunctionException.ResultCode)
                {
                    case LoginFunctionResultCode.Success:
                    // AllReadyLogined counts as success because the manager throws it only when it
                    // is already logged in.
                    case LoginFunctionResultCode.AllReadyLogined:
                        result = AuthenticationResult.Succeed;
                        errorMessage = String.Empty;
                        break;

                    case LoginFunctionResultCode.RequestRejected:
                        switch (loginFunctionException.LoginResultCode)
                        {
                            case BranoZa.Components.Common.BrivaVoIdAccountServiceReference.LoginResultCode.IdNotFoundOrIncorrentPassword:
                                errorMessage = ResourceService.GetString("WelsalioIDLoginForm_IDNotFoundOrIncorrentPassword");
                                // A wrong ID or password returns InputError, so the click handler
                                // puts focus back on the ID box.
                                result = AuthenticationResult.InputError;
                                break;

                            case Common.BrivaVoIdAccountServiceReference.LoginResultCode.ApplicationUpdateRequired:
                                errorMessage = ResourceService.GetString("Login_ApplicationUpdateRequired");
                                break;
                            default:
                                errorMessage = ServiceModelClientErrorMessages.UnknownError;
                                break;
                        }
                        break;

                    case LoginFunctionResultCode.ServiceClientError:
                        // The message comes from the inner exception, which the manager attaches
                        // as the original service or network failure.
                        errorMessage = ServiceModelClientErrorMessages.GetMessage(loginFunctionException.InnerException);
                        break;

                    default:
                        errorMessage = ServiceModelClientErrorMessages.FormatUnknownErrorMessage(loginFunctionException.ResultCode);
                        break;
                }
            }
            catch (Exception exception)
            {
                // Any exception other than LoginFunctionException gives UnknownError, so focus
                // lands on the Login button.
                result = AuthenticationResult.UnknownError;
                errorMessage = ServiceModelClientErrorMessages.FormatUnknownErrorMessage(exception.Message);
            }

            // Success closes the dialog here, inside Login, before the click handler reads the
            // result.
            if (result == AuthenticationResult.Succeed)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else
            {
                MessageBox.Show(this,
                    errorMessage,
                    Application.ProductName,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }

            return result;
        }
    }
}
