/*
 * Menu entry whose Localize sets its text from the MainFormMenu_Preference resource string;
 * PreferenceComponent wires its click to the dialog.
 */
#region Using Directives
using System.Windows.Forms;
#endregion

namespace BranoZa.Components.Core
{
    public class PreferenceMenuItem : ToolStripMenuItem, ILocalizable
    {
        #region ILocalizable メンバー
        /// <summary>
        /// 設定されたリソースからオブジェクトのローカライズに使用するテキストを取得し、初期化処理を行います。
        /// </summary>
        public void Localize()
        {
            this.Text = ResourceService.GetString("MainFormMenu_Preference");
        }

        #endregion
    }
}
