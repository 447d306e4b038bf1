/*
 * Ink mode selections numbered 0 to 20 without gaps; the Max2 group (8–13) and Max3 group (14–19)
 * list the same six names in the same order, and Max3SixColors adds 20.
 */
namespace Jaltavel
{
    public enum SelectInkMode_Mode : int
    {
        Unknown = 0,
        FourColors = 1,
        WhiteMetal = 2,
        SixColors = 3,
        White = 4,
        Metal = 5,
        WhiteWhite = 6,
        PigmentFourColors = 7,
        Max2WhiteMetal = 8,
        Max2White = 9,
        Max2Metal = 10,
        Max2SevenColors = 11,
        Max2WhiteWhite = 12,
        Max2FourColors = 13,
        Max3WhiteMetal = 14,
        Max3White = 15,
        Max3Metal = 16,
        Max3SevenColors = 17,
        Max3WhiteWhite = 18,
        Max3FourColors = 19,
        Max3SixColors = 20
    }
}
