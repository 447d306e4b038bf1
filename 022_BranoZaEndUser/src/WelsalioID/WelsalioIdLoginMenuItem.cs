/*
 * A menu item whose text follows the login state of the LoginFunction assigned to it: Login while
 * logged out or while no function is set, and Logout while logged in.
 */
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.WelsalioID
{
    public class WelsalioIdLoginMenuItem : ToolStripMenuItem, ILocalizable
    {
        private LoginFunction loginFunction;

        #region ILocalizable メンバ

        /// <summary>
        /// アプリケーションのリソースを使用して、この ILocalizable オブジェクトをローカライズします。
        /// </summary>
        public void Localize()
        {
            this.SetMenuText();
        }
        #endregion

        /// <summary>
        /// ログイン状態の参照先となる機能を取得または設定します。
        /// </summary>
        public LoginFunction LoginFunction
        {
            get { return this.loginFunction; }
            set
            {
                // Assigning subscribes to LoginStateChanged so the text is reset on every state
                // change. The value must not be null, since it is dereferenced at once.
                this.loginFunction = value;
                this.loginFunction.LoginStateChanged += new LoginStateChangedEventHandler(loginFunction_LoginStateChanged);
            }
        }

        private void loginFunction_LoginStateChanged(object sender, LoginStateChangedEventArgs e)
        {
            this.SetMenuText();
        }

        /// <summary>
        /// ログイン状態に応じてメニューの表示文字列を切り替えます。
        /// </summary>
        private void SetMenuText()
        {
            // Defaults to the Login text, so the item reads correctly if Localize runs before a
            // LoginFunction is assigned.
            bool showLogin = true;
            if (this.loginFunction != null)
            {
                showLogin = !this.loginFunction.LoginState;
            }

            if (showLogin)
            {
                this.Text = ResourceService.GetString("MainFormMenu_Login");
            }
            else
            {
                this.Text = ResourceService.GetString("MainFormMenu_Logout");
            }
        }
    }
}
