/*
 * Culture helpers that map a neutral culture to a specific one and apply it to the current thread.
 * They also build short date strings with two-digit month and day fields from the current UI
 * culture's pattern.
 */
using System;
using System.Globalization;
using System.Threading;

namespace BranoZa.Components.Core
{
    public static class CultureInfoHelper
    {
        public static CultureInfo CreateSpecificCulture(CultureInfo cultureInfo)
        {
            // Precondition: only neutral cultures are accepted. A specific culture passed here,
            // and therefore also to SetCurrentThreadCulture, ends in a BranoZaException.
            if (!cultureInfo.IsNeutralCulture)
            {
                throw new BranoZaException(new ArgumentException("Curlture is not Neutral"));
            }
            // en, zh などの Neutral culture を使って、
            // ある程度決まった culture (specific culture) を生成します。
            CultureInfo specificCulture = null;
            // Chinese neutral cultures cannot be mapped by language alone, so the simplified names
            // map to zh-CN and the traditional names to zh-TW. Any other zh name leaves the result
            // null.
            if (cultureInfo.TwoLetterISOLanguageName == "zh")
            {
                if (cultureInfo.Name == "zh-CHS" || cultureInfo.Name == "zh-Hans")
                {
                    specificCulture = new CultureInfo("zh-CN");
                }
                else if (cultureInfo.Name == "zh-CHT" || cultureInfo.Name == "zh-Hant")
                {
                    specificCulture = new CultureInfo("zh-TW");
                }
            }
            else
            {
                specificCulture = CultureInfo.CreateSpecificCulture(cultureInfo.Name);
            }
            return specificCulture;
        }

        public static void SetCurrentThreadCulture(CultureInfo cultureInfo)
        {
            // A null from the Chinese branch falls back to the framework's own mapping of the same
            // name, and both culture and UI culture get the result.
            CultureInfo specificCulture = CreateSpecificCulture(cultureInfo) ?? CultureInfo.CreateSpecificCulture(cultureInfo.Name);
            Thread.CurrentThread.CurrentCulture = specificCulture;
            Thread.CurrentThread.CurrentUICulture = specificCulture;
        }

        public static string ToShortDateString(DateTime time)
        {
            var format = GetShortDatePattern(CultureInfo.CurrentUICulture);
            return time.ToString(format);
        }

        /// <summary>
        /// 標準の短縮日付形式を、適切な形に変更して返します。
        /// </summary>
        public static string GetShortDatePattern(CultureInfo ci)
        {
            var format = string.Empty;
            format = ci.DateTimeFormat.ShortDatePattern;
            // Only widens single-letter fields: a pattern such as yyyy/M/d becomes yyyy/MM/dd,
            // while a field already written as MM or dd is left as it is.
            if (!System.Text.RegularExpressions.Regex.IsMatch(format, "MM"))
            {
                format = format.Replace("M", "MM");
            }

            if (!System.Text.RegularExpressions.Regex.IsMatch(format, "dd"))
            {
                format = format.Replace("d", "dd");
            }

            return format;
        }
    }
}
