/*
 * Draws a heading or a plain line of text with its own painting instead of a standard label. The
 * Type property picks one of three styles and sets the font size. OnLayout forces the control
 * height to match the style on each layout pass. OnPaint draws the text, centred vertically, with
 * a small coloured bar to its left for the two heading styles, and any text change triggers a
 * repaint.
 */
using BranoZa.Components.Core;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.CommonUI
{
	public class Label : UserControl
	{
		public enum LabelType
		{
			Headline,
			SubHeadline,
			LineText
		}

		/// <summary>
		/// Fixed control heights for each style, applied by OnLayout; the horizontal constants
		/// below place the bar and the text in OnPaint.
		/// </summary>
		const int HEIGHT_Headline = 24;
		const int HEIGHT_SubHeadline = 18;
		const int HEIGHT_LineText = 14;
		const int PADDING_LEFT = 10;
		const int WIDTH_PREHEAD = 4;
		const int HEIGHT_PREHEAD_ADDITION = 2;
		const int PADDING_TEXTLEFT = 3;

		private LabelType type;
		public LabelType Type
		{
			get { return type; }
			set
			{
				type = value;
				// Both heading styles use 12-point text and LineText uses 10; OnPaint also reads
				// fontSize to size the bar.
				fontSize = (value == LabelType.Headline || value == LabelType.SubHeadline) ? 12 : 10;
				this.Font = new Font(this.Font.FontFamily, fontSize);
			}
		}

		private StringFormat strFormat = new StringFormat();
		private int fontSize = 10;

		private Color fontColor = ColorPalette.ThemeBlue;
		private Color preHeadColor = ColorPalette.ThemeBlue;

		public Label()
		{
			this.strFormat.Alignment = StringAlignment.Near;
			this.strFormat.LineAlignment = StringAlignment.Center;

			// Runs before any caller can set Type, so type is still Headline here and the font is
			// always 12; a later Type change updates fontSize and Font in the Type setter.
			switch (this.type)
			{
				case LabelType.Headline:
					fontSize = 12;
					break;
				case LabelType.SubHeadline:
					fontSize = 12;
					break;
				case LabelType.LineText:
					fontSize = 10;
					break;
				default:
					fontSize = 10;
					break;
			}

			this.Font = new Font(this.Font.FontFamily, fontSize);
		}

		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			e.Graphics.Clear(this.BackColor);

			// 文言
			Rectangle clientRect = new Rectangle(PADDING_LEFT + PADDING_TEXTLEFT + WIDTH_PREHEAD,
												 0,
												 this.DisplayRectangle.Width - PADDING_LEFT - PADDING_TEXTLEFT - WIDTH_PREHEAD,
												 this.Height);

			// 頭の青い線
			Rectangle preHeadRect = new Rectangle(PADDING_LEFT,
												  (this.Height - fontSize - HEIGHT_PREHEAD_ADDITION * 2) / 2,
												  WIDTH_PREHEAD,
												  fontSize + HEIGHT_PREHEAD_ADDITION * 2);

			// The text starts at x = 10 + 3 + 4 = 17, to the right of the bar. The bar is 4 px
			// wide and fontSize + 4 tall, centred vertically, so a Headline 24 px high with
			// 12-point text gets a 16 px bar at y = 4.
			using (SolidBrush fontBrush = new SolidBrush(fontColor))
				using (SolidBrush preHeadBrush = new SolidBrush(preHeadColor))
					switch (type)
					{
						case LabelType.Headline:
							e.Graphics.DrawString(this.Text, this.Font, fontBrush, clientRect, this.strFormat);
							e.Graphics.FillRectangle(preHeadBrush, preHeadRect);
							break;

						case LabelType.SubHeadline:
							e.Graphics.DrawString(this.Text, this.Font, fontBrush, clientRect, this.strFormat);
							e.Graphics.FillRectangle(preHeadBrush, preHeadRect);
							break;

						case LabelType.LineText:
							// LineText has no bar, so the text rectangle moves left to x = 5 and
							// spans the width less 10.
							clientRect = new Rectangle(PADDING_LEFT / 2, 0,
													   this.DisplayRectangle.Width - PADDING_LEFT, this.Height);
							e.Graphics.DrawString(this.Text, this.Font, fontBrush, clientRect, this.strFormat);
							break;
					}
		}

		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			switch (this.type)
			{
				case LabelType.Headline:
					this.Height = HEIGHT_Headline;
					break;
				case LabelType.SubHeadline:
					this.Height = HEIGHT_SubHeadline;
					break;
				case LabelType.LineText:
					this.Height = HEIGHT_LineText;
					break;
			}
		}
	}
}
