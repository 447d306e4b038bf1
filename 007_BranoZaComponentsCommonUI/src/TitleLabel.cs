/*
 * A label that paints itself: when Line is true, a 5 by 17 dark bar at the left edge, then Image
 * at its own size, then Text on one vertically centred line, each placed 3 pixels after the item
 * before it. OnPaint never calls base.OnPaint, so the inherited Label drawing is skipped. Handlers
 * attached through the Paint event that this class declares are raised after its drawing, with the
 * same arguments.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    public class TitleLabel : System.Windows.Forms.Label
    {
        /// <summary>
        /// Paint 이벤트이다
        /// </summary>
        public new event PaintEventHandler Paint;
        /// <summary>
        /// Fixed size from the top-left corner, independent of the control's height.
        /// </summary>
        private static readonly Rectangle lineBounds
            = new Rectangle(0, 0, 5, 17);
        private static readonly Brush backBrush
            = new SolidBrush(Color.FromArgb(102, 102, 102));
        private bool line = true;
        public TitleLabel()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // offset is the x where the next item starts. With Line on and a 16-pixel-wide Image,
            // the bar ends at 5 so offset is 4; the image is drawn at x 7 and offset becomes 23;
            // the text starts at x 26 with Width - 26 pixels of room.
            int offset = 0;
            int width = this.Size.Width;
            //Line을 그릴 필요가 있는 경우
            if (line)
            {
                DrawLine(e.Graphics, lineBounds);
                offset = lineBounds.Right - 1;
            }

            //Image 를 Control에 표시해야 하는 경우
            if (this.Image != null)
            {
                Rectangle imageRegion = new Rectangle(new Point(offset + 3, 0),
                                                        Image.Size);
                DrawImage(e.Graphics, this.Image, imageRegion);
                offset = imageRegion.Right;
            }
            // The room left for the text; when none remains, the text is not drawn.
            width -= offset + 3;

            //Text 를 컨트롤에 표시해야 하는 경우
            if (width > 0 && (!string.IsNullOrEmpty(Text)))
            {
                Rectangle textRegion = new Rectangle(new Point(offset + 3, 0),
                                        new Size(width, this.Height + 1));
                DrawString(e.Graphics, Text, textRegion);
            }
            // Raised after all drawing, so handlers paint on top of the title.
            if (Paint != null)
                Paint(this, e);
        }

        private void DrawLine(Graphics g, Rectangle r)
        {
            g.FillRectangle(backBrush, r);
        }
        private void DrawImage(Graphics g, Image image,
                                     Rectangle r)
        {
            g.DrawImageUnscaled(image, r.Location);
        }
        private void DrawString(Graphics g, String text, Rectangle r)
        {
            using (StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Near;
                format.LineAlignment = StringAlignment.Center;
                // NoWrap keeps the text on one line, and NoClip lets it draw past the rectangle
                // instead of being cut off.
                format.FormatFlags = StringFormatFlags.NoWrap
                                     | StringFormatFlags.NoClip;
                g.DrawString(this.Text,
                    this.Font,
                    SystemBrushes.ControlText, r, format);
            }

        }

        /// <summary>
        /// Border 여부
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DefaultValue(true)]
        public bool Line
        {
            get
            {
                return line;
            }
            // The setter does not invalidate, so a change shows at the next repaint.
            set
            {
                line = value;
            }
        }

    }
}
