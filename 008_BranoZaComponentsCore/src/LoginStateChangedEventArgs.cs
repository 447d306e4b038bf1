namespace BranoZa.Components.Core
{
    /// <summary>
    /// ログイン状態が変化した時の引数
    /// </summary>
    public class LoginStateChangedEventArgs
    {
        /// <summary>
        /// ログインしているか
        /// </summary>
        public bool LoginState { get; protected set; }

        /// <summary>
        /// ログインID情報
        /// </summary>
        public string LoginId { get; protected set; }

        /// <summary>
        /// 初期値を設定して <see cref="BranoZa.Components.Core.LoginStateChangedEventArgs" /> クラスの新しいインスタンスを初期化する
        /// </summary>
        /// <param name="loginState">ログイン状態</param>
        /// <param name="loginId">ログインID</param>
        public LoginStateChangedEventArgs(bool loginState, string loginId)
        {
            // Only protected setters exist, so values are fixed after construction unless a
            // subclass changes them.
            this.LoginState = loginState;
            // Stored as given; may be null or empty, for example when logged out.
            this.LoginId = loginId;
        }
    }
}
