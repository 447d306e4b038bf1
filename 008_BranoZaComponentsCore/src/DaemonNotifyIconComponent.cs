/*
 * Keeps the application running in the notification area: closing or minimizing the main form
 * hides it instead of exiting. The tray icon, its Open and Exit menu items, and requests from
 * another process bring the form back. The constructor builds the icon menu and the request
 * listener. Initialize attaches handlers to the owner's main form and starts listening under the
 * product name, and Terminate stops listening. previousWindowState is updated on every size change
 * and decides which window state the form gets when it is shown again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public abstract class DaemonNotifyIconComponent : NotifyIconComponent
    {
        #region フィールド定義

        protected ToolStripMenuItem openToolStripMenuItem;
        protected ToolStripSeparator toolStripSeparator;
        protected ToolStripMenuItem exitToolStripMenuItem;
        protected ApplicationForm mainForm;
        /// <summary>
        /// Last window state seen in SizeChanged. ShowMainForm restores it unless it was Minimized,
        /// in which case Normal is used.
        /// </summary>
        protected FormWindowState previousWindowState = FormWindowState.Normal;

        /// <summary> 他ウィンドウから自ウィンドウ表示要求を監視するためのフィールド </summary>
        private ShowWindowRequest _showWindowRequest = null;

        #endregion フィールド定義

        #region プロパティ定義

        /// <summary>
        /// Set to true by the constructor. When false, closing the main form is not intercepted.
        /// </summary>
        public bool DaemonEnable { get; set; }

        #endregion プロパティ定義

        #region 各種メソッドオーバーライド

        public DaemonNotifyIconComponent()
        {
            DaemonEnable = true;
            NotifyIcon.Visible = true;
            NotifyIcon.MouseClick += new MouseEventHandler(NotifyIcon_MouseClick);

            var contextMenuStrip = new ContextMenuStrip();
            NotifyIcon.ContextMenuStrip = contextMenuStrip;

            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripSeparator = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            contextMenuStrip.Items.AddRange(new ToolStripItem[] {
                this.openToolStripMenuItem,
                this.toolStripSeparator,
                this.exitToolStripMenuItem});
            contextMenuStrip.Name = "contextMenuStrip";
            // Layout values for the menu; the separator gets no settings of its own.
            contextMenuStrip.Size = new System.Drawing.Size(128, 76);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            // Initial text only: Localize replaces the text of both items with resource strings.
            this.openToolStripMenuItem.Text = "Open(&O)";
            this.openToolStripMenuItem.Click += new EventHandler(openToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.exitToolStripMenuItem.Text = "Exit(&X)";
            this.exitToolStripMenuItem.Click += new EventHandler(exitToolStripMenuItem_Click);

            // 他プロセスからの自プロセス表示要求時に対応する
            _showWindowRequest = new ShowWindowRequest();
            _showWindowRequest.RequestReceived += (s, e) =>
                {
                    ShowMainForm();
                };

        }

        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);
            // Requires owner.MainForm to be an ApplicationForm; the cast throws otherwise.
            ApplyNotifyIcon((ApplicationForm)owner.MainForm);
            // 他プロセスからの自プロセス表示要求を監視し、要求を受けたら
            // 自プロセスを表示する
            _showWindowRequest.StartObserve(Application.ProductName);
        }

        public override void Terminate()
        {
            base.Terminate();
            // 離席してもデーモン化機能でアプリケーションが終了させないため
            // remotingをcloseする必要がある
            _showWindowRequest.StopObserve();
        }

        public override void Localize()
        {
            base.Localize();

            this.openToolStripMenuItem.Text = ResourceService.GetString("MainFormMenu_Open");
            this.exitToolStripMenuItem.Text = ResourceService.GetString("MainFormMenu_Exit");
        }

        #endregion // 各種メソッドオーバーライド

        #region 各種メソッド定義

        public virtual void ApplyNotifyIcon(ApplicationForm mainForm)
        {
            this.mainForm = mainForm;
            mainForm.NotifyIcon = NotifyIcon;
            // The form's own events drive the tray behaviour, and each call to this method adds
            // another set of these handlers.
            mainForm.FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            mainForm.SizeChanged += new EventHandler(MainForm_SizeChanged);
            mainForm.VisibleChanged += new EventHandler(MainForm_VisibleChanged);
        }

        #endregion // 各種メソッド定義


        #region ステータス表示に関する内部実装

        protected virtual void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only ordinary closes are turned into a hide. Windows shutdown, Task Manager and
            // Application.Exit still close the form, and so does any close while the icon is
            // hidden, which is how the Exit menu item gets through.
            if (DaemonEnable
                && e.CloseReason != CloseReason.WindowsShutDown
                && e.CloseReason != CloseReason.TaskManagerClosing
                && e.CloseReason != CloseReason.ApplicationExitCall
                && NotifyIcon.Visible)
            {
                e.Cancel = true;
                mainForm.Visible = false;
            }
        }

        protected virtual void MainForm_VisibleChanged(object sender, EventArgs e)
        {
            // Open is offered only while the form is hidden.
            openToolStripMenuItem.Enabled = !mainForm.Visible;
        }

        protected virtual void MainForm_SizeChanged(object sender, EventArgs e)
        {
            if (mainForm == null)
            {
                return;
            }

            // Recorded before the minimize check, so after a minimize the stored state is
            // Minimized and the next show falls back to Normal.
            previousWindowState = mainForm.WindowState;
            if (mainForm.WindowState == FormWindowState.Minimized)
            {
                openToolStripMenuItem.Enabled = true;
                // Minimizing hides the form, leaving only the tray icon to bring it back.
                mainForm.Visible = false;
            }
            else
            {
                openToolStripMenuItem.Enabled = false;
            }
        }

        private void NotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if ((e.Clicks == 0) && (e.Button == MouseButtons.Left))
            {
                this.ShowMainForm();
            }
        }

        protected virtual void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowMainForm();
        }

        protected virtual void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Hiding the icon first makes MainForm_FormClosing let the following Close through
            // instead of cancelling it.
            this.NotifyIcon.Visible = false;
            mainForm.OnApplicationFormClosing();
            mainForm.Close();
        }

        private void ShowMainForm()
        {
            mainForm.Visible = true;
            // Example: a maximized form closed by the user is hidden with previousWindowState
            // Maximized, so it reopens maximized; a minimized form reopens as Normal.
            if (previousWindowState != FormWindowState.Minimized)
            {
                mainForm.WindowState = previousWindowState;
            }
            else
            {
                mainForm.WindowState = FormWindowState.Normal;
            }
            // Bringing the form forward and activating it after it becomes visible puts it in
            // front, whether it was shown from the tray or at another process's request.
            mainForm.BringToFront();
            mainForm.Activate();
        }

        #endregion // ステータス表示に関する内部実装
    }
}
