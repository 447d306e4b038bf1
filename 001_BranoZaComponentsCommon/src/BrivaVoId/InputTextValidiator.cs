using System.Text.RegularExpressions;

namespace BranoZa.Components.Common.BrivaVoId
{
    /// <summary>
    /// Format checks for what the user types into the ID and password forms.
    /// </summary>
    public static class InputTextValidiator
    {
        /// <summary>
        /// Same pattern as the customer information form's e-mail check.
        /// </summary>
        public static bool IsValidEmail(string text)
        {
            return Regex.IsMatch(text, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }

        /// <summary>
        /// The password must hold both letters and numbers; its length is checked by the caller.
        /// </summary>
        public static bool IsValidPasswordSpecV2(string text)
        {
            return Regex.IsMatch(text, "[A-Za-z]") && Regex.IsMatch(text, "[0-9]");
        }

        /// <summary>
        /// Only the RFC 3986 unreserved and reserved characters.
        /// </summary>
        public static bool IsValidPasswordCharactors(string text)
        {
            return Regex.IsMatch(text, @"^[A-Za-z0-9\-._~:/?#\[\]@!$&'()*+,;=]+$");
        }

        /// <summary>
        /// Printable ASCII without spaces, e.g. "SP-1".
        /// </summary>
        public static bool IsValidMibModelName(string text)
        {
            return Regex.IsMatch(text, @"^[\x21-\x7E]+$");
        }

        /// <summary>
        /// Letters and numbers only, e.g. "SI000123".
        /// </summary>
        public static bool IsValidSerialNumber(string text)
        {
            return Regex.IsMatch(text, "^[A-Za-z0-9]+$");
        }
    }
}
