using System;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// VScrollBar2 for a text box, whose SetVScrollValue does nothing: the bar scrolls its
	/// TargetControl itself by the lines each step moved.
	/// </summary>
	public class VTextBoxScrollBar : VScrollBar2
	{
		private const int EM_LINESCROLL = 0x00B6;

		public Control TargetControl { get; set; }

		/// <summary>
		/// Value the target was last scrolled to during a drag.
		/// </summary>
		private int dragValue;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			dragValue = this.Value;
			base.OnMouseDown(e);
		}

		protected override void OnScrolling(EventArgs e)
		{
			ScrollTarget(this.Value - dragValue);
			dragValue = this.Value;
			base.OnScrolling(e);
		}

		protected override void OnScroll(ScrollEventArgs e)
		{
			ScrollTarget(e.NewValue - e.OldValue);
			base.OnScroll(e);
		}

		private void ScrollTarget(int lines)
		{
			if (lines != 0 && TargetControl != null && TargetControl.IsHandleCreated)
				Win32API.SendMessage(TargetControl.Handle, EM_LINESCROLL, IntPtr.Zero, (IntPtr)lines);
		}
	}
}
