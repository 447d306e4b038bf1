/*
 * Base for components that show a tray icon. The icon is created visible with the application's
 * product name as its text, and Terminate hides it after the base shutdown runs. Icon and
 * ContextMenuStrip read and write straight through to that NotifyIcon.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// タスクトレイに通知アイコンを表示するコンポーネント
    /// </summary>
    public abstract class NotifyIconComponent : Component
    {
        /// <summary>
        /// 通知用タスクトレイアイコン
        /// </summary>
        public NotifyIcon NotifyIcon { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public NotifyIconComponent()
        {
            NotifyIcon = new NotifyIcon();
            NotifyIcon.Visible = true;
            NotifyIcon.Text = Application.ProductName;
        }

        /// <summary>
        /// 終了処理を行う
        /// </summary>
        public override void Terminate()
        {
            base.Terminate();

            // Guarded because derived classes can replace NotifyIcon through its protected setter,
            // possibly with null.
            if (NotifyIcon != null)
            {
                NotifyIcon.Visible = false;
            }
        }

        /// <summary>
        /// アイコンメニューを表示するタスクトレイアイコン
        /// </summary>
        public virtual Icon Icon
        {
            get
            {
                // Icon and ContextMenuStrip have no such check and throw if NotifyIcon is null.
                return NotifyIcon.Icon;
            }

            set
            {
                NotifyIcon.Icon = value;
            }
        }

        /// <summary>
        /// アイコンメニューを取得する
        /// </summary>
        public virtual ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return NotifyIcon.ContextMenuStrip;
            }

            protected set
            {
                NotifyIcon.ContextMenuStrip = value;
            }
        }
    }
}
