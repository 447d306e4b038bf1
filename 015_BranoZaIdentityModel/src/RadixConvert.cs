using System;
using System.Collections.Generic;

namespace BranoZa.IdentityModel
{
    /// <summary>
    /// Converts between integers and digit strings of a radix up to 36 (digits 0-9, then A-Z).
    /// </summary>
    internal static class RadixConvert
    {
        private const string Digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// With padding set, the result has at least the two digits that a byte takes in radix 36.
        /// </summary>
        internal static string ToString(int value, int radix, bool padding)
        {
            var s = string.Empty;
            do
            {
                s = Digits[value % radix] + s;
                value /= radix;
            }
            while (value > 0);

            return padding ? s.PadLeft(2, '0') : s;
        }

        internal static int ToInt32(string s, int radix)
        {
            var value = 0;
            foreach (var c in s.ToUpperInvariant())
            {
                var digit = Digits.IndexOf(c);
                if (digit < 0 || digit >= radix)
                    throw new FormatException(s);
                value = value * radix + digit;
            }
            return value;
        }

        /// <summary>
        /// Reads each pair of radix-36 digits as one byte; a last single digit is not a byte.
        /// </summary>
        internal static byte[] ToBinary(string s)
        {
            var bytes = new List<byte>();
            for (var i = 0; i + 1 < s.Length; i += 2)
            {
                bytes.Add((byte)ToInt32(s.Substring(i, 2), 36));
            }
            return bytes.ToArray();
        }
    }
}
