using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI {
    /// <summary>
    /// A small window that plays its frames in turn while Animate is set, and shows its stopped
    /// picture otherwise (the error picture when it has no stopped one).
    /// </summary>
    public class AnimatedMonitorWindow : Control {
        private readonly Image[] frames;
        private readonly Timer timer = new Timer();
        private int frame;

        public AnimatedMonitorWindow(Image[] frames) {
            this.frames = frames;
            this.Size = frames[0].Size;
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer, true);
            this.BackColor = Color.Transparent;
            this.timer.Tick += (s, e) => {
                this.frame = (this.frame + 1) % this.frames.Length;
                this.Invalidate();
            };
        }

        public Image StoppedImage { get; set; }

        public Image ErrorImage { get; set; }

        public int TimerInterval_ms {
            get { return this.timer.Interval; }
            set { this.timer.Interval = value; }
        }

        /// <summary>
        /// Starting plays from the first frame.
        /// </summary>
        public bool Animate {
            get { return this.timer.Enabled; }
            set {
                if (this.timer.Enabled == value) {
                    return;
                }
                this.frame = 0;
                this.timer.Enabled = value;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            Image image = this.Animate ? this.frames[this.frame] : (this.StoppedImage ?? this.ErrorImage);
            if (image != null) {
                e.Graphics.DrawImage(image, this.ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                this.timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
