/*
 * Obsolete flags form of the news categories; Misc sits at bit 27, leaving bits 6 to 26 unused.
 */
using System;
using System.Xml.Serialization;

using BranoZa.Common;


namespace BranoZa.Common.News
{
    [Flags]
    [Obsolete]
    public enum NewsCategory : uint
    {
        Media = 1 << 0,
        Equipment = 1 << 1,
        Tool = 1 << 2,
        Software = 1 << 3,
        Material = 1 << 4,
        Education = 1 << 5,
        Misc = 1 << 27
    }
}
