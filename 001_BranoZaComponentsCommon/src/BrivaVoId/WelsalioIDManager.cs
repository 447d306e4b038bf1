/*
 * Authenticates a WelsalioID against the account web service and keeps the login state, ID and
 * password in the base LoginFunction and in WelsalioIdLoginSettings. Login checks its
 * preconditions, calls the service on a pool thread and reports progress through the UpdateStatus
 * delegate. It then either records the login and raises the state-changed event, or throws a
 * LoginFunctionException. UpdateStatus, ServerResource and AccountServerResource must be assigned
 * before Login or ChangePasswordV2 is called, because they are used without null checks.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.ServiceModel;
using System.Windows.Forms;

using BranoZa.Common;

using BranoZa.Components.Core;

using BranoZa.Common.ServerResources;

using BranoZa.Components.Common.BrivaVoIdAccountServiceReference;
using BranoZa.Components.Core.Status;

namespace BranoZa.Components.Common.BrivaVoId
{
    public class WelsalioIDManager : Components.Core.LoginFunction
    {
        /// <summary>
        /// サポートされているパスワードの最小文字数。
        /// </summary>
        public const int MinPasswordLength = 8;

        /// <summary>
        /// Called directly with no null check, so it must be set before any server call.
        /// </summary>
        public BranoZa.Components.Core.UpdateStatusHandler UpdateStatus;

        public BranoZa.Common.ServerResources.BrivaVoId ServerResource { get; set; }
        public BranoZa.Common.ServerResources.Account AccountServerResource { get; set; }

        public WelsalioIDManager()
        {
            // The LoginSettings getter casts to WelsalioIdLoginSettings, so assigning any other
            // LoginSettings type makes it throw InvalidCastException.
            this.LoginSettings = new WelsalioIdLoginSettings();
        }

        public new WelsalioIdLoginSettings LoginSettings
        {
            get
            {
                return (WelsalioIdLoginSettings)base.LoginSettings;
            }
            set
            {
                base.LoginSettings = value;
            }
        }

        /// <summary>
        /// Reads from the settings object but writes both the base and the settings copy, so a
        /// later settings save stores the latest password.
        /// </summary>
        internal string LoginPassword
        {
            get
            {
                return this.LoginSettings.LoginPassword;
            }
            set
            {
                base.LoginPassword = value;
                this.LoginSettings.LoginPassword = value;
            }
        }

        public override void Login(string welsalioId, string password)
        {
            LoginResult loginResult = null;
            // The precondition checks ServerResource's authentication URLs, but the client is
            // built from AccountServerResource's URL.
            if (ServerResource.Authentication.ServerUrls.Length == 0)
            {
                throw new LoginFunctionException("接続先URLがありません。",
                                                 LoginFunctionResultCode.ConnectionUrlIsNull);
            }

            if (this.LoginState) //現在ログインしている
            {
                throw new LoginFunctionException("既にログインしています。", LoginFunctionResultCode.AllReadyLogined);
            }

            // The outer finally always resets the status to Idle, even after the inner catch has
            // sent an access status and rethrown.
            try
            {
                try
                {
                    UpdateStatus(OperationStatus.BusyServerToPC);

                    AccountServiceClient accountService = this.CreateAccountServiceClient();
					var parameter = new LoginParameter();
					parameter.BrivaVoId = welsalioId;
					parameter.Password = password;
					parameter.ProductVersion = Application.ProductVersion;

					// Host guard (Mono): a service call made on the UI thread may wait forever for its
					// answer, so it runs on a pool thread while this one waits.
					loginResult = System.Threading.Tasks.Task.Run(() => accountService.Login(parameter)).GetAwaiter().GetResult();
                }
                catch (Exception exception)
                {
                    // Any failure here, whether building the client or calling the service,
                    // becomes ServiceClientError with the original exception as inner. The login
                    // form builds its message from that inner exception.
                    var text = new BranoZa.Components.Core.LocalizableString("BrivaVoId_AuthenticationBrivaVoAccount");
                    var status = new AccessStatus(AccessStatus.TargetType.Js, text);
                    UpdateStatus(status);
                    throw new LoginFunctionException("ログイン実行に失敗しました。", exception, LoginFunctionResultCode.ServiceClientError);
                }
            }
            finally
            {
                UpdateStatus(OperationStatus.Idle);
            }

            // loginResult is non-null here, because every exception in the block above is
            // rethrown.
            if (loginResult.ResultCode == LoginResultCode.Success)
            {
                // State, ID and password are set before OnLoginStateChanged, so handlers such as
                // the menu item see the new state.
                this.LoginState = true;
                this.LoginId = welsalioId;
                this.LoginPassword = password;
                this.OnLoginStateChanged();
            }
            else
            {
                // The service's LoginResult is attached so callers can read its specific
                // LoginResultCode.
                throw new LoginFunctionException("ログイン要求が拒否されました。", LoginFunctionResultCode.RequestRejected) { LoginResult = loginResult };
            }
        }

        /// <summary>
        /// Builds a new client on each call, with the binding and the endpoint both made from the
        /// same account-service URL.
        /// </summary>
        private AccountServiceClient CreateAccountServiceClient()
        {
            var clientUtility = new ServiceModelClientUtility();

            var serverUrl = this.AccountServerResource.AccountService.ServerUrl;

            BasicHttpBinding binding = clientUtility.CreateBasicHttpBinding(serverUrl);
            EndpointAddress endpointAddress = clientUtility.CreateEndpointAddress(serverUrl);

            var client = new AccountServiceClient(binding, endpointAddress);
            return client;
        }
        public override void Logout()
        {
            // Handlers of the state-changed event run while the password is still set, and it is
            // cleared in both stores only after they return.
            this.LoginState = false;
            this.OnLoginStateChanged();

            this.LoginPassword = null;
        }
        /// <summary>
        /// With the error flag set to true, any call to this method fails to compile.
        /// </summary>
        [Obsolete("ChangePasswordV2 を使用してください。", true)]
        public AuthenticationResult ChangePassword(string brivaVoId, string oldPassword, string newPassword)
        {
            AuthenticationResult result;

            var parameter = new NameValueCollection();
            parameter.Add("WelsalioID", brivaVoId);
            parameter.Add("Password", oldPassword);
            parameter.Add("NewPassword", newPassword);

            string changePasswordUrl = ServerResource.ChangePassword.ServerUrl;

            UpdateStatus(OperationStatus.BusyServerToPC);

            try
            {
                var webClient = new WebClientEx();
                byte[] replyData = webClient.UploadValues(changePasswordUrl, parameter);
                string reply = WebClientEx.ByteArrayToString(replyData);
                // The reply text must be exactly an AuthenticationResult name. Any other text
                // makes Enum.Parse throw, which is caught below as UnknownError.
                result = (AuthenticationResult)Enum.Parse(typeof(AuthenticationResult), reply);
            }
            catch (WebException) //ネットワーク的な引数
            {
                result = AuthenticationResult.CannotConnectServer;

                UpdateServerAccessStatus(DataTransferringState.UnprocessableRequest);
            }
            catch (Exception) //ローカルな引数
            {
                result = AuthenticationResult.UnknownError;
            }

            // Idle is reached without a finally block because both catches swallow every
            // exception.
            UpdateStatus(OperationStatus.Idle);

            parameter.Clear();

            return result;
        }
        /// <summary>
        /// Any exception, including a service fault, becomes CannotConnectServer. Unknown result codes
        /// become InputError.
        /// </summary>
        public AuthenticationResult ChangePasswordV2(string brivaVoId, string oldPassword, string newPassword)
        {
            AuthenticationResult result;

			try
			{
				UpdateStatus(OperationStatus.BusyServerToPC);

				var client = this.CreateAccountServiceClient();
				// Host guard (Mono): off the UI thread, as in Login.
				AccountServiceClientChangePasswordResultCode changeResult = System.Threading.Tasks.Task.Run(() => client.ChangePassword(brivaVoId, oldPassword, newPassword, false)).GetAwaiter().GetResult();

				// Success maps to Succeed and IncorrectPassword maps to IncorrentPassword.
				switch (changeResult)
				{
					case AccountServiceClientChangePasswordResultCode.Success:
						result = AuthenticationResult.Succeed;
						break;

					case AccountServiceClientChangePasswordResultCode.IncorrectPassword:
						result = AuthenticationResult.IncorrentPassword;
						break;

					default:
						result = AuthenticationResult.InputError;
						break;
				}
			}
			catch (Exception)
			{
				result = AuthenticationResult.CannotConnectServer;

				UpdateServerAccessStatus(DataTransferringState.UnprocessableRequest);
			}
			finally
			{
				UpdateStatus(OperationStatus.Idle);
			}

			return result;
        }

        /// <summary>
        /// Builds the same account access status as Login's failure path, but also sets its
        /// transfer state.
        /// </summary>
        private void UpdateServerAccessStatus(DataTransferringState state)
        {
            var text = new BranoZa.Components.Core.LocalizableString("BrivaVoId_AuthenticationBrivaVoAccount");
            var status = new AccessStatus(AccessStatus.TargetType.Js, text);
            status.State = state;
            UpdateStatus(status);
        }
    }
}
