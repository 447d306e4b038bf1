/*
 * Maps ink-slot data bytes to InkColor values by splitting each byte into a high-nibble group and
 * a low-nibble index. The array overload calls the single-byte overload once per element. The
 * single-byte overload treats group 0xF separately and decides every other group by the index
 * alone.
 */
namespace BranoZa.Components.EventMail
{
  /// <summary>
  /// インク色名定義
  /// </summary>
  public static class InkColorDetector
  {
    public static InkColor[] Detect(byte[] data)
    {
      // The result has one entry per input byte, in the same order, so an empty array gives an
      // empty result.
      var inkColor = new InkColor[data.Length];
      for (int i = 0; i < data.Length; i++)
      {
        inkColor[i] = Detect(data[i]);
      }
      return inkColor;
    }

    public static InkColor Detect(byte data)
    {
      var inkcolor = InkColor.Reserved;
      // For example, 0xF8 gives group 0xF and index 0x8, which yields Clear, while 0x08 gives
      // White.
      var group = (byte)((data & 0xF0) >> 4);
      var index = (byte)((data & 0xF) >> 0);

      if (group == 0xF)
      {// クリアインク
        // In group 0xF, every index except 0x8 yields White.
        inkcolor = InkColor.White;
        switch (index)
        {
          case 0x8:
            inkcolor = InkColor.Clear;
            break;
        }
      }
      else
      {
        // The group value is ignored here, and indexes 0xC to 0xF fall to Reserved.
        switch (index)
        {
          case 0x0:
            inkcolor = InkColor.Black;
            break;
          case 0x1:
            inkcolor = InkColor.Cyan;
            break;
          case 0x2:
            inkcolor = InkColor.Magenta;
            break;
          case 0x3:
            inkcolor = InkColor.Yellow;
            break;
          case 0x4:
            inkcolor = InkColor.LightCyan;
            break;
          case 0x5:
            inkcolor = InkColor.LightMagenta;
            break;
          case 0x6:
            inkcolor = InkColor.Orange;
            break;
          case 0x7:
            inkcolor = InkColor.Green;
            break;
          case 0x8:
            inkcolor = InkColor.White;
            break;
          case 0x9:
            inkcolor = InkColor.Gloss;
            break;
          case 0xA:
            inkcolor = InkColor.MetallicSilver;
            break;
          case 0xB:
            inkcolor = InkColor.LightBlack;
            break;
          default:
            inkcolor = InkColor.Reserved;
            break;
        }
      }

      return inkcolor;
    }
  }

  /// <summary>
  /// インク色名定義
  /// </summary>
  public enum InkColor
  {
    /// <summary>
    /// Because Reserved is the first member, default(InkColor) is Reserved.
    /// </summary>
    Reserved,

    Black,
    Cyan,
    Magenta,
    Yellow,
    LightCyan,
    LightMagenta,
    Orange,
    Green,
    White,
    Gloss,
    MetallicSilver,
    LightBlack,
    Clear,
  }
}
