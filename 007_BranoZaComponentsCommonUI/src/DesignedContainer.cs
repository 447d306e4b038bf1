/*
 * Builds a user control with a header label docked at the top, a footer label docked at the bottom
 * and a content panel between them. Controls returns the inner panel's collection, so children
 * added through this type go into the panel. UpdateLabelLayout computes each label's height from
 * its text, bar and rule settings. Every label update and every resize ends in UpdatePanelBounds,
 * which fits the panel into the space the labels leave.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace BranoZa.Components.CommonUI
{
	public class DesignedContainer : UserControl 
	{
		private enum LineType 
		{
			Top,
			Bottom
		}

		/// <summary>
		/// A label that paints an optional bar at its left, an optional rule of one or two lines
		/// along its top or bottom, and its text beside the bar. Its height is set from outside, by
		/// UpdateLabelLayout.
		/// </summary>
		private class DesignedPanelLabel : Control
		{
			private static readonly Rectangle DEFAULT_BAR_BOUNDS = new Rectangle(0, 0, 5, 16);
			/// <summary>
			/// These static pens and this brush are shared by every label instance.
			/// </summary>
			private static readonly Brush DEFAULT_BAR_BRUSH = new SolidBrush(Color.FromArgb(102, 102, 102));
			private static readonly Pen DEFAULT_LINE_PEN = new Pen(Color.FromArgb(204, 204, 204));
            private static readonly Pen DEFAULT_DLINE_PEN = new Pen(Color.FromArgb(242, 242, 242));

			private const int LINE_WIDTH = 1;
			private const int DEFAULT_LINE_MARGIN = 4;
            
            protected Rectangle barBounds = DesignedContainer.DesignedPanelLabel.DEFAULT_BAR_BOUNDS;
            protected Brush barBrush = DesignedContainer.DesignedPanelLabel.DEFAULT_BAR_BRUSH;
            protected Pen linePen = DesignedContainer.DesignedPanelLabel.DEFAULT_LINE_PEN;
            protected Pen linePen2 = DesignedContainer.DesignedPanelLabel.DEFAULT_DLINE_PEN;
            
			protected bool barVisible;
			protected LineType lineType;
			protected bool lineVisible;
			protected int lineWidth = LINE_WIDTH;
			protected int lineMargin = DEFAULT_LINE_MARGIN;

			[DefaultValue(false)]
			public bool BarVisible
			{
				get
				{
					return this.barVisible;
				}
				set
				{
					this.barVisible = value;
				}
			}

			[DefaultValue(false)]
			public bool LineVisible
			{
				get
				{
					return this.lineVisible;
				}
				set
				{
					this.lineVisible = value;
				}
			}

			/// <summary>
			/// Returns an empty rectangle when the bar is hidden, so UpdateLabelLayout then
			/// reserves no bar height.
			/// </summary>
			public Rectangle BarBounds
			{
				get
				{
					if (this.barVisible)
						return this.barBounds;
					else
						return Rectangle.Empty;
				}
			}

			public LineType LineType
			{
				get
				{
					return this.lineType;
				}
				set
				{
					this.lineType = value;
				}
			}

			public int LineWidth
			{
				get
				{
					return this.lineWidth;
				}
				set
				{
					this.lineWidth = value;
				}
			}

			public int LineMargin
			{
				get
				{
					return this.lineMargin;
				}
				set
				{
					this.lineMargin = value;
				}
			}
			
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				Rectangle bounds = this.ClientRectangle;
				// Shrinking by one makes Right and Bottom the last pixel column and row inside the
				// client area, so rules drawn there are visible.
				bounds.Width -= 1;
				bounds.Height -= 1;

				if (this.lineVisible)
				{
					if (this.lineWidth == 1)
					{
						Point p1 = Point.Empty;
						Point p2 = Point.Empty;
						if (this.lineType == LineType.Top)
						{
							p1 = bounds.Location;
							p2 = new Point(bounds.Right, bounds.Top);
						}
						else if (this.lineType == LineType.Bottom)
						{
							p1 = new Point(bounds.Left, bounds.Bottom);
							p2 = new Point(bounds.Right, bounds.Bottom);
						}
						e.Graphics.DrawLine(this.linePen, p1, p2);
					}
					else if (this.lineWidth == 2)
					{
						Point p1 = Point.Empty;
						Point p2 = Point.Empty;
						Point p3 = Point.Empty;
						Point p4 = Point.Empty;
						if (this.lineType == LineType.Top)
						{
							p1 = bounds.Location;
							p2 = new Point(bounds.Right, bounds.Top);
							p3 = new Point(bounds.Left, bounds.Top + 1);
							p4 = new Point(bounds.Right, bounds.Top + 1);
						}
						else if (this.lineType == LineType.Bottom)
						{
							p1 = new Point(bounds.Left, bounds.Bottom);
							p2 = new Point(bounds.Right, bounds.Bottom);
							p3 = new Point(bounds.Left, bounds.Bottom - 1);
							p4 = new Point(bounds.Right, bounds.Bottom - 1);
						}
						e.Graphics.DrawLine(this.linePen, p1, p2);
                        e.Graphics.DrawLine(this.linePen2, p3, p4);
					}
				}
				if (this.barVisible)
				{
					e.Graphics.FillRectangle(this.barBrush, this.barBounds);
				}
				using (StringFormat format = new StringFormat())
				{
					// Layout uses the barBounds field rather than BarBounds, so the text always
					// starts at x = 6 and is centered within 16 px, whether or not the bar is
					// shown.
					bounds.X = this.barBounds.Right + 1;
					bounds.Y = this.barBounds.Y;
					bounds.Width = bounds.Width - (this.barBounds.Width + 1);
					bounds.Height = this.barBounds.Height;
					format.LineAlignment = StringAlignment.Center;
					format.FormatFlags = StringFormatFlags.NoWrap;
					using (Brush brush = new SolidBrush(this.ForeColor))
					{
						e.Graphics.DrawString(this.Text, this.Font, brush, bounds, format);
					}
				}
			}
		}

		private class DesignedHeaderLabel : DesignedContainer.DesignedPanelLabel
		{
			public DesignedHeaderLabel()
			{
			}
		}

		private class DesignedFooterLabel : DesignedContainer.DesignedPanelLabel
		{
			public DesignedFooterLabel()
			{
			}
		}

		private DesignedContainer.DesignedHeaderLabel headerLabel;
		private DesignedContainer.DesignedFooterLabel footerLabel;
        private Panel panel;
		
		public DesignedContainer()
		{
			// The header shows the bar with a rule below it; the footer has no bar and a rule
			// above it. The panel's location is provisional until UpdatePanelBounds runs.
			this.headerLabel = new DesignedContainer.DesignedHeaderLabel();
			this.headerLabel.Dock = DockStyle.Top;
			this.headerLabel.BarVisible = true;
			this.headerLabel.LineVisible = true;
			this.headerLabel.LineType = LineType.Bottom;

			this.panel = this.CreatePanel();
			this.panel.Location = new Point(0, 34);
            this.panel.Margin = new System.Windows.Forms.Padding(0, 4, 0, 4);

			this.footerLabel = new DesignedContainer.DesignedFooterLabel();
			this.footerLabel.Dock = DockStyle.Bottom;
			this.footerLabel.BarVisible = false;
			this.footerLabel.LineVisible = true;
			this.footerLabel.LineType = LineType.Top;

            // These go through base.Controls because this type's Controls property points at the
            // panel.
            base.Controls.Add(this.panel);
            base.Controls.Add(this.headerLabel);
			base.Controls.Add(this.footerLabel);
		}

		public bool LineVisible
		{
			get
			{
				return this.headerLabel.LineVisible && 
					this.footerLabel.LineVisible;
			}
			set
			{
				this.headerLabel.LineVisible = value;
				this.footerLabel.LineVisible = value;
				this.UpdateLabelLayout(this.headerLabel);
				this.UpdateLabelLayout(this.footerLabel);
			}
		}

		public int LineWidth
		{
			get
			{
				return this.headerLabel.LineWidth;
			}
			set
			{
				this.headerLabel.LineWidth = value;
				this.footerLabel.LineWidth = value;
				this.UpdateLabelLayout(this.headerLabel);
				this.UpdateLabelLayout(this.footerLabel);
			}
		}

		public bool BarVisible
		{
			get
			{
				// True only when both labels agree. The footer starts with BarVisible false, so
				// this reads false after construction even though the header bar is shown.
				return this.headerLabel.BarVisible && 
					this.footerLabel.BarVisible;
			}
			set
			{
				this.headerLabel.BarVisible = value;
				this.footerLabel.BarVisible = value;
				this.UpdateLabelLayout(this.headerLabel);
				this.UpdateLabelLayout(this.footerLabel);
			}
		}

        public Panel Panel
        {
            get
            {
                return this.panel;
            }
        }
			
		/// <summary>
		/// This hides the inherited member rather than overriding it, so code that holds the
		/// control as a UserControl or Control still reaches the outer collection.
		/// </summary>
		public ControlCollection Controls 
		{
			get
			{
				return this.panel.Controls;
			}
		}

		protected override void OnResize(EventArgs e) 
		{
			base.OnResize(e);
			this.UpdatePanelBounds();
		}

		private void UpdatePanelBounds()
		{
            int x = this.Padding.Left;
            // The panel sits 4 px below the header (its top margin) and takes the header's width.
            // For example, a client height of 200, a header of 21, a footer of 1, margins of 8 and
            // no padding give a height of 170.
            int y = headerLabel.Bottom + panel.Margin.Top;
            int width = headerLabel.Width;
            int height = this.ClientRectangle.Height - (headerLabel.Height + footerLabel.Height + panel.Margin.Vertical + this.Padding.Vertical);
            panel.Bounds = new Rectangle(x, y, width, height);
		}

		[RefreshProperties(RefreshProperties.All)]
		public string HeaderText
		{
			get
			{
				return this.headerLabel.Text;
			}
			set
			{
				this.headerLabel.Text = value;
				this.UpdateLabelLayout(this.headerLabel);
			}
		}

		[RefreshProperties(RefreshProperties.All)]
		public string FooterText
		{
			get
			{
				return this.footerLabel.Text;
			}
			set
			{
				this.footerLabel.Text = value;
				this.UpdateLabelLayout(this.footerLabel);
			}
		}

		private void UpdateLabelLayout(DesignedContainer.DesignedPanelLabel label)
		{
			int height = 0;
			// Before the label's handle exists the text is measured on a screen graphics instead.
			if (!label.IsDisposed && !string.IsNullOrEmpty(label.Text))
			{
				using (Graphics g = label.Created ? label.CreateGraphics() : Graphics.FromHwnd(IntPtr.Zero))
				{
					SizeF size = g.MeasureString(label.Text, label.Font);
					// The measured text height is truncated after adding 1: 15.2 px becomes 16.
					// Together with the 16 px bar and a width-1 rule with margin 4, the label's
					// height becomes 21.
					int measuredHeight = (int) (size.Height + 1);
					height = Math.Max(height, measuredHeight);
				}                    
			}
			height = Math.Max(height, label.BarBounds.Height);
			if (label.LineVisible)
			{
				// When there is no text and no bar, the rule alone sets the height, so the default
				// footer ends up 1 px tall; otherwise the margin and the rule width are added
				// below the content.
				height = height == 0 ? label.LineWidth : height + label.LineMargin + label.LineWidth;
			}
			label.Height = height;
			// The label's new height changes the space left for the panel, so the panel bounds are
			// recomputed, and Invalidate repaints the rule in its new place.
			this.UpdatePanelBounds();
			label.Invalidate();
		}

		[RefreshProperties(RefreshProperties.All)]
		public override Font Font 
		{
			get
			{
				return base.Font;
			}
			set
			{
				base.Font = value;
				this.headerLabel.Font = value;
				this.footerLabel.Font = value;
			}
		}

		public Color HeaderForeColor 
		{
			get
			{
				return this.headerLabel.ForeColor;
			}
			set
			{
				this.headerLabel.ForeColor = value;
			}
		}

		public Color FooterForeColor 
		{
			get
			{
				return this.footerLabel.ForeColor;
			}
			set
			{
				this.footerLabel.ForeColor = value;
			}
		}
		
		/// <summary>
		/// This runs from the base constructor before any derived constructor body, so an override
		/// may return a Panel subclass but sees derived fields not yet set by a constructor.
		/// </summary>
		protected virtual Panel CreatePanel()
		{
			return new Panel();
		}
	}
}
