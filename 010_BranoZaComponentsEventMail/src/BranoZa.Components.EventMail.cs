/*
 * Adds a string extension that is true for null, empty or whitespace-only strings.
 */
using System;
using System.Windows.Forms;

using BranoZa.Components.EventMail.Properties;



namespace BranoZa.Components.EventMail
{
    #region internal static class StringExtensions
    internal static class StringExtensions
    {
        internal static bool IsNullOrWhiteSpace(this String s)
        {
            // Null is checked before Trim, which would throw on null; "  " trims to empty, giving
            // true.
            return (s == null) ? true : String.IsNullOrEmpty(s.Trim());
        }
    }
    #endregion
}
