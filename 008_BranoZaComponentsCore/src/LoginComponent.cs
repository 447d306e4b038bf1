using System.Windows.Forms;

using BranoZa.Common;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ログインコンポーネント
    /// </summary>
    public abstract class LoginComponent : DialogComponent
    {
        /// <summary>
        /// <see cref="BranoZa.Components.Core.LoginFunction"/>参照を取得する
        /// </summary>
        public abstract LoginFunction LoginFunction { get; }

        /// <summary>
        /// 派生クラスでオーバーライドされた場合，使用している<see cref="BranoZa.Components.Core.LoginDialog"/> のインスタンスを返す
        /// </summary>
        public abstract LoginDialog LoginDialog { get; }

        /// <summary>
        /// 派生クラスでオーバーライドされた場合，使用している<see cref="BranoZa.Components.Core.LoginIdRegistrationPanel"/> のインスタンスを返す
        /// </summary>
        public abstract LoginIdRegistrationPanel LoginIdRegistrationPanel { get; }

        /// <summary>
        /// 派生クラスでオーバーライドされた場合，<see cref="BranoZa.Components.Core.LoginIdRegistrationPanel"/> を表示する
        /// </summary>
        public abstract void ShowLoginIdRegistrationPanel();

        /// <summary>
        /// カレントオーナー
        /// </summary>
        public object CurrentOwner { get; set; }

        /// <summary>
        /// 使用しているダイアログのインスタンスを返す
        /// </summary>
        public override Dialog Dialog { get { return this.LoginDialog; } }

        /// <summary>
        /// <see cref="LoginDialog"/>クラスをモーダルで表示する
        /// <inheritdoc cref="DialogComponent.ShowDialog"/>
        /// </summary>
        public override DialogResult ShowDialog()
        {
            // CurrentOwner records the login dialog itself, whereas the overload below records the
            // window that owns the dialog.
            this.CurrentOwner = this.LoginDialog;
            // Modal with the main form as owner; blocks until the dialog closes.
            return this.LoginDialog.ShowDialog(this.owner.MainForm);
        }

        /// <summary>
        /// <see cref="LoginDialog"/>クラスをモーダルで表示する
        /// </summary>
        /// <param name="owner"><see cref="System.Windows.Forms.IWin32Window" />を実装するトップレベル ウィンドウを表すオブジェクト</param>
        /// <returns><see cref="DialogResult" /></returns>
        public virtual DialogResult ShowDialog(IWin32Window owner)
        {
            // The owner is recorded before showing so it is already set while the modal dialog
            // runs.
            this.CurrentOwner = owner;
            return this.LoginDialog.ShowDialog(owner);
        }

        /// <summary>
        /// ログインダイアログの結果属性
        /// </summary>
        public virtual LoginDialog.Result LoginDialogResult
        {
            get
            {
                // Every result other than DialogResult.OK, including Abort, No or None, maps to
                // Cancel.
                LoginDialog.Result result = LoginDialog.Result.Cancel;
                if (this.LoginDialog.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    result = LoginDialog.Result.OK;
                    // NeedNewAccount takes priority over OK, but only counts when the dialog
                    // closed with OK.
                    if (this.LoginDialog.NeedNewAccount)
                    {
                        result = LoginDialog.Result.NeedNewAccount;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// ログインする
        /// </summary>
        public virtual void Login()
        {
            // The DialogResult is discarded; read LoginDialogResult afterwards for the outcome.
            this.ShowDialog();
        }

        /// <summary>
        /// ログアウトする
        /// </summary>
        public virtual void Logout()
        {
            this.LoginFunction.Logout();
        }

        /// <summary>
        /// ログインしているかどうか取得する
        /// </summary>
        /// <value>
        /// <c>true</c> ログインしているならば true, <c>false</c> その他
        /// </value>
        public virtual bool IsLogined
        {
            get
            {
                return this.LoginFunction.LoginState;
            }
        }

        /// <summary>
        /// ログインIDを取得する
        /// </summary>
        public virtual string LoginId
        {
            get
            {
                return this.LoginFunction.LoginId;
            }
        }

        /// <summary>
        /// ログインIDを記憶しているかどうか取得する
        /// <value>
        /// <c>true</c> 記憶しているならば true, <c>false</c> その他
        /// </value>
        /// </summary>
        public virtual bool MemorizeLoginId
        {
            get
            {
                return this.LoginFunction.MemorizeLoginId;
            }
        }

        /// <summary>
        /// ログインID登録パネルを閉じた時にイベント
        /// </summary>
        public event LoginIdRegistrationPanel.ClosedEventHandler LoginIdRegistrationPanelClosed;

        /// <summary>
        /// ログインID登録パネルを閉じた時にBranoZaに伝える
        /// オーバーライドした場合は、必ずbase.OnLoginIdRegistrationPanelClosedを呼ぶ
        /// </summary>
        /// <param name="e"><see cref="BranoZa.Components.Core.LoginIdRegistrationPanel.ClosedEventArgs"/> ログインID登録パネルを閉じた時の結果</param>
        protected virtual void OnLoginIdRegistrationPanelClosed(LoginIdRegistrationPanel.ClosedEventArgs e)
        {
            //ログインIDを登録していた場合に、ログインIDとして設定する
            if (e.Result == LoginIdRegistrationPanel.Result.Success &&
                !string.IsNullOrEmpty(e.RegisteredId))
            {
                // Only a successful close with a non-empty ID replaces the login ID; a cancel or
                // an empty ID leaves the current ID as it was.
                this.LoginFunction.LoginId = e.RegisteredId;
            }

            // The ID is stored before subscribers are notified, so handlers already see the
            // registered ID through LoginId.
            if (this.LoginIdRegistrationPanelClosed != null)
                this.LoginIdRegistrationPanelClosed(this, e);
        }

        /// <summary>
        /// ログイン状態を保持しているとしたで、もしすでに保持している情報があったならば削除する
        ///
        /// オーバーライドは任意
        /// </summary>
        public virtual void ClearKeepLoggedIn()
        {
            // ログインダイアログやログインファンクションが、ログインを保持している情報があるならば削除する

            // オーバーライドは任意
        }
    }
}
