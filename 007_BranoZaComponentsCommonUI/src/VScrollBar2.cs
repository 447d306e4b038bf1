using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// Vertical bar that a VScrollController or ScrollPanel places beside a control. Values are
	/// in the control's units (rows, items, lines): Value runs from Minimum to Maximum less one
	/// page (PageStep). Dragging the box raises Scrolling at each step; arrow and track clicks and
	/// the end of a drag raise Scroll. ReLayout must be called after the range is changed.
	/// </summary>
	public class VScrollBar2 : Control
	{
		public readonly int WIDTH = ScrollBar.ARROW_BUTTON_WIDTH;

		private Rectangle decrementButtonRect;
		private Rectangle incrementButtonRect;
		private Rectangle barRect;
		private Rectangle boxRect;

		private bool scrollBoxDragFlag = false;
		private int dragOffset;

		public event EventHandler Scrolling;
		public event ScrollEventHandler Scroll;

		public VScrollBar2()
		{
			this.DoubleBuffered = true;
			this.Width = WIDTH;
		}

		public int Value { get; set; }
		public int Minimum { get; set; }
		public int Maximum { get; set; }
		public uint PageStep { get; set; }
		public uint LineStep { get; set; }

		private int LastValue
		{
			get { return Math.Max(this.Minimum, this.Maximum - (int)this.PageStep); }
		}

		/// <summary>
		/// Recomputes the buttons, the track and the box from the size and the current range.
		/// </summary>
		public void ReLayout()
		{
			decrementButtonRect = new Rectangle(0, 0, ScrollBar.ARROW_BUTTON_WIDTH, ScrollBar.ARROW_BUTTON_HEIGHT);
			incrementButtonRect = new Rectangle(0, this.Height - ScrollBar.ARROW_BUTTON_HEIGHT, ScrollBar.ARROW_BUTTON_WIDTH, ScrollBar.ARROW_BUTTON_HEIGHT);
			barRect = new Rectangle(0, ScrollBar.ARROW_BUTTON_HEIGHT, ScrollBar.ARROW_BUTTON_WIDTH, Math.Max(0, this.Height - 2 * ScrollBar.ARROW_BUTTON_HEIGHT));
			boxRect = VScrollBar.BoxRectangle(barRect, this.Value - this.Minimum, this.Maximum - this.Minimum, (int)this.PageStep);
		}

		/// <summary>
		/// Same as a click on the upper arrow button.
		/// </summary>
		public void InvokeTopButtonClick()
		{
			ScrollTo(ScrollEventType.SmallDecrement, this.Value - (int)this.LineStep);
		}

		/// <summary>
		/// Same as a click on the lower arrow button.
		/// </summary>
		public void InvokeBottomButtonClick()
		{
			ScrollTo(ScrollEventType.SmallIncrement, this.Value + (int)this.LineStep);
		}

		/// <summary>
		/// Moves Value to newValue, clamped to Minimum..Maximum less one page, and raises Scroll.
		/// </summary>
		private void ScrollTo(ScrollEventType type, int newValue)
		{
			int oldValue = this.Value;
			this.Value = Math.Max(this.Minimum, Math.Min(newValue, LastValue));
			OnScroll(new ScrollEventArgs(type, oldValue, this.Value, ScrollOrientation.VerticalScroll));
		}

		protected virtual void OnScroll(ScrollEventArgs e)
		{
			if (Scroll != null)
				Scroll(this, e);
		}

		protected virtual void OnScrolling(EventArgs e)
		{
			if (Scrolling != null)
				Scrolling(this, e);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			ReLayout();
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			VScrollBar.PaintBar(e.Graphics, decrementButtonRect, barRect, boxRect, incrementButtonRect, this.Enabled);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (boxRect == barRect)
				return;

			if (decrementButtonRect.Contains(e.Location))
				InvokeTopButtonClick();
			else if (incrementButtonRect.Contains(e.Location))
				InvokeBottomButtonClick();
			else if (boxRect.Contains(e.Location))
			{
				scrollBoxDragFlag = true;
				dragOffset = e.Y - boxRect.Top;
			}
			else if (barRect.Contains(e.Location))
			{
				if (e.Y < boxRect.Top)
					ScrollTo(ScrollEventType.LargeDecrement, this.Value - (int)this.PageStep);
				else
					ScrollTo(ScrollEventType.LargeIncrement, this.Value + (int)this.PageStep);
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!scrollBoxDragFlag)
				return;

			int value = this.Minimum + VScrollBar.PositionAt(barRect, boxRect, e.Y - dragOffset, this.Maximum - this.Minimum, (int)this.PageStep);
			if (value != this.Value)
			{
				this.Value = value;
				ReLayout();
				OnScrolling(EventArgs.Empty);
			}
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
