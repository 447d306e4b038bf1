/*
 * List box that hands its vertical scrolling to a VScrollController, which owns a separate scroll
 * bar placed in the same parent as the list. The IVScrollControl methods report the scroll range
 * in items, with TopIndex as the current value. The list raises its update, value and layout
 * events when it is repainted, scrolled, selected, moved or laid out, so the controller can
 * resync. With the border option on, a one-pixel outline is drawn over the native painting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using WScrollBar = System.Windows.Forms.VScrollBar;


namespace BranoZa.Components.CommonUI
{
	public class ListBox : System.Windows.Forms.ListBox, IVScrollControl
	{
		//フィールド定義===============================================
		private VScrollController controller;
		private bool enableBranoZaBorder;
		private uint displayLineCount = 1;

		//コンストラクタ===============================================
		public ListBox()
		{
			this.controller = new VScrollController(this);
			this.ScrollAlwaysVisible = true;
			// The border option is switched on only when at least one of the four events has no
			// subscriber once the controller is built; otherwise the field stays false and
			// BorderStyle is left unchanged.
			if (this.VScrollUpdate == null || this.VScrollValueChange == null || this.VScrollLayoutChange == null || this.VScrollVisibleChange == null)
				this.EnableBranoZaBorder = true;
		}

		//プロパティ定義===============================================
		[DefaultValue(true)]
		public virtual bool EnableBranoZaBorder
		{
			get { return this.enableBranoZaBorder; }
			set
			{
				this.enableBranoZaBorder = value;
				this.BorderStyle = value ? BorderStyle.None : BorderStyle.Fixed3D;
			}
		}

		//Public メソッド定義==========================================
		#region IVScrollControl メンバ

		public event EventHandler VScrollUpdate;
		public event EventHandler VScrollValueChange;
		public event EventHandler VScrollLayoutChange;
		public event EventHandler VScrollVisibleChange;

		public int GetVScrollValue()
		{
			if (this.Items.Count > 0)
				return this.TopIndex;
			else
				return 0;
		}
		public int GetVScrollMinimum()
		{
			return 0;
		}
		/// <summary>
		/// An empty list still reports a range of 0 to 1; otherwise the maximum equals the item
		/// count, so 20 items give 20.
		/// </summary>
		public int GetVScrollMaximum()
		{
			if (this.Items.Count > 0)
				return this.Items.Count;
			else
				return 1;
		}
		public uint GetVScrollPageStep()
		{
			// The page size is the whole number of items that fit: a client height of 100 px with
			// 13 px items gives 7.
			if (this.Items.Count > 0)
				return (uint)(this.ClientRectangle.Height / this.ItemHeight);
			else
				return 1;
		}
		public uint GetVScrollLineStep()
		{
			return 1;
		}
		public void SetVScrollValue(int value)
		{
			this.TopIndex = value;
		}
		public void SetVScrollDisplayLineCount(uint count)
		{
			this.displayLineCount = count;
		}
		public bool SetVScrollValueByScrollEvent()
		{
			return false;
		}

		#endregion

		//Protected メソッド定義=======================================
		protected override void OnSelectedIndexChanged(EventArgs e)
		{
			base.OnSelectedIndexChanged(e);
			if (this.VScrollValueChange != null)
				this.VScrollValueChange(this, new EventArgs());
		}
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged(e);

			//スクロールバーに親がいたら外す
			if (this.controller.ScrollBar.Parent != null)
				this.controller.ScrollBar.Parent.Controls.Remove(this.controller.ScrollBar);

			//同じ親に追加する
			if (this.Parent != null)
				this.Parent.Controls.Add(this.controller.ScrollBar);
		}
		protected override void OnLocationChanged(EventArgs e)
		{
			base.OnLocationChanged(e);
			if (this.VScrollLayoutChange != null)
				this.VScrollLayoutChange(this, new EventArgs());
		}
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			this.SetVScrollDisplayLineCount((uint)(this.Height / this.ItemHeight));
			if (this.VScrollLayoutChange != null)
				this.VScrollLayoutChange(this, new EventArgs());
		}
		protected override void OnInvalidated(InvalidateEventArgs e)
		{
			base.OnInvalidated(e);
			if (this.VScrollUpdate != null)
				this.VScrollUpdate(this, new EventArgs());
		}
		protected override void WndProc(ref Message m)
		{
			// The base handler runs first, so a wheel scroll has already moved TopIndex, and a
			// paint message has already drawn the list before the border goes on top.
			base.WndProc(ref m);
			switch (m.Msg)
			{
				case 522:		//WM_MOUSEWHEEL
					if (this.VScrollValueChange != null)
						this.VScrollValueChange(this, new EventArgs());
					break;
				case 15:		//WM_PAINT
				case 8235:		//WM_REFLECT + WM_DRAWITEM
					if (this.EnableBranoZaBorder)
						this.DrawBranoZaBorder();
					break;
			}
		}

		protected virtual void DrawBranoZaBorder()
		{
			Color penColor = this.Enabled ? ColorPalette.Border.Enabled : ColorPalette.Border.Disabled;
			using (Graphics graphics = this.CreateGraphics())
				using (Pen borderPen = new Pen(penColor))
				{
					// One pixel comes off each size because DrawRectangle with a one-pixel pen
					// covers width + 1 pixels, which puts the outline on the last visible column
					// and row.
					Rectangle rect = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
					graphics.DrawRectangle(borderPen, rect);
				}
		}
	}
}
