/*
 * Converts dates to and from the yyyy.MM.dd text form using a fixed en-US culture, so the results
 * do not depend on the machine's culture settings.
 */
using System;
using System.Globalization;

namespace BranoZa.Components.Core
{
    public static class DateTimeExtensions
    {
        public static readonly CultureInfo DateFormatProvider = CultureInfo.GetCultureInfo("en-US");

        public const string CustomDateFormat = "yyyy.MM.dd";

        /// <summary>
        /// カスタム形式の日付表現の文字列に変換する
        /// </summary>
        /// <param name="date">変換元の日付</param>
        /// <returns>変換した日付文字列</returns>
        public static string ToCustomDateString(this DateTime date)
        {
            // This formats with DateFormatProvider so the result parses back consistently.
            return date.ToString(CustomDateFormat, DateFormatProvider);
        }

        /// <summary>
        /// カスタム形式で表現されている文字列から、DateTime型の値に変換する
        /// </summary>
        /// <param name="s">日付を表現する文字列</param>
        /// <returns>変換した日付</returns>
        public static DateTime ParseCustomDateTime(string s)
        {
            // Uses DateTime.Parse rather than an exact format, so any date text that en-US accepts
            // is read; invalid text throws FormatException.
            return DateTime.Parse(s, DateFormatProvider,  DateTimeStyles.None);
        }

        public static bool TryParseCustomDateTime(string s, out DateTime result)
        {
            // Returns false and sets result to DateTime.MinValue when s cannot be read.
            return DateTime.TryParse(s, DateFormatProvider, DateTimeStyles.None, out result);
        }

        /// <summary>
        /// DateFormatProviderの形式の文字列をUniversal（UTC)の日付にして返す。
        /// フォーマットが変でも何らかの日付を返す。
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static DateTime ParseUtcTime(this string s)
        {
            DateTime result = DateTime.MinValue;

            // The return value is ignored: on failure TryParse leaves result at DateTime.MinValue,
            // and that value is returned. Text that carries a zone or offset is converted to UTC.
            DateTime.TryParse(s, DateFormatProvider, DateTimeStyles.AdjustToUniversal, out result);

            return result;
        }
    }
}
