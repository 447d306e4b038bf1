using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	/// <summary>
	/// A simple subclass of PictureBox that supports button images depending on the button state.
	/// </summary>
	public class FourStateButton : PictureBox
	{
		/// <summary>
		/// Each state image may be null, and that state then draws nothing.
		/// </summary>
		private Image enabledImage;
		private Image disabledImage;
		private Image pressedImage;
		private Image hoveredImage;

		/// <summary>
		/// Creates a new FourStateButton.
		/// </summary>
        public FourStateButton()
            : base()
		{
			this.DoubleBuffered = true;
		}

		/// <summary>
		/// Image used when the button is enabled.
		/// </summary>
		public Image EnabledImage
		{
			get
			{
				return this.enabledImage;
			}

			set
			{
				this.enabledImage = value;
			}
		}

		/// <summary>
		/// Image used when the button is disabled.
		/// </summary>
		public Image DisabledImage
		{
			get
			{
				return this.disabledImage;
			}

			set
			{
				this.disabledImage = value;
			}
		}

		/// <summary>
		/// Image used when the mouse is pressed over the button.
		/// </summary>
		public Image PressedImage
		{
			get
			{
				return this.pressedImage;
			}

			set
			{
				this.pressedImage = value;
			}
		}

		/// <summary>
		/// Image used when the mouse is hovered over the button.
		/// </summary>
		public Image HoveredImage
		{
			get
			{
				return this.hoveredImage;
			}

			set
			{
				this.hoveredImage = value;
			}
		}

		/// <summary>
		/// Image used by the button.
		/// It depends on the status of the button at the moment.
		/// </summary>
		public new Image Image
		{
			// Checks in order: disabled, then pressed while the pointer is over the button, then
			// hovered, then enabled. The setter writes base.Image, which this getter never
			// returns.
			get
			{
				if (this.Enabled)
				{
					if (this.MouseIsOver)
					{
						if (this.MouseIsDown)
						{
							return this.pressedImage;
						}
						else
						{
							return this.hoveredImage;
						}
					}
					else
					{
						return this.enabledImage;
					}
				}
				else
				{
					return this.disabledImage;
				}
			}

			set
			{
				base.Image = value;
			}
		}

		/// <summary>
		/// TRUE if the mouse is over the button.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		private bool MouseIsOver
		{
			get
			{
                if(this.Parent == null)
                {
                    return false;
                }
				Rectangle r = this.Bounds;
				r.Inflate(-2, -2) ;
				// Uses an area 2 pixels inside the bounds on each side, so the pointer resting on
				// the edge does not count as hover.
				return (this.Parent.RectangleToScreen(r)).Contains(Control.MousePosition) ;
			}
		}
		/// <summary>
		/// TRUE if a mouse button is pressed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		private bool MouseIsDown 
		{
			get
			{
				// Any mouse button held anywhere counts, including a button held down elsewhere
				// while the pointer is dragged over.
				return Control.MouseButtons != MouseButtons.None;
			}
		}

        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public ToolTip ToolTip { get; set; }

        protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint(pe);
			// The base image and this state image are both drawn. The state image is drawn at the
			// control's origin without scaling.
			Image img = this.Image;
			if (img != null)
				pe.Graphics.DrawImageUnscaled(img, Point.Empty);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.Invalidate();
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// Invalidates on every move so the hover image shows right away. The leave handler
			// repaints once the pointer exits.
			this.Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			this.Invalidate();
		}

        /// <summary>
        /// Creates one ToolTip the first time it is needed. An empty Text leaves any earlier tip
        /// text unchanged.
        /// </summary>
        private void SetupToolTip()
        {
            if(this.ToolTip == null)
            {
                this.ToolTip = new ToolTip();

                this.ToolTip.AutomaticDelay = 5000;
                this.ToolTip.InitialDelay = 500;
                this.ToolTip.ReshowDelay = 500;
                this.ToolTip.ShowAlways = true;
            }

            if (!string.IsNullOrEmpty(this.Text))
            {
                this.ToolTip.SetToolTip(this, Text);
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }

            set
            {
                base.Text = value;
                this.SetupToolTip();
            }
        }
    }
}
