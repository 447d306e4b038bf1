/*
 * A WinForms control that paints the state of an assigned OperationStatusManager over fixed
 * background images. When the manager is idle it draws a logo and hides the progress bar and stop
 * button. When busy it draws the progress message, a progress bar filled to the manager's
 * percentage and a visible stop button. A stop-button click is passed on as StopClick.
 * OperationStatusManager must be assigned before the first paint, because OnPaint reads it
 * directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.OperationStatus
{
    /// <summary>
    /// Represents a progress panel provide total progress of operation status.
    /// </summary>
    public class ProgressPanel : UserControl
    {
        // Width of progress bar. 
        private const int progressBarWidth = 308;

        #region field
        /// <summary>
        /// The left and right edge images are drawn unscaled in OnPaintBackground, on top of the
        /// designer's BackgroundImage.
        /// </summary>
        private Image backgournd_Left = Properties.Resources.ProgressPanel_Background_Left;
        private Image backgournd_Right = Properties.Resources.ProgressPanel_Background_Right;
        private Image logoImage = Properties.Resources.StatusPanel_Logo;
        #endregion

        #region property
        /// <summary>
        /// Gets or sets OperationStatusManager to show OperationStatus.
        /// </summary>
        public OperationStatusManager OperationStatusManager { get; set; }
        #endregion

        #region event
        /// <summary>
        /// Occurs when stop button was clicked.
        /// </summary>
        public event EventHandler StopClick;
        #endregion

        #region private
        private TextItem progressMessageItem;
        /// <summary>
        /// A ProgressLine is not added to Controls; the panel draws it onto its own Graphics in
        /// DrawProgressBar.
        /// </summary>
        private ProgressLine progressLine;
        private Core.Status.OperationStatus defaultPanelStatus;
        private System.ComponentModel.IContainer components;
        private BranoZa.Components.CommonUI.FourStateButton stopButton;
        #endregion

        /// <summary>
        /// Represents a constructor of ProgressPanel.
        /// </summary>
        public ProgressPanel()
        {
            // The designer code runs first so the control already has its 340x58 size when the
            // message text is centred vertically.
            this.InitializeComponent();
            this.InitializeUserComponent();
        }

        /// <summary>
        /// OnPaintBackground Evnet.
        /// <param name="e">PaintEventArgs</param>
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            e.Graphics.DrawImageUnscaled(backgournd_Left, 0, 0);
            // The right image is pinned to the right edge: with Width 340 and an image 20 wide it
            // is drawn at x = 320.
            e.Graphics.DrawImageUnscaled(backgournd_Right, this.Width - backgournd_Right.Width, 0);
        }

        /// <summary>
        /// OnPaint Event.
        /// <param name="e">PaintEventArgs</param>
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // In the idle branch the method returns before any text or bar is drawn, so only the
            // logo appears.
            if (!this.OperationStatusManager.IsBusy)
            {
                e.Graphics.DrawImageUnscaled(logoImage, 116, 0, logoImage.Width, logoImage.Height);
                progressLine.Hide();
                this.stopButton.Hide();
                return;
            }

            // Text
            progressMessageItem.Text = this.OperationStatusManager.ProgressMessage;
            progressMessageItem.Draw(e.Graphics);
            
            // Progress bar
            this.DrawProgressBar(e);

            // The button's visibility only changes when the panel repaints, so a change in IsBusy
            // shows up after the next invalidation.
            this.stopButton.Show();
        }

        /// <summary>
        /// Draw progressBar.
        /// <param name="e">PaintEventArgs</param>
        /// </summary>
        private void DrawProgressBar(PaintEventArgs e)
        {
            if (this.OperationStatusManager.IsBusy)
            {
                this.progressLine.Visible = true;
                // The percentage is copied into the line on every paint, so the bar reflects the
                // manager's value at paint time.
                this.progressLine.Progress = this.OperationStatusManager.ProgressPercentage;
                this.progressLine.Draw(e.Graphics);
            }
            else
            {
                this.progressLine.Visible = false;
            }
        }

        private void stopButton_Click(object sender, EventArgs e)
        {
            if (this.StopClick != null)
            {
                // The sender passed on is the stop button, not the panel.
                this.StopClick(sender, e);
            }
        }

        /// <summary>
        /// InitializeUserComponent.
        /// </summary>
        private void InitializeUserComponent()
        {
            this.defaultPanelStatus = Core.Status.OperationStatus.Idle;

            // Text
            this.progressMessageItem = new TextItem("進捗メッセージ");

            // Text position
            this.progressMessageItem.X = 16;
            // This centres the text vertically in the panel's height: for a 58-pixel panel and a
            // 12-pixel font, Y = (58 - 12) / 2 = 23.
            this.progressMessageItem.Y = (this.Height - this.progressMessageItem.Font.Height) / 2;

            // ProgressBar position
            this.progressLine = new ProgressLine(16, 38, progressBarWidth, 4);
        }

        /// <summary>
        /// Releases the resources used by this control.
        /// </summary>
        /// <param name="disposing">true to release managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.stopButton = new BranoZa.Components.CommonUI.FourStateButton();
            ((System.ComponentModel.ISupportInitialize)(this.stopButton)).BeginInit();
            this.SuspendLayout();
            // 
            // stopButton
            // 
            this.stopButton.DisabledImage = Properties.Resources.StatusPanel_Stop_Disable;
            this.stopButton.EnabledImage = Properties.Resources.StatusPanel_Stop_Rest;
            this.stopButton.HoveredImage = Properties.Resources.StatusPanel_Stop_Hover;
            this.stopButton.Image = Properties.Resources.StatusPanel_Stop_Rest;
            this.stopButton.Location = new System.Drawing.Point(progressBarWidth, 19);
            this.stopButton.Margin = new System.Windows.Forms.Padding(0);
            this.stopButton.Name = "stopButton";
            this.stopButton.PressedImage = Properties.Resources.StatusPanel_Stop_Press;
            this.stopButton.Size = new System.Drawing.Size(16, 16);
            this.stopButton.TabIndex = 1;
            this.stopButton.TabStop = false;
            this.stopButton.ToolTip = null;
            this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
            // 
            // ProgressPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = Properties.Resources.ProgressPanel_Background;
            this.Controls.Add(this.stopButton);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ProgressPanel";
            this.Size = new System.Drawing.Size(340, 58);
            ((System.ComponentModel.ISupportInitialize)(this.stopButton)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
