namespace BranoZa.EndUser.WelsalioID
{
    using System.Windows.Forms;
    using BranoZa.Components.Core;

    public class ChangePasswordMenuItem : ToolStripMenuItem, ILocalizable
    {
        /// <summary>
        ///言語リソースに応じて、テキストを再設定します。
        /// </summary>
        public void Localize()
        {
            // The constructor sets no text, so the item is blank until this is called.
            this.Text = ResourceService.GetString("MainFormMenu_ChangePassword");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePasswordMenuItem"/> class.
        /// </summary>
        public ChangePasswordMenuItem()
        {
        }
    }
}
