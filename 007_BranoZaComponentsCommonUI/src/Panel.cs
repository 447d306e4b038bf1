/*
 * Scrolls a set of child controls vertically with a separate scroll bar instead of the built-in
 * AutoScroll: scrolling shifts every child's Location by the scroll delta. The bar starts in the
 * panel's own Controls and moves into the panel's parent as soon as there is one, so it sits
 * beside the panel at the parent's right edge and is not scrolled with the children. Size changes
 * of the parent, the panel or any child lead to SetPanelSize, which measures how far the children
 * reach and sets the bar's Maximum, LargeChange, size and place from that. Wheel input on the
 * panel or its parent, and the bar's Scroll event, all end in RelocateControls and then a repaint.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	public class Panel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Added to the bar's width and to the parent's height when SetPanelSize sizes the bar; at
		/// zero the bar is one arrow button wide and as tall as the parent.
		/// </summary>
		private Size vScrollBarInflateSize;
		/// <summary>
		/// ScrollBar 사이즈(조정값)
		/// </summary>
		public Size VScrollBarInflateSize
		{
			get { return vScrollBarInflateSize; }
			set{vScrollBarInflateSize = value;}
		}

		/// <summary>
		/// Added to the bar's position in the parent's coordinates: X shifts it from the parent's
		/// right edge minus the arrow width, Y is the bar's top.
		/// </summary>
		private Point vScrollBarLocationOffset;
		/// <summary>
		/// ScrollBar 위치(offset 값)
		/// </summary>
		public Point VScrollBarLocationOffset
		{
			get { return vScrollBarLocationOffset; }
			set { vScrollBarLocationOffset = value; }
		}

		private  VScrollBar vScrollBar = new VScrollBar();
		public Panel()
		{
			// AutoScroll is off because scrolling is done by moving the children; double buffering
			// reduces flicker on the repaint after each move.
			this.AutoScroll = false;
			this.DoubleBuffered = true;
		
			vScrollBar=new VScrollBar();
			vScrollBar.BringToFront();
			vScrollBar.Scroll += new ScrollEventHandler(Bar_Scroll);
			vScrollBar.WithContraryScrollBar = false;
			this.Controls.Add(vScrollBar);
		}

		protected override void OnParentChanged(System.EventArgs e)
		{
			base.OnParentChanged(e);

			// The bar leaves whatever container holds it (the panel itself at first) and joins the
			// new parent, and the parent's resize and wheel events are hooked at the same moment.
			if (vScrollBar.Parent != null)
			{
				vScrollBar.Parent.Controls.Remove(vScrollBar);
			}

			if (this.Parent != null)
			{
				this.Parent.Controls.Add(vScrollBar);
				this.Parent.SizeChanged += new System.EventHandler(Parent_SizeChanged);
				this.Parent.MouseWheel += new MouseEventHandler(Parent_MouseWheel);
			}
		}

		/// <summary>
		/// Every added child, the bar included while it is still here, reports size changes so the
		/// scroll range is recomputed.
		/// </summary>
		protected override void OnControlAdded(ControlEventArgs e)
		{
			base.OnControlAdded(e);
			e.Control.SizeChanged += new System.EventHandler(Control_SizeChanged);
		}

		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged (e);
			// SetPanelSize reads Parent.Width and Parent.Height, so it runs only once a parent
			// exists.
			if (this.Parent != null)
				SetPanelSize();
			this.Invalidate();
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			if (vScrollBar.IsScrollable == false)
				return;

			// One wheel notch of Delta 120 gives smallChange -20, moving the view up 20 pixels; a
			// negative Delta moves it down.
			const int MOUSE_WHEEL_CHANGE_RATIO = 6;
			int smallChange = -e.Delta / MOUSE_WHEEL_CHANGE_RATIO;

			// The step is clamped to the range: at Value 10 with Minimum 0, a step of -20 becomes
			// a move of -10 and Value 0; past DisplayMaximum the move likewise stops there.
			// Children move before Value changes because the move is worked out from the old
			// Value.
			if (vScrollBar.Value + smallChange < vScrollBar.Minimum)
			{
				RelocateControls(ScrollOrientation.VerticalScroll, vScrollBar.Minimum - vScrollBar.Value);
				vScrollBar.Value=vScrollBar.Minimum;
			}
			else if (vScrollBar.Value + smallChange > vScrollBar.DisplayMaximum)
			{
				RelocateControls(ScrollOrientation.VerticalScroll, vScrollBar.DisplayMaximum - vScrollBar.Value);
				vScrollBar.Value = vScrollBar.DisplayMaximum;
			}
			else
			{
				RelocateControls(ScrollOrientation.VerticalScroll, smallChange);
				vScrollBar.Value += smallChange;
			}
			
			this.Invalidate();
		}

		private void Parent_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.Parent == null)
				return;
			// Leaves a strip one arrow button wide at the parent's right, where SetPanelSize
			// places the bar; the new size then reaches SetPanelSize through OnSizeChanged.
			this.Size=new Size(this.Parent.Width-ScrollBar.ARROW_BUTTON_WIDTH,this.Parent.Height-ScrollBar.ARROW_BUTTON_HEIGHT);
		}

		private void Control_SizeChanged(object sender, System.EventArgs e)
		{
			if (this.Parent != null)
			{
				SetPanelSize();
				vScrollBar.Invalidate();
			}
		}

		private void Bar_Scroll(object sender, ScrollEventArgs e)
		{	
			// Only the other event types move the children, by NewValue minus OldValue.
			if (e.Type==ScrollEventType.EndScroll || e.Type==ScrollEventType.ThumbPosition) 
				return;

			RelocateControls(e.ScrollOrientation, e.NewValue - e.OldValue);
			this.Invalidate();
		}

		/// <summary>
		/// Same clamped wheel handling as OnMouseWheel, for wheel input that reaches the parent
		/// instead of the panel.
		/// </summary>
		private void Parent_MouseWheel(object sender, MouseEventArgs e)
		{
			if (vScrollBar.IsScrollable == false)
				return;

			const int MOUSE_WHEEL_CHANGE_RATIO = 6;
			int smallChange = -e.Delta / MOUSE_WHEEL_CHANGE_RATIO;

			if (vScrollBar.Value + smallChange < vScrollBar.Minimum)
			{
				RelocateControls(ScrollOrientation.VerticalScroll, vScrollBar.Minimum - vScrollBar.Value);
				vScrollBar.Value=vScrollBar.Minimum;
			}
			else if (vScrollBar.Value + smallChange > vScrollBar.DisplayMaximum)
			{
				RelocateControls(ScrollOrientation.VerticalScroll, vScrollBar.DisplayMaximum - vScrollBar.Value);
				vScrollBar.Value = vScrollBar.DisplayMaximum;
			}
			else
			{
				RelocateControls(ScrollOrientation.VerticalScroll, smallChange);
				vScrollBar.Value += smallChange;
			}
			
			this.Invalidate();
		}

		private bool IsScrollControl(Control control)
		{
			if (control == vScrollBar)
				return true;
			
			return false;
		}

		/// <summary>
		/// Shifts every child except the bar opposite to delta along one axis: delta 20 moves each
		/// child up 20 pixels, delta -20 moves them down.
		/// </summary>
		private void RelocateControls(ScrollOrientation scrollOrientation, int delta) 
		{
			if (scrollOrientation == ScrollOrientation.HorizontalScroll) 
			{
				foreach(Control control in this.Controls) 
				{
					if (!IsScrollControl(control))
						control.Location = new Point(control.Location.X - delta, control.Location.Y);
				}
			} 
			else 
			{
				foreach(Control control in this.Controls) 
				{
					if (!IsScrollControl(control))
						control.Location = new Point(control.Location.X, control.Location.Y - delta);
				}
			}
		}

		/// <summary>
		/// The extent starts as the panel's own 0..Width by 0..Height and grows to cover children
		/// placed beyond it. With Height 200 and children spanning Top -50 to Bottom 300, Maximum
		/// is 350 and LargeChange 200; with nothing outside the panel Maximum equals LargeChange,
		/// which IsScrollable reads as not scrollable.
		/// </summary>
		private void SetPanelSize()
		{ 
			//Panel에서 좌우,상하의 폭 얻기
			int left = 0, right = this.Width, top = 0, bottom = this.Height;

			//ScrollBar Y축 최대값 얻기
			foreach (Control control in this.Controls)
			{
				if (control == vScrollBar )
					continue;
				
				//--------------------- left ------------
				if (control.Left<left)
					left=control.Left;
				//--------------------- right -----------------
				if (control.Right>right)
					right=control.Right;
				//---------------------- top ----------------
				if (control.Top<top)
					top=control.Top;
				//--------------------- bottom ----------------
				if (control.Bottom>bottom)
					bottom=control.Bottom;
			}

			int vScrollMaximum = bottom - top;

			//vScrollBar
			vScrollBar.Maximum = vScrollMaximum;
			vScrollBar.LargeChange = this.Height;
			// Size and location are in the parent's coordinates, since the bar lives in the
			// parent.
			vScrollBar.Size=new Size(ScrollBar.ARROW_BUTTON_WIDTH+VScrollBarInflateSize.Width,Parent.Height+vScrollBarInflateSize.Height);

			vScrollBar.Location=new Point(Parent.Width-ScrollBar.ARROW_BUTTON_WIDTH+this.VScrollBarLocationOffset.X, VScrollBarLocationOffset.Y);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region 구성 요소 디자이너에서 생성한 코드
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// Panel
			// 
			this.ResumeLayout(false);

		}
		#endregion
	}
}
