using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ログイン用ダイアログクラス
    /// </summary>
    public class LoginDialog : Dialog
    {
        /// <summary>
        /// ログインダイアログの実行結果
        /// </summary>
        public enum Result
        {
            /// <summary>
            /// OKボタンクリック
            /// </summary>
            OK,
            
            /// <summary>
            /// CANCELボタンクリック
            /// </summary>
            Cancel,

            /// <summary>
            /// 新規アカウント登録
            /// </summary>
            NeedNewAccount
        }

        /// <summary>
        /// ログイン情報を扱うファンクション
        /// </summary>
        /// <remarks>
        /// ログインダイアログは、LoginFunctionを持つのは正しくないかもしれないが
        /// 現時点では、ログインダイアログはログインファンクションを持つ構造になっている
        /// </remarks>
        public LoginFunction LoginFunction { get; set; }

        /// <summary>
        /// 新規IDを登録する必要の有無
        /// </summary>
        public bool NeedNewAccount { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoginDialog()
        {
            // Calls a virtual method from the constructor, so a subclass override runs before the
            // subclass constructor body has run.
            this.ClearFlag();
        }

        /// <summary>
        /// （新規IDを登録する必要の有無などを）フラグをクリアする
        /// </summary>
        public virtual void ClearFlag()
        {
            // Reset so a reused dialog does not report a new-account request from an earlier use.
            this.NeedNewAccount = false;
        }
    }
}
