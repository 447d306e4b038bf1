/*
 * Ten languages given twice: Language as single-bit flags for sets, LanguageCode as array indices.
 */
using System;


namespace BranoZa.Common
{
    // Bit masks for Language flags
    [Flags]
    public enum Language : uint
    {
        Japanese = 1 << 0,
        English = 1 << 1,
        Chinese_Simplified = 1 << 2,
        Chinese_Traditional = 1 << 3,
        French = 1 << 4,
        German = 1 << 5,
        Italian = 1 << 6,
        Korean = 1 << 7,
        Portuguese = 1 << 8,
        Spanish = 1 << 9,
    }

    // Indices for array
    public enum LanguageCode
    {
        /// <summary>
        /// Each index equals its flag's bit position, e.g. Korean is index 7 and flag 1 &lt;&lt; 7
        /// = 128, so both lists must keep one order.
        /// </summary>
        Japanese,
        English,
        Chinese_Simplified,
        Chinese_Traditional,
        French,
        German,
        Italian,
        Korean,
        Portuguese,
        Spanish
    }
}
