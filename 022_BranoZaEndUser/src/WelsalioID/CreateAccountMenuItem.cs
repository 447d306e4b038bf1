/*
 * A menu item with no behavior of its own: Localize sets its text from the
 * MainFormMenu_CreateWelsalioAccount resource, and whoever subscribes handles the click.
 */
using System.Text;
using System.Windows.Forms;
using BranoZa.Components.Core;
using BranoZa.Components.CommonUI;

namespace BranoZa.EndUser.WelsalioID
{
    public class CreateAccountMenuItem : ToolStripMenuItem, ILocalizable
    {
        #region ILocalizable メンバ

        /// <summary>
        /// アプリケーションのリソースを使用して、この ILocalizable オブジェクトをローカライズします。
        /// </summary>
        public void Localize()
        {
            this.Text = ResourceService.GetString("MainFormMenu_CreateWelsalioAccount");
        }
        #endregion
    }
}
