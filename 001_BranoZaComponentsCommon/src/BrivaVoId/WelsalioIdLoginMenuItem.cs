/*
 * Shows a menu item whose text switches between Login and Logout to follow a LoginFunction's
 * state. It updates whenever the function raises LoginStateChanged and whenever Localize runs.
 */
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.Components.Common.BrivaVoId
{
    public class WelsalioIdLoginMenuItem : ToolStripMenuItem, ILocalizable
    {
        public void Localize()
        {
            this.SetMenuText();
        }

        private Components.Core.LoginFunction loginFunction;
        public Components.Core.LoginFunction LoginFunction
        {
            get
            {
                return loginFunction;
            }
            set
            {
                this.loginFunction = value;
                loginFunction.LoginStateChanged += new LoginStateChangedEventHandler(loginFunction_LoginStateChanged);
            }
        }
        private void loginFunction_LoginStateChanged(object sender, LoginStateChangedEventArgs e)
        {
            SetMenuText();
        }

        private void SetMenuText()
        {
            // With no login function or a logged-out one, the flag is true and the Login text
            // shows. Otherwise the Logout text shows.
            bool isLoggedIn = true;
            if (this.loginFunction != null)
            {
                isLoggedIn = !this.loginFunction.LoginState;
            }

            if (isLoggedIn)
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
