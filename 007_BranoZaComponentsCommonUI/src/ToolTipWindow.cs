/*
 * A popup with a bold title and a caption on a pale yellow bordered panel: it shows itself while
 * the pointer moves over the inner part of an attached control, and hides two seconds after the
 * pointer leaves that area or the popup. The AttachedControl setter moves the MouseMove
 * subscription to the new control. control_MouseMove either brings the popup to the front or
 * starts hideTimer. OnMouseLeave starts the timer too, and its tick stops it and hides the popup.
 * Showing does not stop a timer that is already running, so a pending tick still hides the popup;
 * the next move inside shows it again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// ツールチップ
    /// </summary>
    public class ToolTipWindow : UserControl
    {
        /* メンバ変数 */
        private Control attachedControl;
        /// <summary>
        /// Windows Forms timer, so Tick runs on the UI thread and Hide needs no marshalling.
        /// </summary>
        private Timer hideTimer;
        private System.ComponentModel.IContainer components;

        protected internal System.Windows.Forms.Label captionLabel;
        protected internal System.Windows.Forms.Label titleLabel;

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ToolTipWindow() : base()
        {
            // Timerのインスタンス化
            this.hideTimer = new Timer();
            // Interval is in milliseconds.
            this.hideTimer.Interval = 2000; // 2秒後に隠す
            this.hideTimer.Tick += new EventHandler(this.hideTimer_Tick);

            // 自動生成コード
            InitializeComponent();

            // Stays hidden until the first MouseMove inside the attached control.
            this.Visible = false;
        }

        /// <summary>
        /// ポップアップの親となるコントロール
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public virtual Control AttachedControl
        {
            get
            {
                return this.attachedControl;
            }

            set
            {
                // Unsubscribes the previous control first, so only the current control drives the
                // popup; assigning null just detaches.
                if (this.attachedControl != null)
                {
                    this.attachedControl.MouseMove -= this.control_MouseMove;
                }

                this.attachedControl = value;
                if (value != null)
                {
                    value.MouseMove += this.control_MouseMove;
                }
            }
        }

        /// <summary>
        /// 太字で表示されるタイトル
        /// </summary>
        public virtual string Title
        {
            get
            {
                return this.titleLabel.Text;
            }

            set
            {
                this.titleLabel.Text = value;
            }
        }

        /// <summary>
        /// ツールチップテキスト
        /// </summary>
        public virtual string Caption
        {
            get
            {
                return this.captionLabel.Text;
            }

            set
            {
                this.captionLabel.Text = value;
            }
        }

        /// <summary>
        /// マウスがコントロール外に出たことを検知します。
        /// </summary>
        /// <param name="e">引数</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.StartHideTimer();
        }

        /* コントロールがマウスの移動を検出 */
        private void control_MouseMove(object sender, MouseEventArgs e)
        {
            // マウスがコントロール上にあるか判定
            // (境界線付近は除くため、2dot内側で判定)
            Rectangle control = ((Control)sender).ClientRectangle;
            // Shrinks the area by 2 pixels on each side: a 100x50 client area becomes X 2..98 and
            // Y 2..48, so moves on the border band count as outside.
            control.Inflate(-2, -2);

            // e.Location is in the sender's client coordinates, the same space as ClientRectangle,
            // and the bounds are inclusive.
            if ((control.Left <= e.Location.X) &&
                (e.Location.X <= control.Right) &&
                (control.Top <= e.Location.Y) &&
                (e.Location.Y <= control.Bottom))
            {
                /* UserControlを前面に */
                this.BringToFront();
                this.Show();
            }
            else
            {
                /* Hideタイマ起動 */
                this.StartHideTimer();
            }
        }

        /* Hideタイマを起動する */
        private void StartHideTimer()
        {
            // The guard stops later moves outside from calling Start again, so the countdown runs
            // from the first exit.
            if (!this.hideTimer.Enabled)
            {
                this.hideTimer.Start();
            }
        }

        /* 隠すタイマ発火 */
        private void hideTimer_Tick(object sender, EventArgs e)
        {
            // Stopping here makes each Start a single two-second shot.
            this.hideTimer.Stop();
            this.Hide();
        }

        /// <summary>
        /// このコンポーネントで使用しているリソースをすべてクリーンアップします。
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
            this.captionLabel = new System.Windows.Forms.Label();
            this.titleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // captionLabel
            this.captionLabel.AutoSize = true;
            this.captionLabel.Location = new System.Drawing.Point(4, 19);
            this.captionLabel.Margin = new System.Windows.Forms.Padding(3);
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Size = new System.Drawing.Size(70, 36);
            this.captionLabel.TabIndex = 0;
            this.captionLabel.Text = "caption label\r\n2\r\n3";

            // titleLabel
            this.titleLabel.AutoSize = true;
            this.titleLabel.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.titleLabel.Location = new System.Drawing.Point(4, 4);
            this.titleLabel.Name = "titleLabel";
            this.titleLabel.Size = new System.Drawing.Size(64, 12);
            this.titleLabel.TabIndex = 1;
            this.titleLabel.Text = "title label";

            // TooltipWindow
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.FromArgb(255, 255, 225);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.captionLabel);
            this.Name = "ToolTipWindow";
            this.Padding = new System.Windows.Forms.Padding(4);
            this.Size = new System.Drawing.Size(81, 62);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
