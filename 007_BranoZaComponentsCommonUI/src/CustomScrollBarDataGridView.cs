/*
 * Replaces the grid's look of scrolling with two owner-drawn bars: a horizontal one counting
 * columns, a vertical one counting rows, and a plain square covering the corner where they meet.
 * Each bar keeps a Value from 0 to MaximumValue. On arrow clicks, track clicks or drags it moves
 * the grid's first displayed column or row by one and steps Value along with it. The grid
 * recomputes each MaximumValue from how many columns or rows fit when it is resized or gains
 * columns or rows, and copies its first displayed indexes back into Value when the current cell
 * changes. Bars compute their hit rectangles while painting, so mouse handling always works
 * against the layout of the last paint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using BranoZa.Components.CommonUI.Properties;

namespace BranoZa.Components.CommonUI
{
    public class CustomScrollBarDataGridView : DataGridView
    {
        /// <summary>
        /// Button sizes come from the arrow image, one pixel smaller in each direction. They also
        /// set the thickness of both bars and the size of the corner square.
        /// </summary>
        public static readonly int ARROW_BUTTON_HEIGHT = Resources.Arrow.Height - 1;
        public static readonly int ARROW_BUTTON_WIDTH = Resources.Arrow.Width - 1;

        /// <summary>
        /// Colors shared by both bars' painting; scrollBarTopColor also colors the corner square.
        /// </summary>
        public static readonly Color scrollBoxTopColor = Color.FromArgb(255, 255, 255);
        public static readonly Color scrollBoxBottomColor = Color.FromArgb(220, 220, 220);
        public static readonly Color scrollBarTopColor = Color.FromArgb(229, 229, 229);
        public static readonly Color scrollBarBottomColor = scrollBarTopColor;
        public static readonly Color borderLineColor = ColorPalette.BorderLine;
        public static readonly Color enableArrowButtonColor = Color.FromArgb(102, 102, 102);
        /// <summary>
        /// Same RGB as the enabled grip color but at alpha 127, roughly half opacity, used for the
        /// grip lines when a bar is disabled.
        /// </summary>
        public static readonly Color disableArrowButtonColor = Color.FromArgb(127, enableArrowButtonColor);

        private enum ScrollBarOrientation
        {
            Horizontal,
            Vertical
        }

        /// <summary>
        /// Base for both owner-drawn bars. It holds the owning grid, the rectangles each subclass
        /// computes in OnPaint and reads in its mouse handlers, the drag state, and the
        /// Value/MaximumValue pair.
        /// </summary>
        private class ScrollBar : Control
        {

            #region constructor
            public ScrollBar( CustomScrollBarDataGridView dataGridView_)
            {
                this.DoubleBuffered = true;
                this.dataGridView = dataGridView_;

            }
            #endregion

            #region variables
            /// <summary>
            /// The grid whose first displayed column or row this bar moves, and which it
            /// invalidates after each change.
            /// </summary>
            protected CustomScrollBarDataGridView dataGridView;

            /// <summary>
            /// Hit-test and paint rectangles in the bar's own client coordinates. All four are
            /// reassigned on every paint and stay empty until the first one.
            /// </summary>
            protected Rectangle incrementButtonRect;
            protected Rectangle decrementButtonRect;

            protected Rectangle barRect;
            protected Rectangle boxRect;

            /// <summary>
            /// Set when a press lands on the scroll box and cleared on release. oldMouseLocation is
            /// the point from which the next drag step is measured.
            /// </summary>
            protected bool scrollBoxDragFlag = false;
            protected Point oldMouseLocation;

            /// <summary>
            /// Position in steps from the left or top, meant to stay within 0..maximumValue. The
            /// setters store whatever they are given without clamping, so callers do the range
            /// checks.
            /// </summary>
            protected int value;
            protected int maximumValue;
            #endregion

            #region properties
            public int Value
            {
                get { return this.value; }
                set { this.value = value; }
            }
            public int MaximumValue
            {
                get { return maximumValue; }
                set { this.maximumValue = value; }
            }
            /// <summary>
            /// Fixed at 0; there is no setter.
            /// </summary>
            public int MinimumValue
            {
                get { return 0; }
            }

            #endregion
        }

        /// <summary>
        /// Horizontal bar: each step moves the grid by one column through
        /// FirstDisplayedScrollingColumnIndex.
        /// </summary>
        private class HScrollBar : ScrollBar
        {
            #region constructor
            public HScrollBar(CustomScrollBarDataGridView dataGridView)
                : base(dataGridView)
            {
            }
            #endregion

            #region event handling
            /// <summary>
            /// A press on an arrow steps once, a press on the box starts a drag, and a press on the
            /// bare track steps once toward the click. Afterwards both the grid and the bar are
            /// repainted.
            /// </summary>
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);

                // If the box fills the whole track there is nothing to scroll, and the press is
                // ignored. This includes the MaximumValue 0 case, where OnPaint sets boxRect to
                // barRect.
                if (this.barRect.Width == this.boxRect.Width)
                {
                    return;
                }

                if (this.incrementButtonRect.Contains(e.Location))
                {
                    this.Increment();
                }
                else if (this.decrementButtonRect.Contains(e.Location))
                {
                    this.Decrement();
                }
                else if (this.boxRect.Contains(e.Location))
                {
                    this.scrollBoxDragFlag = true;
                    this.oldMouseLocation = e.Location;
                }
                else if (this.barRect.Contains(e.Location))
                {
                    // Track clicks left of the box step back; anything to its right steps forward.
                    if (e.Location.X < this.boxRect.Left)
                    {
                        this.Decrement();
                    }
                    else
                    {
                        this.Increment();
                    }
                }

                // The grid is repainted too, so it shows its new first column.
                this.dataGridView.Invalidate();
                this.Invalidate();
            }
            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);

                this.scrollBoxDragFlag = false;
            }
            /// <summary>
            /// Dragging is quantized: the pointer must travel moveRange pixels from the last step
            /// point before one step is taken, and at most one step happens per move event. Smaller
            /// moves add up, because oldMouseLocation is reset only when a step is taken.
            /// </summary>
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                if (this.scrollBoxDragFlag && dataGridView.ColumnCount != 0)
                {
                    int deltaX = e.Location.X - this.oldMouseLocation.X;
                    // Pixels of box travel per step, never less than 1. Example: track 200, box
                    // 103, MaximumValue 3 gives 97 / 3 = 32, so a 32-pixel drag moves one column.
                    int moveRange = Math.Max(1, (this.barRect.Width - this.boxRect.Width) / this.MaximumValue);

                    if (Math.Abs(deltaX) >= moveRange)
                    {
                        this.oldMouseLocation = e.Location;
                        if (deltaX > 0)
                        {
                            this.Increment();
                        }
                        else
                        {
                            this.Decrement();
                        }
                    }
                    this.Invalidate();
                    this.dataGridView.Invalidate();
                }
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
 
                // Identity matrix except that alpha is scaled to 0.5, so disabled arrow images are
                // drawn at half opacity.
                ColorMatrix colorMatrix = new ColorMatrix();
                colorMatrix.Matrix00 = 1.0f;
                colorMatrix.Matrix11 = 1.0f;
                colorMatrix.Matrix22 = 1.0f;
                colorMatrix.Matrix33 = 0.5f;
                colorMatrix.Matrix44 = 1.0f;
                ImageAttributes disableImAttrib = new ImageAttributes();
                disableImAttrib.SetColorMatrix(colorMatrix);

                // Layout: decrement arrow at the left edge, increment arrow at the right edge,
                // track between them.
                incrementButtonRect = new Rectangle(this.Width - ARROW_BUTTON_WIDTH, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
                decrementButtonRect = new Rectangle(0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
                barRect = new Rectangle(ARROW_BUTTON_WIDTH, this.Height - ARROW_BUTTON_HEIGHT,
                                    this.Width - 2 * ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);

                if (this.MaximumValue != 0)
                {
                    // Total width of all columns plus one; starting at 1 keeps the divisor above
                    // zero.
                    int sumWidth = 1;
                    for (int i = 0; i < this.dataGridView.ColumnCount; i++)
                    {
                        sumWidth += this.dataGridView.Columns[i].Width;
                    }

                    // Box width is the track width times the share of column content that fits
                    // beside the row headers. Example: track 200, grid 300 wide, headers 40, five
                    // 100-pixel columns gives 200 * 260 / 501 = 103.8, truncated to 103. When all
                    // columns fit, the width is capped at the track width.
                    int width = (int)(barRect.Width * ((float)(dataGridView.Width - dataGridView.RowHeadersWidth) / (float)sumWidth));
                    if (width > barRect.Width)
                        width = barRect.Width;

                    // Box offset is the free track length scaled by Value/MaximumValue. Example:
                    // track 200, box 103, Value 2, MaximumValue 3 gives 2 * 97 / 3 = 64 pixels
                    // past the left arrow, minus one.
                    boxRect = new Rectangle(ARROW_BUTTON_WIDTH + this.Value * (barRect.Width - width) / this.MaximumValue - 1, 0,
                                        width, ARROW_BUTTON_HEIGHT);

                }
                else
                {
                    // With no scroll range the box spans the whole track, which OnMouseDown reads
                    // as nothing to scroll.
                    boxRect = barRect;
                }

                // The one arrow image is turned to point left for the decrement button and right
                // for the increment button.
                Image imageLeft = Resources.Arrow;
                Image imageRight = Resources.Arrow;
                imageLeft.RotateFlip(RotateFlipType.Rotate270FlipNone);
                imageRight.RotateFlip(RotateFlipType.Rotate90FlipNone);

                // Paint order is track, box, grip, then arrows, so later parts draw over earlier
                // ones.
                if (!barRect.IsEmpty)
                {
                    using (LinearGradientBrush barBrush = new LinearGradientBrush(barRect, scrollBarTopColor, scrollBoxBottomColor, LinearGradientMode.Vertical))
                    {
                        e.Graphics.FillRectangle(barBrush, barRect);
                    }
                    using (Pen borderPen = new Pen(borderLineColor))
                    {
                        e.Graphics.DrawRectangle(borderPen, barRect);
                    }
                }

                if (!boxRect.IsEmpty)
                {
                    Color enableArrowButtonColor = this.Enabled ? CustomScrollBarDataGridView.enableArrowButtonColor : CustomScrollBarDataGridView.disableArrowButtonColor;
                    // A disabled bar draws its box across the full track, so no position is shown.
                    boxRect = this.Enabled ? boxRect : barRect;
                    using (LinearGradientBrush boxBrush = new LinearGradientBrush(boxRect, scrollBoxTopColor, scrollBoxBottomColor, LinearGradientMode.Vertical))
                    {
                        e.Graphics.FillRectangle(boxBrush, boxRect);
                    }

                    using (Pen borderPen = new Pen(borderLineColor))
                    {
                        e.Graphics.DrawRectangle(borderPen, boxRect);
                    }

                    // The grip is two 5-pixel vertical lines, two pixels apart, centred on the
                    // box.
                    Point scrollBoxCenter = new Point(boxRect.X + boxRect.Width / 2, boxRect.Y + boxRect.Height / 2);
                    using (Pen linePen = new Pen(enableArrowButtonColor))
                    {
                        e.Graphics.DrawLine(linePen, scrollBoxCenter.X - 1, scrollBoxCenter.Y - 2,
                                                     scrollBoxCenter.X - 1, scrollBoxCenter.Y + 2);
                        e.Graphics.DrawLine(linePen, scrollBoxCenter.X + 1, scrollBoxCenter.Y - 2,
                                                     scrollBoxCenter.X + 1, scrollBoxCenter.Y + 2);
                    }
                }

                // Enabled arrows are drawn at full opacity and framed with a border. Disabled ones
                // use the half-alpha attributes and get no border.
                if (this.Enabled)
                {
                    using (Pen borderPen = new Pen(borderLineColor))
                    {
                        e.Graphics.DrawImage(imageLeft, this.decrementButtonRect.Location);
                        e.Graphics.DrawRectangle(borderPen, incrementButtonRect);
                        e.Graphics.DrawImage(imageRight, this.incrementButtonRect.Location);
                        e.Graphics.DrawRectangle(borderPen, decrementButtonRect);
                    }
                }
                else
                {
                    e.Graphics.DrawImage(imageLeft, decrementButtonRect, 0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT, GraphicsUnit.Pixel, disableImAttrib);
                    e.Graphics.DrawImage(imageRight, incrementButtonRect, 0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT, GraphicsUnit.Pixel, disableImAttrib);
                }
            }
            /// <summary>
            /// Steps right by one column while Value is below MaximumValue. The grid moves first
            /// and Value follows, so the two stay in step.
            /// </summary>
            private void Increment()
            {
                if (this.Value < this.MaximumValue)
                {
                    this.dataGridView.FirstDisplayedScrollingColumnIndex += 1;
                    this.Value += 1;
                }
            }
            /// <summary>
            /// Steps left. Value is read back from the grid's new first column index rather than
            /// decremented, which realigns it with the grid.
            /// </summary>
            private void Decrement()
            {
                if (this.Value > 0)
                {
                    // Index 0 is treated as the left end here, so stepping back from it sets Value
                    // to 0 without moving the grid further.
                    if (this.dataGridView.FirstDisplayedScrollingColumnIndex != 0)
                    {
                        this.dataGridView.FirstDisplayedScrollingColumnIndex -= 1;
                        this.Value = this.dataGridView.FirstDisplayedScrollingColumnIndex;
                    }
                    else
                    {
                        this.dataGridView.FirstDisplayedScrollingColumnIndex = 0;
                        this.Value = 0;
                    }
                }
                else
                {
                    this.Value = 0;
                }
            }
            #endregion
        }

        /// <summary>
        /// Vertical bar: behaves like the horizontal bar along Y, stepping
        /// FirstDisplayedScrollingRowIndex by one row.
        /// </summary>
        private class VScrollBar : ScrollBar
        {
            #region constructor
            public VScrollBar(CustomScrollBarDataGridView dataGridView)
                : base(dataGridView)
            {
            }
            #endregion


            #region event handling
            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);

                // Same nothing-to-scroll check as the horizontal bar, comparing heights instead.
                if (this.barRect.Height == this.boxRect.Height)
                {
                    return;
                }

                if (this.incrementButtonRect.Contains(e.Location))
                {
                    this.Increment();
                }
                else if (this.decrementButtonRect.Contains(e.Location))
                {
                    this.Decrement();
                }
                else if (this.boxRect.Contains(e.Location))
                {
                    this.scrollBoxDragFlag = true;
                    this.oldMouseLocation = e.Location;
                }
                else if (this.barRect.Contains(e.Location))
                {
                    if (e.Location.Y < this.boxRect.Top)
                    {
                        this.Decrement();
                    }
                    else
                    {
                        this.Increment();
                    }
                }

                this.dataGridView.Invalidate();
                this.Invalidate();
            }
            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                
                this.scrollBoxDragFlag = false;
            }
            protected override void OnMouseMove(MouseEventArgs e)
            {
                base.OnMouseMove(e);

                if (this.scrollBoxDragFlag && dataGridView.RowCount !=0)
                {
                    int deltaY = e.Location.Y - this.oldMouseLocation.Y;
                    // Example: track 300, box 100, MaximumValue 20 gives 200 / 20 = 10 pixels per
                    // row. With MaximumValue 400 the quotient is 0, and the floor of 1 applies.
                    int moveRange = Math.Max(1, (this.barRect.Height - this.boxRect.Height) / this.MaximumValue);

                    if (Math.Abs(deltaY) >= moveRange)
                    {
                        this.oldMouseLocation = e.Location;
                        if (deltaY > 0)
                        {
                            this.Increment();
                        }
                        else
                        {
                            this.Decrement();
                        }
                    }
                    this.dataGridView.Invalidate();
                    this.Invalidate();
                }
            }
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                
                ColorMatrix colorMatrix = new ColorMatrix();
                colorMatrix.Matrix00 = 1.0f;
                colorMatrix.Matrix11 = 1.0f;
                colorMatrix.Matrix22 = 1.0f;
                colorMatrix.Matrix33 = 0.5f;
                colorMatrix.Matrix44 = 1.0f;
                ImageAttributes disableImAttrib = new ImageAttributes();
                disableImAttrib.SetColorMatrix(colorMatrix);

                // Decrement arrow at the top, increment arrow at the bottom, track between them.
                incrementButtonRect = new Rectangle(0, this.Height - ARROW_BUTTON_HEIGHT, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
                decrementButtonRect = new Rectangle(0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
                barRect = new Rectangle(0, ARROW_BUTTON_HEIGHT, ARROW_BUTTON_WIDTH, this.Height - 2 * ARROW_BUTTON_HEIGHT);

                if (this.MaximumValue != 0)
                {
                    // Total row height plus one, which keeps the divisor positive even with no
                    // rows.
                    int sumHeight = 1;
                    for (int i = 0; i < this.dataGridView.RowCount; i++)
                    {
                        sumHeight += this.dataGridView.Rows[i].Height;
                    }

                    // Box height is the track height times the share of row content visible under
                    // the column headers, capped at the track height.
                    int height = (int)(barRect.Height * ((float)(this.dataGridView.Height - this.dataGridView.ColumnHeadersHeight) / (float)sumHeight));
                    if (height > barRect.Height)
                        height = barRect.Height;

                    // Example: track 300, box 100, Value 5, MaximumValue 20 gives 5 * 200 / 20 =
                    // 50 pixels below the top arrow, minus one.
                    boxRect = new Rectangle(0, ARROW_BUTTON_HEIGHT + this.Value * (barRect.Height - height) / this.MaximumValue - 1,
                                            ARROW_BUTTON_HEIGHT, height);
                }
                else
                {
                    boxRect = barRect;
                }

                // The unrotated image goes on the top button, and the image turned 180 degrees
                // goes on the bottom button.
                Image imageLeft = Resources.Arrow;
                Image imageRight = Resources.Arrow;
                imageRight.RotateFlip(RotateFlipType.Rotate180FlipNone);

                if (!barRect.IsEmpty)
                {
                    using (LinearGradientBrush barBrush = new LinearGradientBrush(barRect, scrollBarTopColor, scrollBoxBottomColor, LinearGradientMode.Horizontal))
                    {
                        e.Graphics.FillRectangle(barBrush, barRect);
                    }
                    using (Pen borderPen = new Pen(borderLineColor))
                    {
                        e.Graphics.DrawRectangle(borderPen, barRect);
                    }
                }

                if (!boxRect.IsEmpty)
                {
                    Color enableArrowButtonColor = this.Enabled ? CustomScrollBarDataGridView.enableArrowButtonColor : CustomScrollBarDataGridView.disableArrowButtonColor;
                    boxRect = this.Enabled ? boxRect : barRect;
                    using (LinearGradientBrush boxBrush = new LinearGradientBrush(boxRect, scrollBoxTopColor, scrollBoxBottomColor, LinearGradientMode.Horizontal))
                    {
                        e.Graphics.FillRectangle(boxBrush, boxRect);
                    }

                    using (Pen borderPen = new Pen(borderLineColor))
                    {
                        e.Graphics.DrawRectangle(borderPen, boxRect);
                    }

                    Point scrollBoxCenter = new Point(boxRect.X + boxRect.Width / 2, boxRect.Y + boxRect.Height / 2);
                    using (Pen linePen = new Pen(enableArrowButtonColor))
                    {
                        e.Graphics.DrawLine(linePen, scrollBoxCenter.X - 1, scrollBoxCenter.Y - 2,
                                                     scrollBoxCenter.X - 1, scrollBoxCenter.Y + 2);
                        e.Graphics.DrawLine(linePen, scrollBoxCenter.X + 1, scrollBoxCenter.Y - 2,
                                                     scrollBoxCenter.X + 1, scrollBoxCenter.Y + 2);
                    }
                }

                if (this.Enabled)
                {
                    using (Pen borderPen = new Pen(borderLineColor))
                    {
                        e.Graphics.DrawImage(imageLeft, decrementButtonRect.Location);
                        e.Graphics.DrawRectangle(borderPen, incrementButtonRect);
                        e.Graphics.DrawImage(imageRight, incrementButtonRect.Location);
                        e.Graphics.DrawRectangle(borderPen, decrementButtonRect);
                    }
                }
                else
                {
                    e.Graphics.DrawImage(imageLeft, decrementButtonRect, 0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT, GraphicsUnit.Pixel, disableImAttrib);
                    e.Graphics.DrawImage(imageRight, incrementButtonRect, 0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT, GraphicsUnit.Pixel, disableImAttrib);
                }
            }
            /// <summary>
            /// Steps down one row only if Value is below MaximumValue and the grid does not already
            /// show the last row first; both guards must pass.
            /// </summary>
            private void Increment()
            {
                if (this.Value < this.MaximumValue)
                {
                    if (this.dataGridView.FirstDisplayedScrollingRowIndex != dataGridView.RowCount-1)
                    {
                        dataGridView.FirstDisplayedScrollingRowIndex += 1;
                        this.Value += 1;
                    }
                }
            }
            /// <summary>
            /// Steps up, then reads Value back from the grid's first displayed row, so Value
            /// follows the grid even if the two had drifted apart.
            /// </summary>
            private void Decrement()
            {
                if (this.Value > 0)
                {
                    if (this.dataGridView.FirstDisplayedScrollingRowIndex != 0)
                    {
                        this.dataGridView.FirstDisplayedScrollingRowIndex -= 1;
                    }
                    else
                    {
                        this.dataGridView.FirstDisplayedScrollingRowIndex = 0;
                    }
                    this.Value = this.dataGridView.FirstDisplayedScrollingRowIndex;
                }
                else
                {
                    this.Value = 0;
                }
            }
            #endregion
        }

		/// <summary>
		/// The two custom bars, plus a plain control that fills the corner square where they meet.
		/// </summary>
		private HScrollBar hScrollBarCustom;
        private VScrollBar vScrollBarCustom;
        private Control rightBottomCover;

        /// <summary>
        /// The bars and the cover become child controls of the grid. Their bounds are set only in
        /// OnSizeChanged.
        /// </summary>
        public CustomScrollBarDataGridView()
        {
            this.DoubleBuffered = true;
            //set up the scroll bars
            this.hScrollBarCustom = new HScrollBar(this);
            this.vScrollBarCustom = new VScrollBar(this);

            //want the scroll bars on top of the grid
            this.hScrollBarCustom.BringToFront();
            this.vScrollBarCustom.BringToFront();

            //add the scroll bars to the DataGridView
            this.Controls.Add(this.hScrollBarCustom);
            this.Controls.Add(this.vScrollBarCustom);

            //create the 'right bottom' cover that appears to hide the bottom right corner of the dataGridView
            this.rightBottomCover = new Control();
            this.Controls.Add(rightBottomCover);
        }

        #region override event handling methods
        /// <summary>
        /// Maxima are recomputed before layout because the bars repaint from them after the
        /// Invalidate calls below. The bars span the bottom and right edges and the cover fills the
        /// corner. Bringing all three to the front keeps them above the grid's other child
        /// controls.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            this.SetHScrollBarMaximum();
            this.SetVScrollBarMaximum();

            hScrollBarCustom.Bounds = new System.Drawing.Rectangle(0, this.Height - ARROW_BUTTON_HEIGHT, this.Width - ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
            vScrollBarCustom.Bounds = new System.Drawing.Rectangle(this.Width - ARROW_BUTTON_HEIGHT, 0, ARROW_BUTTON_WIDTH, this.Height - ARROW_BUTTON_HEIGHT);
            this.rightBottomCover.Bounds = new System.Drawing.Rectangle(this.Width - ARROW_BUTTON_WIDTH, this.Height - ARROW_BUTTON_HEIGHT, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);

            hScrollBarCustom.BringToFront();
            vScrollBarCustom.BringToFront();
            rightBottomCover.BringToFront();

            hScrollBarCustom.Invalidate();
            vScrollBarCustom.Invalidate();
            base.OnSizeChanged(e);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // The corner cover is recolored to match the bar track on every grid paint.
            this.rightBottomCover.BackColor = scrollBarTopColor;
            base.OnPaint(e);
        }
		/// <summary>
		/// A new column can change how many columns extend past the visible width, so the
		/// horizontal maximum is recomputed.
		/// </summary>
		protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            this.SetHScrollBarMaximum();
            this.Invalidate();
        }
        /// <summary>
        /// Added rows change the vertical maximum the same way.
        /// </summary>
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            base.OnRowsAdded(e);
            this.SetVScrollBarMaximum();
            this.Invalidate();
        }
        /// <summary>
        /// Keyboard or click navigation can scroll the grid without going through the bars. This
        /// copies the grid's first displayed column and row back into each Value. A current cell in
        /// the last column or row pins that Value at MaximumValue.
        /// </summary>
        protected override void OnCurrentCellChanged(EventArgs e)
		{
			base.OnCurrentCellChanged(e);
			if (this.CurrentCell == null)
			{
				return;
			}

            if (this.CurrentCell.ColumnIndex == this.ColumnCount-1)
            {
                this.hScrollBarCustom.Value = this.hScrollBarCustom.MaximumValue;
            }
            else
            {
                this.hScrollBarCustom.Value = this.FirstDisplayedScrollingColumnIndex;
            }

            if (this.CurrentCell.RowIndex == this.RowCount - 1)
            {
                this.vScrollBarCustom.Value = this.vScrollBarCustom.MaximumValue;
            }
            else if(vScrollBarCustom.Value != this.FirstDisplayedScrollingRowIndex)
            {
                // The grid's first displayed row can exceed MaximumValue, so Value is clamped to
                // keep the box on the track.
                if (this.FirstDisplayedScrollingRowIndex > this.vScrollBarCustom.MaximumValue)
                {
                    this.vScrollBarCustom.Value = this.vScrollBarCustom.MaximumValue;
                }
                else
                {
                    this.vScrollBarCustom.Value = this.FirstDisplayedScrollingRowIndex;
                }
            }

			this.hScrollBarCustom.Invalidate();
			this.vScrollBarCustom.Invalidate();
		}

        /// <summary>
        /// The grid's own wheel handling runs in base.OnMouseWheel; this only moves the vertical
        /// bar's Value three steps in the wheel's direction, clamped to 0..MaximumValue. Example:
        /// Value 8, MaximumValue 10, wheel down: 11 is not below 10, so Value becomes 10.
        /// </summary>
        protected override void  OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            int displacement = 3;
            if (e.Delta < 0)
            {
                if (this.vScrollBarCustom.Value + displacement < vScrollBarCustom.MaximumValue )
                {
                    this.vScrollBarCustom.Value += displacement;
                }
                else
                {
                    this.vScrollBarCustom.Value = this.vScrollBarCustom.MaximumValue;
                }
            }
            else
            {
                if (this.vScrollBarCustom.Value - displacement >= 0)
                {
                    this.vScrollBarCustom.Value -= displacement;
                }
                else
                {
                    this.vScrollBarCustom.Value = 0;
                }
            }
            vScrollBarCustom.Invalidate();
        }
        #endregion

        #region helper methods
        /// <summary>
        /// Estimates how many columns fit beside the row headers, assuming every column is as wide
        /// as the first. Example: width 300, headers 40, first column 100 gives 260 / 100 = 2. With
        /// zero columns it returns 0 before any division.
        /// </summary>
        private int GetDisplayableColumnCount()
        {
            if (ColumnCount == 0)
            {
                return 0;
            }
            int displacement = this.Columns[0].Width;
            return (this.Width - this.RowHeadersWidth) / displacement;
        }
        /// <summary>
        /// Same estimate for rows under the column headers, using the first row's height.
        /// </summary>
        private int GetDisplayableRowCount()
        {
            if (RowCount == 0)
            {
                return 0;
            }
            int displacement = this.Rows[0].Height;
            return (this.Height - this.ColumnHeadersHeight) / displacement;
        }

        /// <summary>
        /// Steps needed to bring the last columns into view, e.g. 5 columns with 2 fitting gives 3.
        /// Negative results, when more would fit than exist, become 0, which OnPaint and
        /// OnMouseDown treat as nothing to scroll.
        /// </summary>
        private void SetHScrollBarMaximum()
        {
            this.hScrollBarCustom.MaximumValue = this.ColumnCount - GetDisplayableColumnCount();
            if (hScrollBarCustom.MaximumValue < 0)
                hScrollBarCustom.MaximumValue = 0;
        }
        /// <summary>
        /// Row counterpart of SetHScrollBarMaximum, with the same floor at 0.
        /// </summary>
        private void SetVScrollBarMaximum()
        {
            this.vScrollBarCustom.MaximumValue = this.RowCount - GetDisplayableRowCount();
            if (vScrollBarCustom.MaximumValue < 0)
                vScrollBarCustom.MaximumValue = 0;
        }
        #endregion

    }
}
