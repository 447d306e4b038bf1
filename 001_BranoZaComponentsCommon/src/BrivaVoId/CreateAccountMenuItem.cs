/*
 * Menu item for creating an account that is enabled only while logged out: its LoginStateChanged
 * handler sets Enabled to the inverse of the reported login state.
 */
using System.Text;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.Common.BrivaVoId
{
    /// <summary>
    /// 会員IDのアカウント作成を行うメニュークラス
    /// </summary>
    public class CreateAccountMenuItem : ToolStripMenuItem, ILocalizable
    {
        /// <summary>
        /// Holds the login function assigned through the property; its state event drives Enabled.
        /// </summary>
        private LoginFunction loginFunction;

        /// <summary>
        /// 表示文字列を変更する
        /// </summary>
        public void Localize()
        {
            // 会員アカウント作成
            this.Text = ResourceService.GetString("MainFormMenu_CreateWelsalioAccount");
        }

        /// <summary>
        /// ログイン機能を取得または設定します
        /// </summary>
        public LoginFunction LoginFunction
        {
            get
            {
                return this.loginFunction;
            }
            set
            {
                this.loginFunction = value;
                // Assigning null throws here, since the subscription dereferences the value; each
                // later event then sets Enabled to the opposite of the reported state, so a login
                // disables this item.
                this.loginFunction.LoginStateChanged += new LoginStateChangedEventHandler(loginFunction_LoginStateChanged);
            }
        }

        /// <summary>
        /// [Eventhandler]ログイン状態が変わった時にアカウント作成メニューを有効/無効にする
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">引数</param>
        private void loginFunction_LoginStateChanged(object sender, LoginStateChangedEventArgs e)
        {
            // アカウント作成メニューのEnabledプロパティをログアウト状態に設定する
            this.Enabled = !e.LoginState;
        }
    }
}
