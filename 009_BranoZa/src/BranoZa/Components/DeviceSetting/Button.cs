/*
 * Draws a WinForms button entirely by hand, using one of four swappable color tables chosen on
 * each paint. The choice depends on the enabled state, whether the cursor lies inside the button's
 * screen bounds, and whether any mouse button is held. When there is no text, OnPaint stretches
 * the image over a white surface. Otherwise it fills a vertical gradient, draws a border and
 * optional focus rings, and places the image and text side by side, centered. The default tables
 * are static instances shared by every button; each instance's fields start pointing at them and
 * can be replaced through the properties.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace BranoZa.Components.DeviceSetting
{
	public class Button : System.Windows.Forms.Button
	{
		#region Events

		/// <summary>
		/// Hides the base Paint event, which goes unraised because base.OnPaint is never called;
		/// this one is raised after OnPaint's own drawing, so handlers paint over the finished
		/// button.
		/// </summary>
		public new event PaintEventHandler Paint;

		#endregion

		#region Members...

		/// <summary>
		/// Shared focus decoration: the pen redraws the border in dark blue, and the two colors are
		/// the gradient ends of the inner rings.
		/// </summary>
		private static readonly Pen focusedOutlinePen = new Pen(Color.FromArgb(0, 60, 116));
		private static readonly Color focusedOutlineColor1 = Color.FromArgb(206, 231, 255);
		private static readonly Color focusedOutlineColor2 = Color.FromArgb(105, 130, 238);

		private static readonly ColorTableNormal normalTable = new ColorTableNormal();
		private static readonly ColorTableHot hotTable = new ColorTableHot();
		private static readonly ColorTableDisabled disabledTable = new ColorTableDisabled();
		private static readonly ColorTablePressed pressedTable = new ColorTablePressed();

		/// <summary>
		/// When true, a focused button gets the extra border, rings and dotted rectangle drawn in
		/// DrawBackground.
		/// </summary>
		private bool focusedLine = true;

		/// <summary>
		/// Nothing checks these for null, so a null table throws when the background or text is
		/// drawn in that state.
		/// </summary>
		protected ButtonColorTable normalColorTable = normalTable;
		protected ButtonColorTable hotColorTable = hotTable;
		protected ButtonColorTable disabledColorTable = disabledTable;
		protected ButtonColorTable pressedColorTable = pressedTable;

		#endregion

		#region Enhansed Paint...

		/// <summary>
		/// Disabled wins over mouse state. Pressed needs the cursor over the button as well as a
		/// held mouse button, so holding a button while the cursor is outside paints the normal
		/// table.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pevent)
		{
			// Image-only mode needs Text to be null or empty and an Image to be set; a button with
			// neither text nor image still gets the gradient and border.
			Rectangle rectangle = ClientRectangle;
			ButtonColorTable table = normalColorTable;

			//---> Determine the background color
			if (!Enabled)
				table = disabledColorTable;
			else if (MouseIsOver)
				if (MouseIsDown)
					table = pressedColorTable;
				else
					table = hotColorTable;
			//<--- Determine the background color

			if (String.IsNullOrEmpty(Text) && Image != null)
				DrawImageOnly(pevent.Graphics, rectangle);
			else
			{
				DrawBackground(pevent.Graphics, rectangle, table);
				DrawTextAndImage(pevent.Graphics, rectangle, table);
			}

			if (Paint != null)
				Paint(this, pevent);

		}

		/// <summary>
		/// Lays out image plus text as one row, centered horizontally in the area inset by 2, with
		/// each part centered vertically on its own. At 80x24 with no image and text measuring
		/// 30x14, the size becomes 31x15 and xMargin 45, and the empty image rect sits at (25,13),
		/// so the text starts at x 26 and y 2+2+1=5.
		/// </summary>
		private void DrawTextAndImage(Graphics g, Rectangle rectangle, ButtonColorTable table)
		{
			//---> Calculate the text bounds
			Rectangle textArea = rectangle;
			textArea.Inflate(-2, -2);

			int imageWidth = (Image == null) ? 0 : Image.Width;
			int imageHeight = (Image == null) ? 0 : Image.Height;
			SizeF tempF = g.MeasureString(Text, Font);
			// Adding 1 before truncating keeps the layout box at least as large as the measured
			// text.
			Size sizeOfText = new Size((int)(tempF.Width + 1), (int)(tempF.Height + 1));

			int wid = (imageWidth + sizeOfText.Width);
			int xMargin = 0;
			// If the content is wider than the area, the margin stays 0 and the row starts at the
			// left edge, overflowing to the right.
			if (textArea.Width > wid) xMargin = (textArea.Width - wid);

			int ht = 0;
			if (textArea.Height > imageHeight) ht = (textArea.Height - imageHeight);

			Rectangle imageRect = Rectangle.Empty;
			imageRect.Location = new Point(textArea.X + (xMargin / 2) + 1, textArea.Y + (ht / 2) + 1);
			// With no image the rectangle is empty, so its Right equals its X and the text starts
			// one pixel past the centered start point.
			imageRect.Size = (Image == null) ? Size.Empty : Image.Size;

			if (Image != null) g.DrawImage(Image, imageRect);
			//<--- Calculate the text bounds

			//---> Draw the Text
			RectangleF tBounds = (RectangleF)Rectangle.Empty;

			ht = 0;
			if (textArea.Height > sizeOfText.Height) ht = (textArea.Height - sizeOfText.Height);
			tBounds.Location = new PointF(imageRect.Right + 1, (textArea.Y + (ht / 2) + 1));
			tBounds.Size = sizeOfText;

			// The table's Font entry is a color, not a typeface.
			using (Brush textBrush = new SolidBrush(table.Font))
			{
				g.DrawString(Text, Font, textBrush, tBounds);
			}
			//<--- Draw the Text
		}

		/// <summary>
		/// Uses no color table and no focus decoration. It clears the surface to white and
		/// stretches the image over the whole client rectangle. While the cursor is over it, a
		/// half-transparent gray layer covers all but the outer pixel, darker while a mouse button
		/// is held.
		/// </summary>
		private void DrawImageOnly(Graphics g, Rectangle rectangle)
		{

			// Repeats the caller's check so the method stands on its own.
			if (Image == null) return;

			Rectangle imageRect = rectangle;


			g.Clear(Color.White);
			g.DrawImage(Image, imageRect);
			imageRect.Inflate(-1, -1);

			if (MouseIsOver)
				if (MouseIsDown)
					using (Brush pressedMask = new SolidBrush(Color.FromArgb(128, 128, 128, 128)))
						g.FillRectangle(pressedMask, imageRect);
				else
					using (Brush hotMask = new SolidBrush(Color.FromArgb(128, 192, 192, 192)))
						g.FillRectangle(hotMask, imageRect);
		}

		/// <summary>
		/// The gradient spans the full rectangle but fills only the area inset by 1. The area is
		/// then moved back to the original corner with width and height one less, because
		/// DrawRectangle covers width+1 pixels. At 80x24 the fill is (1,1,78,22) and the border
		/// (0,0,79,23) reaches the last column and row.
		/// </summary>
		private void DrawBackground(Graphics g, Rectangle rectangle, ButtonColorTable table)
		{
			Rectangle backgroundArea = rectangle;
			backgroundArea.Inflate(-1, -1);

			using (Brush background = new LinearGradientBrush(rectangle, table.BackgroundGradientBegin, table.BackgroundGradientEnd, LinearGradientMode.Vertical))
				g.FillRectangle(background, backgroundArea);

			backgroundArea.X--;
			backgroundArea.Y--;
			backgroundArea.Width++;
			backgroundArea.Height++;
			using (Pen border = new Pen(table.Outline))
				g.DrawRectangle(border, backgroundArea);

			if (focusedLine && Focused)
			{
				// Overdraws the normal border at the same rectangle in the focus color.
				g.DrawRectangle(focusedOutlinePen, backgroundArea);
				// While any mouse button is held the two gradient rings are left out, but the
				// dotted rectangle still lands at the same 2-pixel inset.
				if (!MouseIsDown)
				{
					// 枠内の２線
					using (Brush lgBrush = new LinearGradientBrush(backgroundArea, focusedOutlineColor1, focusedOutlineColor2, LinearGradientMode.Vertical))
					using (Pen p = new Pen(lgBrush))
					{
						backgroundArea.Inflate(-1, -1);
						g.DrawRectangle(p, backgroundArea);
						backgroundArea.Inflate(-1, -1);
						g.DrawRectangle(p, backgroundArea);
					}
				}
				else
				{
					// 枠内１線
					backgroundArea.Inflate(-2, -2);
				}
				// 内枠 点線
				using (Pen dotLine = new Pen(Brushes.Black))
				{
					dotLine.DashStyle = DashStyle.Dot;
					g.DrawRectangle(dotLine, backgroundArea);
				}
			}
		}

		#endregion

		#region override...

		protected override Size DefaultSize
		{
			get { return new Size(80, 24); }
		}

		#endregion

		#region Additional properties...

		/// <summary>
		/// Bounds are in parent coordinates, so they are converted to screen coordinates to compare
		/// with the cursor; a button without a parent never counts as hovered.
		/// </summary>
		private bool MouseIsOver => (Parent == null) ? false : Parent.RectangleToScreen(Bounds).Contains(MousePosition);

		/// <summary>
		/// Reads the global mouse state, so a button held anywhere, even over another control,
		/// counts as down.
		/// </summary>
		private bool MouseIsDown => (MouseButtons != MouseButtons.None);

		/// <summary>
		/// These are hidden from the property grid and not written by the designer, so they can
		/// only be set in code.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FocusedLine
		{
			get { return focusedLine; }
			set { focusedLine = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonColorTable NormalColorTable
		{
			get { return normalColorTable; }
			set { normalColorTable = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonColorTable HotColorTable
		{
			get { return hotColorTable; }
			set { hotColorTable = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonColorTable DisabledColorTable
		{
			get { return disabledColorTable; }
			set { disabledColorTable = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ButtonColorTable PressedColorTable
		{
			get { return pressedColorTable; }
			set { pressedColorTable = value; }
		}

		#endregion

		#region ColorTable...

		/// <summary>
		/// Normal, hot and pressed keep the base text color. Only the disabled table switches to
		/// gray text, and it uses a flat background with equal gradient ends.
		/// </summary>
		private class ColorTableNormal : ButtonColorTable
		{
			public ColorTableNormal()
			{
				backgroundGradientBegin = Color.FromArgb(0xFE, 0xFE, 0xFE);
				backgroundGradientEnd = Color.FromArgb(0xDA, 0xDA, 0xDA);
				outline = Color.FromArgb(0xB2, 0xB2, 0xB2);
			}
		}

		private class ColorTableHot : ButtonColorTable
		{
			public ColorTableHot()
			{
				backgroundGradientBegin = Color.FromArgb(0xF1, 0xF1, 0xF1);
				backgroundGradientEnd = Color.FromArgb(0xCD, 0xCD, 0xCD);
				outline = Color.FromArgb(0xB2, 0xB2, 0xB2);
			}
		}

		private class ColorTableDisabled : ButtonColorTable
		{
			public ColorTableDisabled()
			{
				backgroundGradientBegin = Color.FromArgb(0xF2, 0xF2, 0xF2);
				backgroundGradientEnd = Color.FromArgb(0xF2, 0xF2, 0xF2);
				font = SystemColors.GrayText;
				outline = Color.FromArgb(0xE5, 0xE5, 0xE5);
			}
		}

		private class ColorTablePressed : ButtonColorTable
		{
			public ColorTablePressed()
			{
				backgroundGradientBegin = Color.FromArgb(0xD9, 0xD9, 0xD9);
				backgroundGradientEnd = Color.FromArgb(0xCC, 0xCC, 0xCC);
				outline = Color.FromArgb(0x99, 0x99, 0x99);
			}
		}

		#endregion

	}
}
