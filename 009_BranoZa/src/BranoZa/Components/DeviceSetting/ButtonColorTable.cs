/*
 * Base for button color sets: every entry starts as a system color, derived tables overwrite the
 * protected fields in their constructors, and callers can only read the four colors.
 */
using System.Drawing;

namespace BranoZa.Components.DeviceSetting
{
	public abstract class ButtonColorTable
	{
		protected Color backgroundGradientBegin = SystemColors.Control;
		protected Color backgroundGradientEnd = SystemColors.Control;
		protected Color font = SystemColors.ControlText;
		protected Color outline = SystemColors.ControlDark;

		protected ButtonColorTable() { }

		public Color BackgroundGradientBegin
		{
			get { return backgroundGradientBegin; }
		}

		public Color BackgroundGradientEnd
		{
			get { return backgroundGradientEnd; }
		}

		public Color Font
		{
			get { return font; }
		}

		public Color Outline
		{
			get { return outline; }
		}
	}
}
