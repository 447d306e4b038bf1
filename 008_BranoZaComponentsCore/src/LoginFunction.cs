/*
 * Base for logging in to the web support service. Derived classes implement Login and Logout, set
 * LoginState and call OnLoginStateChanged to notify listeners. LoginId and MemorizeLoginId read
 * and write through the current LoginSettings object. The LoginAvailable setter raises
 * LoginAvailableChanged only when the value actually changes.
 */
using System;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// webサポートへログインする処理の基底クラス
    /// </summary>
    public abstract class LoginFunction
    {
        /// <summary>
        /// ログイン設定
        /// </summary>
        protected LoginSettings loginSettings;
        /// <summary>
        /// ログイン利用可能フラグ
        /// </summary>
        protected bool loginAvailable;

        /// <summary>
        /// ログインを試行する
        /// </summary>
        /// <param name="loginId">ログインID</param>
        /// <param name="password">パスワード</param>
        public abstract void Login(string loginId, string password);

        /// <summary>
        /// ログアウトを試行する
        /// </summary>
        public abstract void Logout();

        /// <summary>
        /// ログイン状態が変化したことを表すイベント
        /// </summary>
        public event LoginStateChangedEventHandler LoginStateChanged;

        /// <summary>
        /// ログイン利用可否の状態を変化したときに発生する
        /// </summary>
        public event EventHandler LoginAvailableChanged;
        
        /// <summary>
        /// ログイン状態：
        /// true：ログイン状態、false：未ログイン状態
        /// </summary>
        public bool LoginState { get; protected set; }

        /// <summary>
        /// ログイン設定
        /// 派生クラスでは、このプロパティへ設定された値に応じて
        /// ログイン画面を編成する必要がある。
        /// </summary>
        public virtual LoginSettings LoginSettings
        {
            get
            {
                return loginSettings;
            }

            set
            {
                // Replaces the whole object, so LoginId and MemorizeLoginId then act on the new
                // one.
                loginSettings = value;
            }
        }

        /// <summary>
        /// ログインIDプロパティ
        /// </summary>
        public virtual string LoginId
        {
            get
            {
                // Reads LoginSettings.Id, so it throws NullReferenceException if LoginSettings has
                // been set to null.
                return LoginSettings.Id;
            }

            set
            {
                LoginSettings.Id = value;
            }
        }

        /// <summary>
        /// パスワードプロパティ
        /// </summary>
        protected internal string LoginPassword { get; set; }

        /// <summary>
        /// ログインIDを記録する設定プロパティ
        /// </summary>
        public virtual bool MemorizeLoginId
        {
            get
            {
                return LoginSettings.MemorizeId;
            }

            set
            {
                LoginSettings.MemorizeId = value;
            }
        }

        /// <summary>
        /// ログインIDの利用可否の値
        /// true：利用可、false：利用不可
        /// </summary>
        public bool LoginAvailable
        {
            get
            {
                return loginAvailable;
            }

            set
            {
                // Assigning the current value again raises no event; for example, setting true
                // twice raises LoginAvailableChanged once.
                if (loginAvailable == value)
                    return;

                loginAvailable = value;
                OnLoginAvailableChanged();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoginFunction()
        {
            // Created here so LoginId and MemorizeLoginId work before any settings are assigned.
            loginSettings = new LoginSettings();
            LoginState = false;
        }

        /// <summary>
        /// ログイン状態が変化したことを通知する
        /// </summary>
        protected void OnLoginStateChanged()
        {
            // Derived classes call this after changing LoginState. Handlers receive the state and
            // the id as they are at that moment and run synchronously on the calling thread.
            if (LoginStateChanged != null)
            {
                var loginstate = new LoginStateChangedEventArgs(LoginState, LoginId);
                LoginStateChanged(this, loginstate);
            }
        }

        /// <summary>
        /// ログインID利用可否が変化したことを通知する
        /// </summary>
        protected void OnLoginAvailableChanged()
        {
            if (LoginAvailableChanged != null)
            {
                // Handlers run synchronously on the thread that changed LoginAvailable.
                LoginAvailableChanged(this, EventArgs.Empty);
            }
        }
    }              
}
