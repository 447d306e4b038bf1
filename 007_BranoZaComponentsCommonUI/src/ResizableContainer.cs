using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// The content component can be resizable up and down through the resize button
	/// </summary>
	public class ResizableContainer : System.Windows.Forms.Control
	{
		/// <summary>
		/// This control becomes the parent of ContentControl and reserves a 7 px strip below it as
		/// the drag handle.
		/// </summary>
		private enum ContentComponent
		{
			None,
			widthResizeButton ,
			heightResizeButton
		}
		#region Const resizable size.
		/// <summary>
		/// resizable size.
		/// </summary>
		private const int resizeButtonWidth = 7;
		#endregion

		#region Define Rectangle
		/// <summary>
		/// rectangular for reszing by mouse
		/// </summary>
		private System.Drawing.Rectangle	heightResizeButton;
		#endregion

		#region Variable fields
		/// <summary>
		/// Save button's size when mouse is down
		/// </summary>
		private Size controlSizeWhenMouseDown;
		
		/// <summary>
		/// Check if Mouse is Clicked down on a resizeable construct of the control 
		/// </summary>
		private bool isMouseDown;

		/// <summary>
		/// Save Resizeble Member that mouse points
		/// </summary>
		private ContentComponent onMouseComponent;

		/// <summary>
		/// Save button's position when mouse is down
		/// </summary>
		private Point mousePointWhenMouseDown;
		#endregion

		Control	contentControl;
		public Control ContentControl
		{
			get{return contentControl;}
			set
			{
				// The content must already have a parent. The parent is read before Remove clears
				// it, and this control takes the content's place there. It copies the content's
				// location, adds the strip to its height and hosts the content at (0, 0). Example:
				// content 200 x 80 gives a 200 x 87 container.
				contentControl=value;

				contentControl.Parent.Controls.Add(this);
				contentControl.Parent.Controls.Remove(contentControl);
				
				this.Location=contentControl.Location;
				this.Size = new Size(contentControl.Size.Width,contentControl.Size.Height+(isHeightResizable?resizeButtonWidth:0));
				Controls.Add(contentControl);

				// Limits are copied once here; later changes to the content's MinimumSize or
				// MaximumSize are not seen.
				minimum=contentControl.MinimumSize;
				maximum=contentControl.MaximumSize;

				contentControl.Location=new Point(0,0);
				contentControl.Resize+=new EventHandler(contentControl_Resize);
			}
		}
		private void contentControl_Resize(object sender, EventArgs e)
		{
			// Keeps the container matched to the content whenever the content resizes itself.
			this.Width=contentControl.Width;
			this.Height=contentControl.Height+(isHeightResizable?resizeButtonWidth:0);
		}

		#region Constructors
		public ResizableContainer()
		{
			/* This call is required by the Windows.Forms Designer. */
			InitializeComponent();
		}

		public ResizableContainer(IContainer container) 
		{
			container.Add(this);
			InitializeComponent();
		}
		#endregion

		#region Constraints(Minimum, Maximum)Buttons size constraints to specification
		private Size minimum = new Size(int.MaxValue , 100);
		
		private Size maximum = new Size(int.MaxValue , int.MaxValue );
		#endregion
	
		//* Layouts			: Buttons required for a construct layout	*//

		bool isHeightResizable=true;

		//___________________________________ Definition events ______________________________
		#region Events
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			
			Graphics g = e.Graphics;

			// Shaded only while the pointer is over the handle: solid gray while pressed, gray at
			// alpha 64 on hover.
			if (onMouseComponent == ContentComponent.heightResizeButton)
			{
				using(Brush brush = new SolidBrush(this.isMouseDown ? Color.Gray : Color.FromArgb(64,Color.Gray)))
					g.FillRectangle(brush , heightResizeButton );
			}

			using(Pen pen = new Pen(Color.Gray))
			{
				// Grip of three 9 px lines centered on the handle, at 1, 3 and 5 px below its top,
				// all inside the 7 px strip.
				Point pt= new Point(heightResizeButton.Width/2, heightResizeButton.Top);
				pt.Y+=1;
				Point pt1 = new Point(pt.X - 4, pt.Y);
				Point pt2 = new Point(pt.X + 4, pt.Y);
				g.DrawLine(pen , pt1 , pt2);
				pt1.Y += 2;
				pt2.Y += 2;
				g.DrawLine(pen , pt1 , pt2);
				pt1.Y += 2;
				pt2.Y += 2;
				g.DrawLine(pen , pt1 , pt2);
			}
			
		}
 
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout (levent);
			
			if (contentControl == null)
				return;
			// Content fills the width and all height above the strip, and the strip starts right
			// at the content's bottom.
			contentControl.Top=0;
			contentControl.Left=0;
			contentControl.Width=Width;
			contentControl.Height=Height - (isHeightResizable?resizeButtonWidth:0);

			heightResizeButton.X = 0;
			heightResizeButton.Y = contentControl.Bottom;
			heightResizeButton.Width = contentControl.Width;
			heightResizeButton.Height = resizeButtonWidth;			
		}

		/// <summary>
		/// 마우스가 있는 부위를 판단하여 해당하는 부위를 리턴함
		/// </summary>
		private ContentComponent whereIsMouse(Point location)
		{
			if (heightResizeButton.Contains( location) )
				return ContentComponent.heightResizeButton;

			return ContentComponent.None;
		}

		/// <summary>
		/// Make Member which is Pressed Move to Mouse Pos  when Mouse Clicked
		/// </summary>
		private void MoveButton(ContentComponent component, Point mousePoint, Point mousePointWhenMouseDown)
		{
			if(component == ContentComponent.heightResizeButton)
			{
				// Height at press plus vertical travel, kept between the content's minimum and
				// maximum height plus the strip. With the default minimum of 100 the container
				// stays at least 107 high.
				int newHeight = controlSizeWhenMouseDown.Height + mousePoint.Y - mousePointWhenMouseDown.Y;
				if (newHeight < (minimum.Height + resizeButtonWidth))
				{
					Height=minimum.Height + resizeButtonWidth;
				}
				else if (maximum.Height > 0 && newHeight - resizeButtonWidth > maximum.Height)
				{
					Height=maximum.Height + resizeButtonWidth; 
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

			// Once pressed, the part chosen at press keeps resizing even when the pointer leaves
			// the strip.
			if (isMouseDown)
			{
				//Mouse Button Pressed on any member of resize buttons
				if(onMouseComponent!=ContentComponent.None)//MouseButton press
					MoveButton( onMouseComponent , e.Location , mousePointWhenMouseDown);
			}
			else
				//Otherwise, mouse just pointed. 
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
 
			onMouseComponent = ContentComponent.None;
			Cursor = Cursors.Default;
 
			Refresh();
		}
 
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			onMouseComponent			=	whereIsMouse(e.Location);

			//Capture Information of Current Mouse Position by Click Event 
			this.mousePointWhenMouseDown =	e.Location;
			//Capture Information of Current Size by Click Event
			this.controlSizeWhenMouseDown =	this.Size;
 
			isMouseDown = true;
			Refresh();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp (e);
			//set Mouse Not Pressed
			isMouseDown = false;
			Refresh();
		}
		#endregion

		#region 구성 요소 디자이너에서 생성한 코드
		/// <summary>
		/// 겐내 사용되는 모든 리소스를 정리합니다.
		/// </summary>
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
