/*
 * File-menu item for fetching latest information; its text is loaded from the MainFormMenu_Update
 * resource whenever Localize runs.
 */
using System.Windows.Forms;

namespace BranoZa.Components.Core {
    /// <summary>メインメニューの「ファイル」カテゴリの最新情報取得メニュー項目</summary>
	public class UpdateLatestInfoMenu : ToolStripMenuItem, ILocalizable {
        /// <summary>ローカライズを行う。</summary>
		public void Localize() {
            this.Text = ResourceService.GetString("MainFormMenu_Update");
		}
	}
}
