/*
 * Authenticates an ID and password against a list of server URLs, tracks the resulting login
 * state, and changes the password through a separate server URL. Login and ChangePassword both
 * post form fields with WebClientEx, parse the text reply into an AuthenticationResult, and report
 * progress through the UpdateStatus delegate. Each sets a busy status before the request and an
 * idle status afterwards. Login signals failure by throwing AuthenticationFailedException, which
 * carries the result code, while ChangePassword returns the code instead. LoginState and LoginId
 * are set by Login and Logout, and each of those raises OnLoginStateChanged.
 */
namespace BranoZa.EndUser.WelsalioID
{
    using System;
    using System.Collections.Specialized;
    using System.Net;
    using BranoZa.Common;
    using BranoZa.Common.ServerResources;
    using BranoZa.Components.Core;
    using BranoZa.Components.Core.Status;

    public class WelsalioIDManager : LoginFunction
    {
        public const int MinPasswordLength = 5;
        public UpdateStatusHandler UpdateStatus;

        public BrivaVoId ServerResource { get; set; }

        /// <summary>
        /// Hides the base property with a typed view. The getter casts whatever is stored, so a
        /// settings object of another LoginSettings type makes it throw InvalidCastException.
        /// </summary>
        public new WelsalioIdSettings LoginSettings
        {
            get { return (WelsalioIdSettings)base.LoginSettings; }
            set { base.LoginSettings = value; }
        }

        public WelsalioIDManager()
        {
            // Keeps the ID across Logout by default; see Logout.
            this.MemorizeLoginId = true;
        }

        public override void Login(string welsalioId, string password)
        {
            AuthenticationResult result = AuthenticationResult.Unknown;
            // Both checks run before any status update, so these failures never show the busy
            // state.
            if (this.ServerResource.Authentication.ServerUrls.Length == 0)
            {
                throw new AuthenticationFailedException(AuthenticationResult.ServerErrorOfIdSystem, "接続先URLがありません。");
            }
            if (this.LoginState)
            {
                throw new AuthenticationFailedException(AuthenticationResult.AlreadyLogin, "既に誰かが指定IDでログインしています。");
            }

            WebClientEx webClient = new WebClientEx();
            AuthenticationFailedException exception = null;
            this.UpdateStatus(OperationStatus.BusyServerToPC);
            // URLs are tried in order, and the first one that answers ends the loop, even if its
            // answer is a failure code. With three URLs, if the first throws WebException and the
            // second replies, the third is never contacted.
            foreach (string url in this.ServerResource.Authentication.ServerUrls)
            {
                NameValueCollection param = new NameValueCollection();
                try
                {
                    param.Add("WelsalioID", welsalioId);
                    param.Add("Password", password);
                    Byte[] response = webClient.UploadValues(url, param);
                    string resultVal = WebClientEx.ByteArrayToString(response);
                    result = EnumHelper<AuthenticationResult>.Parse(resultVal);
                    // Clears a connection error kept from an earlier URL, so a later reply decides
                    // the outcome.
                    exception = null;
                    break;
                }
                catch (WebException ex)
                {
                    exception = new AuthenticationFailedException(AuthenticationResult.ServerErrorOfIdSystem, "サーバ接続エラー。", ex);
                    // Only network errors move on to the next URL. Any other error, including a
                    // failed parse of the reply, ends the attempt at once with Unknown.
                    continue;
                }
                catch (Exception ex)
                {
                    this.UpdateStatus(OperationStatus.Idle);
                    throw new AuthenticationFailedException(AuthenticationResult.Unknown, "不明なエラー。", ex);
                }
                finally
                {
                    param.Clear();
                }
            }
            // result is ServerErrorOfIdSystem here only when a server replied with that code. If
            // every URL threw WebException, result is still Unknown and the recorded exception is
            // thrown below.
            if (result == AuthenticationResult.ServerErrorOfIdSystem)
            {
                LocalizableString brivaVoAccount = new LocalizableString("BrivaVoId_AuthenticationBrivaVoAccount");
                AccessStatus state = new AccessStatus(AccessStatus.TargetType.ServerAccess, brivaVoAccount);
                this.UpdateStatus(state);
            }
            this.UpdateStatus(OperationStatus.Idle);

            if (result == AuthenticationResult.Success)
            {
                this.LoginState = true;
                this.LoginId = welsalioId;
                this.OnLoginStateChanged();
                return;
            }

            if (exception != null)
            {
                throw exception;
            }

            // Reached when a server replied with a code other than Success; the exception has an
            // empty message.
            throw new AuthenticationFailedException(result);
        }

        public override void Logout()
        {
            this.LoginState = false;
            this.OnLoginStateChanged();
            // OnLoginStateChanged has already been raised, so listeners still see the old LoginId.
            if (this.MemorizeLoginId == false)
            {
                this.LoginId = string.Empty;
            }
        }

        /// <summary>
        /// Uses the single ChangePassword URL, with no retry and no check of LoginState. A reply
        /// that names no AuthenticationResult member makes Enum.Parse throw, which yields Unknown.
        /// </summary>
        public AuthenticationResult ChangePassword(string brivaVoId, string oldPassword, string newPassword)
        {
            AuthenticationResult result;
            NameValueCollection param = new NameValueCollection();
            param.Add("WelsalioID", brivaVoId);
            param.Add("Password", oldPassword);
            param.Add("NewPassword", newPassword);
            string url = this.ServerResource.ChangePassword.ServerUrl;

            this.UpdateStatus(OperationStatus.BusyServerToPC);
            try
            {
                WebClientEx webClient = new WebClientEx();
                Byte[] response = webClient.UploadValues(url, param);
                string resultVal = WebClientEx.ByteArrayToString(response);
                result = (AuthenticationResult)Enum.Parse(typeof(AuthenticationResult), resultVal);
            }
            catch (WebException)
            {
                result = AuthenticationResult.ServerErrorOfIdSystem;
                // Only network failures publish the server access status, flagged as both reading
                // and writing.
                this.UpdateServerAccessStatus(DataTransferringState.Reading | DataTransferringState.Writing);
            }
            catch (Exception)
            {
                result = AuthenticationResult.Unknown;
            }
            this.UpdateStatus(OperationStatus.Idle);
            param.Clear();

            return result;
        }

        void UpdateServerAccessStatus(DataTransferringState state)
        {
            LocalizableString brivaVoAccount = new LocalizableString("BrivaVoId_AuthenticationBrivaVoAccount");
            AccessStatus serverAccessStatus = new AccessStatus(AccessStatus.TargetType.ServerAccess, brivaVoAccount);
            serverAccessStatus.State = state;
            this.UpdateStatus(serverAccessStatus);
        }
    }

    /// <summary>
    /// Lets callers branch on the Result code rather than on the message text.
    /// </summary>
    public class AuthenticationFailedException : Exception
    {
        public AuthenticationResult Result { get; protected set; }

        /// <summary>
        ///<see cref="System.Exception"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public AuthenticationFailedException(AuthenticationResult result)
            : base("")
        {
            this.Result = result;
        }

        /// <summary>
        ///<see cref="System.Exception"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーを説明するメッセージ</param>
        public AuthenticationFailedException(AuthenticationResult result, string message)
            : base(message)
        {
            this.Result = result;
        }

        /// <summary>
        ///<see cref="System.Exception"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="message">エラーを説明するメッセージ</param>
        /// <param name="innerException">現在の例外の原因である例外</param>
        public AuthenticationFailedException(AuthenticationResult result, string message, Exception inner)
            : base(message, inner)
        {
            this.Result = result;
        }
    }
}
