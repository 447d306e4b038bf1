namespace BranoZa.InkColors
{
    /// <summary>
    /// Ink slot codes as sent by the device. The trailing comments give each color's abbreviation.
    /// </summary>
    public enum InkColor : int
    {
        /// <summary>
        /// A color that event mail cannot name.
        /// </summary>
        Unknown         = -1,
        /// <summary>
        /// Code 0 is reserved and is not used as a color.
        /// </summary>
        Reserved        = 0x00, // 予約済み（未使用）
        Black           = 0x01, // K
        Cyan            = 0x02, // C
        Magenta         = 0x03, // M
        Yellow          = 0x04, // Y
        LightCyan       = 0x05, // LC
        LightMagenta    = 0x06, // LM
        Orange          = 0x07, // Or
        Green           = 0x08, // G
        White           = 0x09, // W
        Gloss           = 0x0A, // GL
        MetallicSilver  = 0x0B, // MT
        LightBlack      = 0x0C, // LK
        Cleaning        = 0x0D, // ｸﾘｰﾆﾝｸﾞ
        Violet          = 0x0E, // V
        FluoroYellow    = 0x0F, // PF
        FluoroPink      = 0x10, // PP
        Primer          = 0x11, // PR
        Red             = 0x12, // R
    }
}
