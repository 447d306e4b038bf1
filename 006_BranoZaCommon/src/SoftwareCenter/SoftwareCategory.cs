/*
 * Software categories as single-bit flags of a uint, combinable with OR; Misc uses bit 27, so Misc
 * alone is 134217728.
 */
using System;
using System.Xml.Serialization;

namespace BranoZa.Common.SoftwareCenter
{
    [Flags]
        public enum SoftwareCategory : uint
        {
            Plugin = 1 << 0,
            Templete = 1 << 1,
            Utility = 1 << 2,
            ColorLibrary = 1 << 3,
            Education = 1 << 4,
            DesignPattern = 1 << 5,
            Misc = 1 << 27
        }
}
