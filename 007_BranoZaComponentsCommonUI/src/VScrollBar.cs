using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// Vertical bar of Panel. Value runs from Minimum to DisplayMaximum (Maximum less one page,
	/// LargeChange); each step raises Scroll with the old and new value.
	/// </summary>
	internal class VScrollBar : ScrollBar
	{
		private Rectangle decrementButtonRect;
		private Rectangle incrementButtonRect;
		private Rectangle barRect;
		private Rectangle boxRect;

		private bool scrollBoxDragFlag = false;
		private int dragOffset;

		public event ScrollEventHandler Scroll;

		public VScrollBar()
		{
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Largest Value that still shows a full page.
		/// </summary>
		public int DisplayMaximum
		{
			get { return this.Maximum - this.LargeChange; }
		}

		/// <summary>
		/// With a horizontal bar beside it, the corner at the bottom is left to that bar.
		/// </summary>
		private void ReLayout()
		{
			int height = this.Height - (this.WithContraryScrollBar ? ARROW_BUTTON_HEIGHT : 0);
			decrementButtonRect = new Rectangle(0, 0, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
			incrementButtonRect = new Rectangle(0, height - ARROW_BUTTON_HEIGHT, ARROW_BUTTON_WIDTH, ARROW_BUTTON_HEIGHT);
			barRect = new Rectangle(0, ARROW_BUTTON_HEIGHT, ARROW_BUTTON_WIDTH, Math.Max(0, height - 2 * ARROW_BUTTON_HEIGHT));
			boxRect = BoxRectangle(barRect, this.Value - this.Minimum, this.Maximum - this.Minimum, this.LargeChange);
		}

		/// <summary>
		/// Box length is the track scaled by the page's share of the range (never below one button
		/// height), placed by position over range less page; a range not above one page gives the
		/// whole track.
		/// </summary>
		internal static Rectangle BoxRectangle(Rectangle bar, int position, int range, int page)
		{
			if (range <= page || page <= 0)
				return bar;

			int height = Math.Max(ARROW_BUTTON_HEIGHT, (int)((long)bar.Height * page / range));
			if (height > bar.Height)
				return bar;

			position = Math.Max(0, Math.Min(position, range - page));
			int top = bar.Top + (int)((long)(bar.Height - height) * position / (range - page));
			return new Rectangle(bar.Left, top, bar.Width, height);
		}

		/// <summary>
		/// Value for a box top at the given y, the inverse of BoxRectangle.
		/// </summary>
		internal static int PositionAt(Rectangle bar, Rectangle box, int y, int range, int page)
		{
			int free = bar.Height - box.Height;
			if (free <= 0)
				return 0;
			int position = (int)((long)(y - bar.Top) * (range - page) / free);
			return Math.Max(0, Math.Min(position, range - page));
		}

		/// <summary>
		/// Draws track, box with its grip and the two arrow buttons as the data grid's bars do.
		/// </summary>
		internal static void PaintBar(Graphics g, Rectangle decrementButton, Rectangle bar, Rectangle box, Rectangle incrementButton, bool enabled)
		{
			using (Pen borderPen = new Pen(borderLineColor))
			{
				if (!bar.IsEmpty)
				{
					using (LinearGradientBrush barBrush = new LinearGradientBrush(bar, scrollBarTopColor, scrollBarBottomColor, LinearGradientMode.Horizontal))
						g.FillRectangle(barBrush, bar);
					g.DrawRectangle(borderPen, bar);
				}

				if (!box.IsEmpty)
				{
					using (LinearGradientBrush boxBrush = new LinearGradientBrush(box, scrollBoxTopColor, scrollBoxBottomColor, LinearGradientMode.Horizontal))
						g.FillRectangle(boxBrush, box);
					g.DrawRectangle(borderPen, box);

					Point center = new Point(box.X + box.Width / 2, box.Y + box.Height / 2);
					using (Pen linePen = new Pen(enabled ? enableArrowButtonColor : disableArrowButtonColor))
					{
						g.DrawLine(linePen, center.X - 2, center.Y - 1, center.X + 2, center.Y - 1);
						g.DrawLine(linePen, center.X - 2, center.Y + 1, center.X + 2, center.Y + 1);
					}
				}

				Image up = Properties.Resources.Arrow;
				Image down = Properties.Resources.Arrow;
				down.RotateFlip(RotateFlipType.Rotate180FlipNone);
				g.DrawImage(up, decrementButton.Location);
				g.DrawImage(down, incrementButton.Location);
				g.DrawRectangle(borderPen, decrementButton);
				g.DrawRectangle(borderPen, incrementButton);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			ReLayout();
			PaintBar(e.Graphics, decrementButtonRect, barRect, boxRect, incrementButtonRect, this.Enabled);
		}

		private MouseLocation HitTest(Point point)
		{
			if (decrementButtonRect.Contains(point)) return MouseLocation.OnSmallDecrementArrowButton;
			if (incrementButtonRect.Contains(point)) return MouseLocation.OnSmallIncrementArrowBotton;
			if (boxRect.Contains(point)) return MouseLocation.OnScrollBox;
			if (barRect.Contains(point))
				return point.Y < boxRect.Top ? MouseLocation.OnLargeDecrementScrollBar : MouseLocation.OnLargeIncrementScrollBar;
			return MouseLocation.NoWhere;
		}

		/// <summary>
		/// Moves Value to newValue, clamped to Minimum..DisplayMaximum, and raises Scroll.
		/// </summary>
		private void ScrollTo(ScrollEventType type, int newValue)
		{
			newValue = Math.Max(this.Minimum, Math.Min(newValue, this.DisplayMaximum));
			int oldValue = this.Value;
			this.Value = newValue;
			if (Scroll != null)
				Scroll(this, new ScrollEventArgs(type, oldValue, newValue, ScrollOrientation.VerticalScroll));
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			ReLayout();
			if (!this.IsScrollable)
				return;

			switch (HitTest(e.Location))
			{
				case MouseLocation.OnSmallDecrementArrowButton:
					ScrollTo(ScrollEventType.SmallDecrement, this.Value - this.SmallChange);
					break;
				case MouseLocation.OnSmallIncrementArrowBotton:
					ScrollTo(ScrollEventType.SmallIncrement, this.Value + this.SmallChange);
					break;
				case MouseLocation.OnLargeDecrementScrollBar:
					ScrollTo(ScrollEventType.LargeDecrement, this.Value - this.LargeChange);
					break;
				case MouseLocation.OnLargeIncrementScrollBar:
					ScrollTo(ScrollEventType.LargeIncrement, this.Value + this.LargeChange);
					break;
				case MouseLocation.OnScrollBox:
					scrollBoxDragFlag = true;
					dragOffset = e.Y - boxRect.Top;
					break;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!scrollBoxDragFlag)
				return;

			int position = PositionAt(barRect, boxRect, e.Y - dragOffset, this.Maximum - this.Minimum, this.LargeChange);
			if (this.Minimum + position != this.Value)
				ScrollTo(ScrollEventType.ThumbTrack, this.Minimum + position);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (scrollBoxDragFlag)
			{
				scrollBoxDragFlag = false;
				ScrollTo(ScrollEventType.EndScroll, this.Value);
			}
		}
	}
}
