/*
 * Maps each ink color to a short label. Every listed color gets exactly two characters, with
 * one-letter codes padded by a trailing space so they line up. Colors without a case fall back to
 * the enum's ToString, which can be longer, or a number for undefined values.
 */
#region Using
#endregion

namespace BranoZa.InkColors
{
	public static class InkColorExtensions
	{
		public static string ToTwoLetterName(this InkColor color)
		{
			string result;
			switch (color)
			{
				case InkColor.Reserved:
					result = "??"; break;
				case InkColor.Black:
					result = "K "; break;
				case InkColor.Cyan:
					result = "C "; break;
				case InkColor.Magenta:
					result = "M "; break;
				case InkColor.Yellow:
					result = "Y "; break;
				case InkColor.LightCyan:
					result = "LC"; break;
				case InkColor.LightMagenta:
					result = "LM"; break;
				case InkColor.Orange:
					result = "Or"; break;
				case InkColor.Green:
					result = "Gr"; break;
				case InkColor.White:
					result = "W "; break;
				case InkColor.Gloss:
					result = "Gl"; break;
				case InkColor.MetallicSilver:
					result = "Mt"; break;
				case InkColor.LightBlack:
					result = "LK"; break;
				case InkColor.Cleaning:
					result = "CL"; break;
				case InkColor.Violet:
					result = "Vi"; break;
				case InkColor.FluoroYellow:
					result = "Fy"; break;
				case InkColor.FluoroPink:
					result = "Fp"; break;
				case InkColor.Primer:
					result = "Pr"; break;
				case InkColor.Red:
					result = "Re"; break;
				default:
					result = color.ToString(); break;
			}
			return result;
		}
	}
}
