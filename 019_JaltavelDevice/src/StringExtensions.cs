using System.Globalization;

namespace Jaltavel.Device {
    public static class StringExtensions {
        /// <summary>
        /// Parses decimal text, or hexadecimal text with a 0x prefix. On failure value is left as
        /// it was and false is returned.
        /// </summary>
        public static bool TryParseNumberString(this string s, ref int value) {
            if (s == null) {
                return false;
            }
            int result;
            string text = s.Trim();
            bool ok = text.StartsWith("0x") || text.StartsWith("0X")
                ? int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out result)
                : int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
            if (ok) {
                value = result;
            }
            return ok;
        }
    }
}
