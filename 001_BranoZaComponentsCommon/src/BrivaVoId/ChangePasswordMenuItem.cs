/*
 * Menu item for changing the password whose enabled state follows the login function. It takes the
 * current LoginState when assigned and then updates on each LoginStateChanged event, so it can be
 * used only while logged in.
 */
using System.Text;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.Common.BrivaVoId
{
    /// <summary>
    /// 会員IDのパスワードを変更するメニュークラス
    /// </summary>
    public class ChangePasswordMenuItem : ToolStripMenuItem ,ILocalizable
    {
        /// <summary>
        /// Set only through the LoginFunction property, which also subscribes to its state event.
        /// </summary>
        private LoginFunction loginFunction;

        /// <summary>
        /// 表示文字列を変更する
        /// </summary>
        public void Localize()
        {
            // パスワード変更
            this.Text = ResourceService.GetString("MainFormMenu_ChangePassword");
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
                // The current state is applied at once because the event reports only later
                // changes; value must not be null, since LoginState is read here.
                this.Enabled = value.LoginState;
                this.loginFunction.LoginStateChanged += new LoginStateChangedEventHandler(loginFunction_LoginStateChanged);
            }
        }

        /// <summary>
        /// [Eventhandler]ログイン状態が変わった時にパスワード変更メニューを有効/無効にする
        /// </summary>
        /// <param name="sender">イベントの送信元</param>
        /// <param name="e">引数</param>
        private void loginFunction_LoginStateChanged(object sender, LoginStateChangedEventArgs e)
        {
            // パスワード変更メニューのEnabledプロパティをログイン状態に設定する
            this.Enabled = e.LoginState;
        }
    }
}
