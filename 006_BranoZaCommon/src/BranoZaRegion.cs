/*
 * Regions as single bits of a uint, so a set of regions is one mask built with bitwise OR.
 */
using System;

namespace BranoZa.Common
{
    [Flags]
    public enum BranoZaRegion : uint
    {
        /// <summary>
        /// Japan | Korea gives 1 + 4 = 5; test a region with HasFlag or a bitwise AND.
        /// </summary>
        Japan = 1 << 0,
        China = 1 << 1,
        Korea = 1 << 2,
        India = 1 << 3,
        OtherAsianCountries = 1 << 4,
        NorthAmerica = 1 << 5,
        Brazil = 1 << 6,
        OtherSouthAmericanCountries = 1 << 7,
        Oceania = 1 << 8,
        France = 1 << 9,
        Germany = 1 << 10,
        Italy = 1 << 11,
        Spain = 1 << 12,
        Russia = 1 << 13,
        OtherEuropeanCountries = 1 << 14,
        OtherAfricanCountries = 1 << 15,
        OtherMidEasternCountries = 1 << 16
    }
}
