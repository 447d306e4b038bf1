/*
 * Adds an extension settings entry to the Tools menu and shows the settings dialog modally when
 * the entry is clicked. Each ShowDialog builds and localizes a new ExtensionSettingForm. The
 * Dialog property exposes the most recently created form, so it is null until the dialog has been
 * shown once.
 */
using System;
using System.Windows.Forms;
using BranoZa.Components.Core;

namespace BranoZa.EndUser
{
    /// <summary>
    /// 拡張機能の設定画面用コンポーネント
    /// </summary>
    [CreateInstance(CreateInstanceType.Singleton)]
    public class ExtensionSettingComponent : DialogComponent
    {
        #region メニュー項目クラス

        /// <summary>拡張機能の設定メニュー</summary>
        public class Menu : ToolStripMenuItem, ILocalizable
        {
            public void Localize()
            {
                // Sets a fixed caption in which the & makes E the menu access key.
                Text = "拡張機能の設定(&E)";
            }
        };

        #endregion

        #region 非公開プロパティ

        /// <summary>拡張機能の設定画面</summary>
        private ExtensionSettingForm form;

        /// <summary>拡張機能の設定メニュー</summary>
        private Menu menuitem = new Menu();

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ExtensionSettingComponent()
        {
            this.order = 2030;

            // メニューを開くイベントハンドラを登録
            menuitem.Click += new EventHandler((sender, e) => { ShowDialog(); });
        }

        #endregion

        #region 具象メソッドのオーバーライド

        /// <summary>
        /// 初期化メソッド
        /// </summary>
        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);
        }

        /// <summary>終了メソッド</summary>
        public override void Terminate()
        {
            base.Terminate();
        }

        /// <summary>コンポーネント固有のダイアログを表示</summary>
        public override DialogResult ShowDialog()
        {
            // The previous form is replaced, not reused; form is only ever reassigned here.
            form = new ExtensionSettingForm();
            form.Localize();
            return form.ShowDialog();
        }

        #endregion

        #region プロパティのオーバーライド

        public override Components.Core.Dialog Dialog
        {
            get { return form; }
        }

        /// <summary>
        /// ヘルプなどの下部に追加する固有メニュー項目
        /// </summary>
        public override MenuCategory MenuCategory
        {
            get { return MenuCategory.Tools; }
        }

        /// <summary>
        /// メニュー項目を返す
        /// </summary>
        public override ToolStripItem[] MenuItems
        {
            // Builds a new array on each call, but it always holds the same menu item instance.
            get { return new ToolStripItem[] { menuitem }; }
        }

        #endregion
    }
}
