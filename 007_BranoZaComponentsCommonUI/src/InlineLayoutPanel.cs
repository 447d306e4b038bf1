/*
 * Lays child controls out in rows from left to right, wrapping when the next control would cross
 * the panel's right edge, and sets the panel's Height to fit all rows. Relayout runs on each
 * layout pass and whenever a child is added or removed. An added ImageLabel is resized first, so
 * its final width is the one placed.
 */
using System;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
    /// <summary>
    /// InlineLayoutPanel
    /// A panel wrapping flow layout
    /// </summary>
    public class InlineLayoutPanel : Panel
    {
        private const int marginTop = 3;
        private const int marginLeft = 15;
        /// <summary>
        /// Added to the computed row height to give the panel's final Height; it can only be
        /// written.
        /// </summary>
        private int heightAdjuster = 0;

        public int HeightAdjuster
        {
            set { this.heightAdjuster = value; }
        }

        public int MarginLeft
        {
            get;
            set;
        }

        public InlineLayoutPanel()
        {
            this.MarginLeft = InlineLayoutPanel.marginLeft;
            ControlAdded += new ControlEventHandler(InlineLayoutPanel_ControlAdded);
            ControlRemoved += new ControlEventHandler(InlineLayoutPanel_ControlRemoved);
        }

        void InlineLayoutPanel_ControlRemoved(object sender, ControlEventArgs e)
        {
            Relayout();
        }

        void InlineLayoutPanel_ControlAdded(object sender, ControlEventArgs e)
        {
            if (e.Control is ImageLabel) ((ImageLabel)e.Control).Relayout();
            Relayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            Relayout();
        }

        public void Relayout()
        {
            // Skipped with no children or zero width, where every control would land on its own
            // row.
            if (Controls.Count == 0 || this.Width == 0)
            {
                return;
            }
            this.SuspendLayout();
            int i = 0;
            int currentTop = 0;
            int width;
            int prevHeight;

            // For each line
            while (i < this.Controls.Count)
            {
                width = 0;
                prevHeight = 0;

                // For each panel in line
                while (i < this.Controls.Count)
                {
                    Control c = this.Controls[i];
                    c.SuspendLayout();
                    // A control wider than the panel still goes first on an empty row, since width
                    // is then 0. With Width 200, MarginLeft 15 and controls 80 wide, the Lefts are
                    // 0 and 95, and the third control wraps because 190 + 80 > 200.
                    if (width + c.Width > this.Width && width != 0)
                    {
                        c.ResumeLayout();
                        break;
                    }
                    i++;
                    c.Top = currentTop;
                    c.Left = width;
                    width += MarginLeft;
                    width += c.Width;
                    if (prevHeight < c.Height)
                    {
                        prevHeight = c.Height;
                    }
                    c.ResumeLayout();
                }
                // The row gap is added only once currentTop is nonzero, and only after the row has
                // been placed. Rows of height 20 get Tops 0, 20 and 43, and the panel height
                // becomes 66 plus HeightAdjuster.
                currentTop += currentTop == 0 ? 0 : marginTop;
                currentTop += prevHeight;
            }
            this.Height = currentTop + heightAdjuster;
            this.ResumeLayout();
        }
    }
}
