/*
 * Turns an InkColor into a short label for display. Each named member gets exactly two characters,
 * with one-letter names padded by a trailing space.
 */
namespace BranoZa.Components.EventMail
{
  /// <summary>
  /// インク色名定義にメソッドを追加する
  /// </summary>
  public static class InkColorExtensions
  {
    public static string ToTwoLetterName(this InkColor color)
    {
      var twoLetters = "";
      switch (color)
      {
        case InkColor.Reserved: twoLetters = "??"; break;
        case InkColor.Black: twoLetters = "K "; break;
        case InkColor.Cyan: twoLetters = "C "; break;
        case InkColor.Magenta: twoLetters = "M "; break;
        case InkColor.Yellow: twoLetters = "Y "; break;
        case InkColor.LightCyan: twoLetters = "LC"; break;
        case InkColor.LightMagenta: twoLetters = "LM"; break;
        case InkColor.Orange: twoLetters = "Or"; break;
        case InkColor.Green: twoLetters = "Gr"; break;
        case InkColor.White: twoLetters = "W "; break;
        case InkColor.Gloss: twoLetters = "Gl"; break;
        case InkColor.MetallicSilver: twoLetters = "MS"; break;
        case InkColor.LightBlack: twoLetters = "LK"; break;
        case InkColor.Clear: twoLetters = "CL"; break;
        // A value outside the named members falls back to ToString, which gives its number and may
        // not be two characters long.
        default: twoLetters = color.ToString(); break;
      }
      return twoLetters;
    }
  }
}
