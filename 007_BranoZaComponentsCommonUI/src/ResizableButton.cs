/*
 * Draws a frame around another control plus a 3-pixel grip strip under it, and lets the user drag
 * that strip to change the control's height. It is not the content's container: assigning
 * ContentControl hooks the content's events and sizes this control to the content plus a 2-pixel
 * margin per side and the strip, and when the content gets a parent this control is added to that
 * same parent. OnLayout turns this control's Height back into the content's Height, while the
 * mouse handlers change Height during a drag, clamped by limits copied from the content.
 */
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// 컨텐츠를 확대/축소하는 버튼 (상)하단 높이조정
	/// </summary>
	public class ResizableButton : System.Windows.Forms.Control
	{
		/// <summary>
		/// Hit-test result kept in onMouseComponent; whereIsMouse only ever yields None or
		/// vResizeButton.
		/// </summary>
		private enum ContentComponent
		{
			None,
			widthResizeButton ,
			vResizeButton
		}
		
		/// <summary>
		/// Outline in client coordinates, one pixel smaller than the control so its right and
		/// bottom edges are drawn inside it.
		/// </summary>
		private System.Drawing.Rectangle	borderFrame;

		Control	contentControl;
		public Control ContentControl
		{
			get{return contentControl;}
			// The value must not be null, as the setter dereferences it at once. For content at
			// Top 50 and Height 100 this control gets Top 48 and Height 100 + 3 + 2 * 2 = 107.
			set
			{
				contentControl=value;
				contentControl.ParentChanged+=new EventHandler(contentControl_ParentChanged);
				contentControl.Layout += new LayoutEventHandler(contentControl_Layout);
				contentControl.SizeChanged+=new EventHandler(contentControl_SizeChanged);
				Top=contentControl.Top-contentControlMargin;//Outer Border
				Left=contentControl.Left-contentControlMargin;
				Width = contentControl.Width+2*contentControlMargin;
				Height = contentControl.Height+resizeButtonWidth+2*contentControlMargin;

				contentControl.LocationChanged+=new EventHandler(contentControl_LocationChanged);
			}
		}

		private void contentControl_SizeChanged(object sender, EventArgs e)
		{			
			// During a drag Height is the source and OnLayout pushes it into the content, so the
			// content's size is not copied back until the mouse is released.
			if (isMouseDown == false)
			{
				Width = contentControl.Width+2*contentControlMargin;
				Height = contentControl.Height+resizeButtonWidth+2*contentControlMargin;
			}
		}

		private void contentControl_Layout(object sender, LayoutEventArgs e)
		{
			// Limits follow the content's MinimumSize and MaximumSize each time it lays out, and
			// until then the minimum height is 100. A zero (unset) or int.MaxValue limit becomes
			// int.MaxValue cut by two margins, the same as the field's starting value.
			minimum=contentControl.MinimumSize;
			maximum=contentControl.MaximumSize;

			if (maximum.Width==int.MaxValue || maximum.Width==0)
				maximum.Width=int.MaxValue - 2 * contentControlMargin;

			if (maximum.Height==int.MaxValue || maximum.Height==0)
				maximum.Height=int.MaxValue - 2 * contentControlMargin;
		}
		/// <summary>
		/// Keeps the frame 2 pixels up and left of the content whenever the content moves.
		/// </summary>
		private void contentControl_LocationChanged(object sender, EventArgs e)
		{
			Top=contentControl.Top-contentControlMargin;
			Left=contentControl.Left-contentControlMargin;
		}

		private void contentControl_ParentChanged(object sender, EventArgs e)
		{
			// Only the new parent receives this control; nothing here removes it from an earlier
			// one.
			if (contentControl.Parent != null)
			{
				contentControl.Parent.Controls.Add(this);//Border
			}
		}

		#region Const 리사이즈를 위한 버튼 폭 
		/// <summary>
		/// 리사이즈를 위한 버튼폭
		/// </summary>
		private const int resizeButtonWidth = 3;
		
		/// <summary>
		/// 컨텐츠 컨트롤과의 간격
		/// </summary>
		private const int contentControlMargin = 2;
		#endregion
	
		#region Define Rectangle 리사이징을 위한 사각형 정의
		/// <summary>
		/// contentControl과 붙어있는 리사이징 버튼영역
		/// </summary>
		private System.Drawing.Rectangle	vResizeButton;
		/// <summary>
		/// 실제 보이는 FillRect 영역
		/// </summary>
		private System.Drawing.Rectangle	vResizeButtonContent;
	
		#endregion

		#region Variable fields
		/// <summary>
		/// 마우스가 눌린 시점에서의 버튼의 사이즈
		/// </summary>
		private Size controlSizeWhenMouseDown;
		
		/// <summary>
		/// 버튼에 마우스가 눌려있는지 여부를 나타냄
		/// </summary>
		private bool isMouseDown;

		/// <summary>
		/// 현재 마우스에 포함된 버튼 멤버
		/// </summary>
		private ContentComponent onMouseComponent;

		/// <summary>
		/// 마우스가 눌린 시점에서의 마우스 위치
		/// </summary>
		private Point mousePointWhenMouseDown;
		#endregion

		#region Constructors
		/// <summary>
		/// 상하로 리사이즈가 가능한 버튼 생성자
		/// </summary>
		public ResizableButton()
		{
			InitializeComponent();
		}

		public ResizableButton(IContainer container) 
		{
			container.Add(this);
			InitializeComponent();
		}
		#endregion

		#region Constraints 최소 및 최대폭
		/// <summary>
		/// Height 100 holds until the content's first layout replaces both limits with its own
		/// MinimumSize and MaximumSize.
		/// </summary>
		private Size minimum = new Size(int.MaxValue, 100);

		Size maximum = new Size(int.MaxValue - 2 * contentControlMargin, int.MaxValue - 2 * contentControlMargin);
		#endregion
		
		#region Colors
		
		Color topGradColor=ColorPalette.Spliter.TopGrad;

		Color bottomGradColor=ColorPalette.Spliter.BottomGrad;

		Color pushedColor=ColorPalette.Spliter.Pushed;
		#endregion

		//___________________________________ 이벤트 정의 ______________________________
		#region Events
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			Graphics g = e.Graphics;
 
			using (Pen boderPen = new Pen(ColorPalette.DeviceListViewBorder))
			{
				g.DrawRectangle(boderPen ,  borderFrame);
				g.DrawRectangle(boderPen , vResizeButton);
			}
			
			if (onMouseComponent != ContentComponent.vResizeButton)
			{
				// Angle 90 runs the gradient from top to bottom of the strip; while the strip is
				// hovered or dragged it is filled flat with pushedColor instead.
				using (LinearGradientBrush brush = new LinearGradientBrush(vResizeButtonContent, topGradColor, bottomGradColor, 90f))
				{
					g.FillRectangle(brush , vResizeButtonContent );
				}
			}
			else
			{
				using (SolidBrush brush = new SolidBrush(pushedColor))
				{
					g.FillRectangle(brush , vResizeButtonContent );
				}
			}
		}
 
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);

			// Before ContentControl is set there is nothing to size.
			if (contentControl == null)
				return;

			//Border Rectangle
			borderFrame.X = 0;
			borderFrame.Y = 0;
			// For Height 107 the frame covers 0..106, the strip starts at Y 103 with height 3, its
			// fill at Y 104 with height 2, and the content height set below is 107 - 3 - 4 = 100,
			// matching what the setter derived.
			borderFrame.Width = this.Width - 1;
			borderFrame.Height = this.Height - 1 ;
			
			vResizeButton.X = 0;
			vResizeButton.Y = this.Height - resizeButtonWidth - 1 ;
			vResizeButton.Width = contentControl.Width+2*contentControlMargin - 1; 
			vResizeButton.Height = resizeButtonWidth;

			//Spliter 표시 부위 사각형
			vResizeButtonContent.X = vResizeButton.X+1;
			vResizeButtonContent.Y = vResizeButton.Y+1;
			vResizeButtonContent.Width = vResizeButton.Width-1 ;
			vResizeButtonContent.Height = vResizeButton.Height-1;
			
			#region layout 결정
			// Setting the content height raises its SizeChanged; outside a drag that handler
			// derives this Height from it again and gets the same value.
			contentControl.Height	=this.Height - vResizeButton.Height - 2 * contentControlMargin; 
			#endregion
			
			Refresh();
		}

		/// <summary>
		/// 마우스가 있는 부위를 판단하여 해당하는 부위를 리턴함
		/// </summary>
		private ContentComponent whereIsMouse(Point location)
		{
			if (vResizeButton.Contains(location))
				return ContentComponent.vResizeButton;

			return ContentComponent.None;
		}

		/// <summary>
		/// 마우스가 눌러진 구성원을 mousePointWhenClick 위치로 이동시킴
		/// </summary>
		private void MoveButton(ContentComponent component, Point mousePoint, Point mousePointWhenMouseDown)
		{
			if (component == ContentComponent.vResizeButton)
			{
				// Height follows the pointer's vertical travel since the press, applied to the
				// size recorded at press time, so each move gives an absolute height rather than
				// adding up steps. Pressed at Y 104 with Height 107, moving to Y 54 gives 57,
				// below the floor of 100 + 3 + 4 = 107, so Height stays 107.
				int newHeight = controlSizeWhenMouseDown.Height + mousePoint.Y - mousePointWhenMouseDown.Y;

				if (newHeight < (minimum.Height + resizeButtonWidth + 2 * contentControlMargin ))
				{
					Height=minimum.Height + resizeButtonWidth + 2 * contentControlMargin;
				}
				else if (newHeight - resizeButtonWidth - 2 * contentControlMargin > maximum.Height)
				{
					Height = maximum.Height + resizeButtonWidth + 2 * contentControlMargin;
				}
				else 
					Height = newHeight;
			}
		}

		protected override void OnMouseHover(EventArgs e)
		{
			base.OnMouseHover (e);
		}
 
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			
			// While pressed, onMouseComponent keeps the part chosen at press time, so the drag
			// goes on even when the pointer leaves the strip; when not pressed it tracks the
			// hover.
			if (this.isMouseDown)
			{
				if(onMouseComponent!=ContentComponent.None)
					MoveButton( onMouseComponent , e.Location , mousePointWhenMouseDown);
			}
			else
				onMouseComponent = whereIsMouse(e.Location);
 
			if (onMouseComponent==ContentComponent.None)
				Cursor = Cursors.Default;
			else
				Cursor = Cursors.HSplit;
 
			Refresh();
		}
 
		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
 
			// Clearing the part resets the strip fill and the cursor on the next paint.
			onMouseComponent = ContentComponent.None;
			Cursor = Cursors.Default;
 
			Refresh();
		}
 
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// A press outside the strip stores None, so moves do nothing until release.
			onMouseComponent			=	whereIsMouse(e.Location);

			mousePointWhenMouseDown		=	e.Location;
			controlSizeWhenMouseDown	=	this.Size;   
 
			isMouseDown = true;
			Refresh();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			// Release ends the drag; the part under the pointer is picked up again on the next
			// move.
			isMouseDown = false;
			Refresh();
		}
		#endregion

		#region 구성 요소 디자이너에서 생성한 코드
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

		private System.ComponentModel.IContainer components;
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
