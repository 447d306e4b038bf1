/*
 * Runs a delegate on a worker thread while a borderless dialog, run by its own message loop on a
 * second thread, shows a message and a cancel button. DoWork calls Start, which launches the
 * worker and the form-owner thread. The caller then blocks in Wait until the worker ends, and
 * Close shuts the dialog via Invoke, aborts the owner thread and reactivates the parent. The close
 * button calls Cancel, which aborts the worker. Both threads live in fields, and formOwnerThread
 * is created once in the constructor, so Start can run only once per instance.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// 処理待ちメッセージを表示するダイアログです。
    /// </summary>
    public class WaitingMessageBox : Form
    {
        /// <summary>
        /// OnPaint splits this on "\r\n" to choose a layout.
        /// </summary>
        private string message = "";
        /// <summary>
        /// Milliseconds the owner thread sleeps before Application.Run.
        /// </summary>
        private int _showTimeout = 500;
        /// <summary>
        /// Milliseconds closeButton_Click allows the worker to finish after aborting it.
        /// </summary>
        private int _cancelTimeout = 10000;

        /// <summary>
        /// Set only by Create(Form); used for centering and for reactivation in Close.
        /// </summary>
        private Form parentForm;
        /// <summary>
        /// Worker running the delegate; null until Start, in which case Wait returns true at once.
        /// </summary>
        private Thread thread;
        /// <summary>
        /// Runs Application.Run(this), so the form's handle belongs to this thread; the setters and
        /// Close therefore marshal through Invoke.
        /// </summary>
        private Thread formOwnerThread;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button closeButton;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public WaitingMessageBox()
        {
            this.InitializeComponent();
            this.InitializeObjects();
        }

        /// <summary>
        /// 待ち時間中に繰り返し表示するメッセージ
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Message
        {
            get
            {
                return this.message;
            }

            set
            {
                this.message = value;
                // Before the handle exists there is nothing to repaint; the first paint reads the
                // new value.
                if (this.Created)
                {
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 表示するボタンのテキストを取得、または設定します。
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string ButtonText
        {
            get => this.closeButton.Text;
            set
            {
                // Calls from a thread other than the owner thread are marshalled; before the
                // handle exists InvokeRequired is false and the text is set directly. Setting it
                // after the form is disposed is ignored.
                try
                {
                    if (this.InvokeRequired)
                    {
                        Action ac = () =>
                        {
                            this.closeButton.Text = value;
                        };
                        this.Invoke(ac);
                    }
                    else
                    {
                        this.closeButton.Text = value;
                    }
                }
                catch (ObjectDisposedException) { /* 何もしない */ }
            }
        }

        /// <summary>
        /// ボタンを表示するかどうかを取得、または設定します。
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ButtonVisible
        {
            get
            {
                return this.closeButton.Visible;
            }
            set
            {
                // Same marshalling as ButtonText, but without the disposed-form catch.
                if (this.InvokeRequired)
                {
                    Action ac = () =>
                    {
                        this.closeButton.Visible = value;
                    };
                    this.Invoke(ac);
                }
                else
                {
                    this.closeButton.Visible = value;
                }
            }
        }

        /// <summary>
        /// ダイアログの表示までの待機時間(ms)
        /// </summary>
        public int ShowTimeout
        {
            get
            {
                return this._showTimeout;
            }

            set
            {
                if (this._showTimeout < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                this._showTimeout = value;
            }
        }

        /// <summary>
        /// 要求の中断までの待機時間(ms)
        /// </summary>
        public int CancelTimeout
        {
            get
            {
                return this._cancelTimeout;
            }

            set
            {
                if (this._cancelTimeout < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                this._cancelTimeout = value;
            }
        }

        /// <summary>
        /// ダイアログの生成
        /// </summary>
        /// <returns>WaitingMessageBox</returns>
        public static WaitingMessageBox Create()
        {
            // Designer defaults apply, including TopMost true.
            WaitingMessageBox result = new WaitingMessageBox();

            return result;
        }

        /// <summary>
        /// ダイアログの生成
        /// </summary>
        /// <param name="parentForm">親フォーム</param>
        /// <returns>WaitingMessageBox</returns>
        public static WaitingMessageBox Create(Form parentForm)
        {
            var result = Create();

            result.parentForm = parentForm;
            // メインフォームに最前面を奪われなくする
            result.TopMost = false;
            // Uses the current size; FormOwnerThreadEntry centers again just before showing.
            result.MoveToCenterParent();
            return result;
        }

        /// <summary>
        /// ダイアログの生成
        /// </summary>
        /// <param name="parentForm">親フォーム</param>
        /// <param name="message">メッセージ</param>
        /// <param name="buttonText">表示ボタン名</param>
        /// <returns>WaitingMessageBox</returns>
        public static WaitingMessageBox Create(Form parentForm,
                                               string message,
                                               string buttonText)
        {
            var result = WaitingMessageBox.Create(parentForm);
            result.Message = message;
            // Runs before the handle exists, so it takes the direct branch.
            result.ButtonText = buttonText;

            return result;
        }

        /// <summary>
        /// ロード時に背景色を透過色とし、ボタンを中央に配置します。
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnLoad(EventArgs e)
        {
            Thread.Sleep(0);
            // Pixels in the form's back color become transparent, leaving the background image,
            // the text and the button visible.
            this.TransparencyKey = this.BackColor;
            base.OnLoad(e);
            // Example: client width 340, button width 80 gives Left 130. AutoSize may widen the
            // button for longer text, and this recenters it.
            this.closeButton.Left = (this.Width - this.closeButton.Width) / 2;
        }

        /// <summary>
        /// メッセージを描画します。
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Empty entries are dropped, so "A\r\n\r\nB" yields two lines. A lone "\n" is not a
            // separator.
            string[] messages = this.Message.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Brush brush = new SolidBrush(Color.FromArgb(51, 51, 51));

            // Two lines are drawn at Y 20 and 42, three at 20, 35 and 50, each centered
            // horizontally by DrawStrings.
            if (messages.Length == 2)
            {
                this.DrawStrings(e.Graphics, messages, brush, new int[] { 20, 42 });
                return;
            }

            if (messages.Length == 3)
            {
                this.DrawStrings(e.Graphics, messages, brush, new int[] { 20, 35, 50 });
                return;
            }

            // 上記以外は領域の中央に描画
            Rectangle rect = this.ClientRectangle;
            // Any other count draws the raw Message centered in the band Y 20..88, which ends
            // where the button starts.
            rect.Y = 20;
            rect.Height = 68;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            e.Graphics.DrawString(this.Message, this.Font, brush, rect, format);
        }

        /// <summary>
        /// ボタン押下時に負荷がかかる処理を中断します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">引数</param>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Log("ProcessClose Start");
            // This handler runs on the owner thread. Disabling the button blocks repeat clicks,
            // and DoEvents repaints it before Cancel blocks this loop for up to CancelTimeout.
            this.closeButton.Enabled = false;
            Application.DoEvents();

            this.Log("ダイアログキャンセル実行(timeout={0}ms)", this.CancelTimeout);
            // The abort makes DoWork's delegate set ok to false; the caller's Wait then returns
            // and Close runs.
            this.Cancel(this.CancelTimeout);

            Thread.Sleep(0);
            this.Log("ProcessClose End");
        }

        /// <summary>
        /// 負荷がかかる処理の稼働(関数デリゲート)
        /// </summary>
        /// <param name="action">関数デリゲート</param>
        public void Start(Action action)
        {
            this.Log("Start");
            // The lambda ignores its argument; the thread is a foreground thread by default.
            this.thread = new Thread(obj => action());
            this.thread.Start();
            // The Thread object comes from the constructor, so a second Start on the same instance
            // throws ThreadStateException.
            this.formOwnerThread.Start();
        }

        /// <summary>
        /// 負荷がかかる処理の終了を待つ
        /// </summary>
        public void Wait()
        {
            // -1 is Timeout.Infinite for Join.
            this.Wait(-1);
        }

        /// <summary>
        /// 負荷がかかる処理の終了を待つ
        /// </summary>
        /// <param name="timeout">タイムアウト(ms)</param>
        public bool Wait(int timeout)
        {
            this.Log("Wait Start");
            if (this.thread == null)
            {
                return true;
            }

            Thread.Sleep(0);
            // Pumps the caller's pending messages once before Join blocks that thread.
            Application.DoEvents();

            // 処理スレッドの終了待ち
            bool ok;
            try
            {
                Thread.Sleep(0);
                // Returns false when the timeout elapses first; any exception from Join is also
                // reported as false.
                ok = this.thread.Join(timeout);
            }
            catch (Exception)
            {
                ok = false;
            }

            this.Log("Wait End");
            return ok;
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        public void Close()
        {
            try
            {
                // If the owner thread is still in its ShowTimeout sleep there is no handle, so
                // nothing is invoked and the abort below ends it before the dialog is shown.
                if (this.Created
                    && !this.Disposing
                    && !this.IsDisposed)
                {
                    // Binding base.Close selects Form.Close rather than this method, and Invoke
                    // runs it on the owner thread, which ends its Application.Run loop.
                    Action close = base.Close;
                    this.Invoke(close);
                }

                // 表示スレッドの強制終了
                try
                {
                    this.formOwnerThread.Abort();
                }
                catch (Exception ) { }

                if (this.parentForm != null)
                {
                    // Returns activation to the parent after the dialog that was running on
                    // another thread's loop.
                    this.parentForm.Activate();
                }
            }
            catch (Exception) { /* 何もしない */ }
        }

        /// <summary>
        /// 負荷がかかる処理を中断する
        /// </summary>
        public void Cancel()
        {
            this.Cancel(-1);
        }

        /// <summary>
        /// 負荷がかかる処理を中断する
        /// </summary>
        /// <param name="timeout">タイムアウト(ms)</param>
        public void Cancel(int timeout)
        {
            this.Log("Cancel Start");

            Thread.Sleep(0);

            // 強制終了
            try
            {
                // Raises ThreadAbortException in the worker. If Start was never called, the null
                // thread's exception is caught and logged.
                this.thread.Abort();
            }
            catch (Exception e)
            {
                this.Log("ダイアログ表示スレッド強制終了時に例外が発生しました。");
                this.Log(e.Message);
                /* 何もしない */
            }

            Thread.Sleep(100);

            try
            {
                // The result is ignored, so Cancel returns after the timeout even if the worker is
                // still running.
                this.thread.Join(timeout);
            }
            catch (Exception e)
            {
                this.Log(e.Message);
                /* 何もしない */
            }

            this.Log("Cancel End");
        }

        /// <summary>
        /// 負荷がかかる処理を実行し、終了を待つ
        /// </summary>
        /// <param name="action">関数デリゲート</param>
        /// <returns>成功時：true、中断時：false</returns>
        public bool DoWork(Action action)
        {
            this.Log("DoWork Start");

            // Both locals are captured by the lambda and written on the worker thread; the caller
            // reads them after the Join in Wait.
            Exception error = null;
            bool ok = true;

            this.Start(() =>
            {
                try
                {
                    action();
                }
                catch (ThreadAbortException)
                {
                    // Marks the run as cancelled; the abort still propagates to end the worker.
                    ok = false;
                    throw;
                }
                catch (Exception e)
                {
                    // Any other exception is stored and rethrown on the caller's thread after the
                    // dialog is closed.
                    error = e;
                }
            });

            this.Wait();
            this.Close();

            // On rethrow, "DoWork End" is not logged.
            if (error != null)
            {
                throw error;
            }
            this.Log("DoWork End");
            // True unless the worker was aborted, for example by Cancel.
            return ok;
        }

        /// <summary>
        /// 親フォームの中央に移動
        /// </summary>
        public void MoveToCenterParent()
        {
            if (this.parentForm != null)
            {
                this.StartPosition = FormStartPosition.Manual;
                var pb = this.parentForm.Bounds;
                Point loc = new Point();
                // Example: parent bounds (100, 100, 800, 600) and a 340x128 dialog give X
                // 100+(800-340)/2 = 330 and Y 100+(600-128)/2 = 336. Manual start position makes
                // the form use this Location.
                loc.X = pb.Left + (pb.Width - this.Width) / 2;
                loc.Y = pb.Top + (pb.Height - this.Height) / 2;
                this.Location = loc;
            }
        }

        /// <summary>
        /// オブジェクトの初期化
        /// </summary>
        private void InitializeObjects()
        {
            this.formOwnerThread = new Thread(this.FormOwnerThreadEntry);
        }

        /// <summary>
        /// ダイアログ表示スレッドのエントリ
        /// </summary>
        private void FormOwnerThreadEntry()
        {
            // Recenters in case the parent moved between Create and Start.
            this.MoveToCenterParent();
            Thread.Sleep(this.ShowTimeout);
            // Shows the form and pumps its messages on this thread until it closes.
            Application.Run(this);
        }

        /// <summary>
        /// メッセージボックスの描画
        /// </summary>
        /// <param name="g">グラフィックオブジェクト</param>
        /// <param name="messages">メッセージ</param>
        /// <param name="b">ブラシ</param>
        /// <param name="yPosList">縦方向の座標リスト(※index:0から順に各行)</param>
        private void DrawStrings(Graphics g, string[] messages,
                                 Brush b, int[] yPosList)
        {
            Point point = new Point();
            // 中央の文字列
            for (int i = 0; i < messages.Length; i++)
            {
                // Example: width 340 and a measured text width of 120.4 (truncated to 120) give X
                // (340-120)/2 = 110. yPosList needs at least as many entries as messages.
                point.X = (this.Width - (int)g.MeasureString(messages[i], this.Font).Width) / 2;
                point.Y = yPosList[i];
                g.DrawString(messages[i], this.Font, b, point);
            }
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="message">ログ出力するメッセージ</param>
        protected void Log(string message)
        {
        }

        /// <summary>
        /// ログ出力
        /// </summary>
        /// <param name="format">ログ出力フォーマット</param>
        /// <param name="args">引数(params)</param>
        protected void Log(string format, params object[] args)
        {
            // args must match the placeholders in format, or string.Format throws FormatException.
            string message = string.Format(format, args);

            this.Log(message);
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();

            // closeButton
            this.closeButton.AutoSize = true;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(130, 88);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(80, 24);
            this.closeButton.TabIndex = 0;
            this.closeButton.Text = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);

            // WaitingMessageBox
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::BranoZa.Components.CommonUI.Properties.Resources.WaitingMessageBox_Background;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(340, 128);
            this.ControlBox = false;
            this.Controls.Add(this.closeButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitingMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
