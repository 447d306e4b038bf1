/*
 * Extends the WinForms grid so that an external VScrollBar2, driven by a VScrollController, stands
 * in for the built-in scroll bars. Through IVScrollControl the grid reports and moves its first
 * displayed row. It raises VScrollUpdate after rows are added, after the selection changes and
 * after layout, so the bar can resync. The bar lives in the grid's parent, and OnLayout places it
 * over the grid's right edge with a margin control behind it. Painting draws gradient column
 * headers and replaces the selection background with a focus frame.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.Components.CommonUI
{
    public class DataGridView : System.Windows.Forms.DataGridView, IVScrollControl
    {
        private VScrollController controller;
        public VScrollBar2 VScrollBar
        {
            get { return controller.ScrollBar; }
        }

        public event EventHandler VScrollUpdate;
        public event EventHandler VScrollValueChange;
        public event EventHandler VScrollLayoutChange;
        public event EventHandler VScrollVisibleChange;

        /// <summary>
        /// -2 matches no row and not the header row (-1), so no focus frame is drawn until a single
        /// row has been selected.
        /// </summary>
        int lastSelectedRowIndex = -2;
        Control scrollBarMarginPanel = new Control();

        public DataGridView() : base()
        {
            controller = new VScrollController(this);
            // GetVScrollPageStep divides by the first row's height, which relies on all rows
            // keeping this fixed 19 px height.
            this.ScrollBars = ScrollBars.None;
            this.RowTemplate.Height = 19;
            this.AllowUserToResizeRows = false;

            this.CellPainting += new DataGridViewCellPaintingEventHandler(this.DataGridView_CellPainting);
            this.RowPrePaint += new DataGridViewRowPrePaintEventHandler(this.DataGridView_RowPrePaint);
            this.RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.DataGridView_RowPostPaint);

            this.Controls.Add(scrollBarMarginPanel);

            this.MouseWheel += new MouseEventHandler(DataGridView_MouseWheel);
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // The bar is shown and raised only once the grid's handle exists, so it is drawn above
            // the grid inside the parent.
            controller.ScrollBar.Visible = true;
            controller.ScrollBar.BringToFront();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
        }

        void DataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            //lastSelectedRowIndexにフォーカス枠を表示する
            if (e.RowIndex == lastSelectedRowIndex)
                e.DrawFocus(e.RowBounds, true);
        }

        void DataGridView_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            // Selected rows lose their highlight here; RowPostPaint marks the selection with a
            // focus frame instead.
            e.PaintParts &= ~DataGridViewPaintParts.SelectionBackground;
        }

        void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Row index -1 is the column header row; setting Handled stops the grid's default
            // header painting from covering the custom background and text.
            if (e.RowIndex == -1)
            {
                this.DrawColumnHeaderCellBackground(e);
                ((DataGridView)sender).DrawColumnHeaderCellBackground(e);
                Point p = e.CellBounds.Location;
                p.X += 4;
                p.Y += 6;

                if(e.Value != null)
                    e.Graphics.DrawString(e.Value.ToString(), SystemFonts.DefaultFont, new SolidBrush(Color.Black), p);

                e.Handled = true;
            }
        }

        public void DrawColumnHeaderCellBackground(DataGridViewCellPaintingEventArgs e)
        {
            //Grphicsの取得
            Graphics gr = e.Graphics;

            //描画に使用する色でBrushを作成
            Color borderStart = Color.FromArgb(253, 253, 253);
            Color borderEnd = Color.FromArgb(219, 219, 219);
            Color lineColor = Color.FromArgb(204, 204, 204);

            Rectangle baseRect = e.CellBounds;
            // For the last column the rectangle is widened by the whole grid width, so the
            // gradient also fills the empty header area to its right.
            if (e.ColumnIndex == this.ColumnCount - 1) 
            {
                baseRect = new Rectangle(baseRect.X, baseRect.Y, baseRect.Width + this.Width, baseRect.Height);
            }

            // The separator spans the middle 70% of the height: for a 24 px header, lineY = 3 and
            // lineHeight = 16, so it runs from Top+3 to Top+19.
            int lineY = (int)(baseRect.Height * 0.15);
            int lineHeight = (int)(baseRect.Height * 0.7);

            Brush gb = new System.Drawing.Drawing2D.LinearGradientBrush(
                baseRect, borderStart, borderEnd,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            //背景を描く
            using (gb)
            {
                gr.FillRectangle(gb, baseRect);
            }

            //区切り線を描く(左側が暗い色、右側が明るい色)
            using (Pen p = new Pen(lineColor))
            {
                gr.DrawLine(p, baseRect.Right - 1, baseRect.Top + lineY, baseRect.Right - 1, baseRect.Top + lineY + lineHeight);
            }
            using (Pen p = new Pen(lineColor))
            {
                gr.DrawLine(Pens.White, baseRect.Right, baseRect.Top + lineY, baseRect.Right, baseRect.Top + lineY + lineHeight);
            }
        }

        public int GetVScrollValue()
        {
            if(this.FirstDisplayedScrollingRowIndex == -1)
            {
                return 0;
            }
            return this.FirstDisplayedScrollingRowIndex;
        }

        public int GetVScrollMinimum()
        {
            return 0;
        }

        public int GetVScrollMaximum()
        {
            // An empty grid reports 1 rather than 0, so the minimum and the maximum never
            // coincide.
            if(this.Rows.Count > 0)
            {
                return this.Rows.Count;
            }
            return 1;
        }

        public uint GetVScrollPageStep()
        {
            if (this.Rows.Count > 0 && this.Rows[0] != null)
            {
                // This counts the whole rows visible below the header, rounded down: a 200 px
                // client with a 24 px header and 19 px rows gives 176 / 19 = 9.
                return (uint)(this.ClientRectangle.Height - this.ColumnHeadersHeight) / (uint)Rows[0].Height;
            }
            return 1;
        }

        public uint GetVScrollLineStep()
        {
            return 1;
        }

        public void SetVScrollValue(int value)
        {
            // Negative values and values past the last row are ignored, and so is any value on an
            // empty grid.
            if (this.Rows.Count > value && value >= 0)
            {
                this.FirstDisplayedScrollingRowIndex = value;
            }
        }


        public void SetVScrollDisplayLineCount(uint count)
        {

        }

        public bool SetVScrollValueByScrollEvent()
        {
            return false;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // The bar belongs to the parent's control collection, so reparenting the grid moves
            // the bar from the old parent to the new one.
            if(controller.ScrollBar.Parent != null)
                controller.ScrollBar.Parent.Controls.Remove(controller.ScrollBar);
            if(this.Parent != null)
                this.Parent.Controls.Add(controller.ScrollBar);
        }

        protected override void OnLocationChanged(EventArgs e)
        {
            base.OnLocationChanged(e);

            // Listeners can then reposition the bar, whose coordinates are in the parent and
            // follow this grid's location.
            if(VScrollLayoutChange != null)
                VScrollLayoutChange(this, new EventArgs());
        }

        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);

            if (VScrollUpdate != null)
            {
                VScrollUpdate(this, new EventArgs());
            }
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            base.OnSelectionChanged(e);

            if (this.SelectedRows.Count == 1)
            {
                // Only a single-row selection moves the focus frame; Refresh repaints the grid so
                // RowPostPaint draws the frame on the new row.
                this.lastSelectedRowIndex = this.SelectedRows[0].Index;
                this.Refresh();
            }

            if (VScrollUpdate != null)
            {
                VScrollUpdate(this, new EventArgs());
            }
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);

            // controller is assigned in the constructor body after the base constructor runs, so
            // any layout before that finds it null and is skipped.
            if(this.controller != null)
            {
                VScrollBar2 ScrollBar = this.controller.ScrollBar;

                int marginTop = 1;
                int marginBottom = 1;
                int marginSum = marginTop + marginBottom;
                int marginRight = 1;

                // Without a border the margin panel grows by 1 px up, down and right. With a
                // border, a 300 px wide grid and a 17 px bar, the panel gets Left 281, Width 18,
                // Top 1 and Height of the grid's height minus 2.
                int marginBorder = this.BorderStyle == BorderStyle.None ? 1 : 0;

                scrollBarMarginPanel.Top = 1 - marginBorder;
                scrollBarMarginPanel.Height = this.Height - marginSum + marginBorder * 2;
                scrollBarMarginPanel.Left = this.Width - ScrollBar.Width - 1 - marginRight;
                scrollBarMarginPanel.Width = ScrollBar.Width + marginRight + marginBorder;

                //Control
                this.controller.ScrollBar.Top = this.Top + marginTop;

                //ScrollBar
                ScrollBar.Left = this.Right - ScrollBar.Width - marginRight;
                ScrollBar.Height = this.Size.Height - (marginTop + marginBottom);
                ScrollBar.BringToFront();

                if (VScrollUpdate != null)
                {
                    VScrollUpdate(this, new EventArgs());
                }
            }
        }

        void DataGridView_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive delta (wheel moved up) acts like clicking the bar's top button; any other
            // delta acts like the bottom button.
            if (e.Delta > 0) VScrollBar.InvokeTopButtonClick();
            else VScrollBar.InvokeBottomButtonClick();
        }
    }
}
