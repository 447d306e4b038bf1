/*
 * Does the same mapping as LanguageCodeUtility but for the Language enum: two static dictionaries
 * pair culture names with Language values, built once by the static initializer and used to turn
 * Language arrays into comma-separated names and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BranoZa.Common
{
    public static class LanguageUtility
    {
        /// <summary>
        /// Must stay declared above initialized; static field initializers run top to bottom, and
        /// locking a still-null object throws ArgumentNullException.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// The two dictionary fields below have no initializers, so the tables built here are not
        /// overwritten when later initializers run.
        /// </summary>
        private static bool initialized = InitializeDictionary();

        private static Dictionary<Language, string> languageToCultureInfoNameList;
        private static Dictionary<string, Language> cultureInfoNameToLanguageList;

        public static Dictionary<Language, string> LanguageToCultureInfoNameList
        {
            // Both properties expose the live dictionaries, not copies, so edits through them
            // change all later conversions.
            get { return languageToCultureInfoNameList; }
        }

        public static Dictionary<string, Language> CultureInfoNameToLanguageList
        {
            get { return cultureInfoNameToLanguageList; }
        }

        /// <summary>
        /// サーバの書式へ変換します。
        /// </summary>
        /// <param name="langList"></param>
        /// <returns></returns>
        public static string ToCommaSeparatedString(Language[] langList)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var v in langList)
            {
                // Each value must have an entry or KeyNotFoundException is thrown; e.g. [French,
                // Korean] becomes "fr,ko".
                var s = languageToCultureInfoNameList[v];
                stringBuilder.AppendFormat("{0},", s);
            }

            if (stringBuilder.Length > 0)
            {
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// サーバの書式から変換します。
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static Language[] ParseSeparatedString(string s)
        {
            var list = new List<Language>();
            if (string.IsNullOrEmpty(s))
            {
                return list.ToArray();
            }

            foreach (var v in s.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Names must match exactly, including case; "zh-TW" gives Chinese_Traditional,
                // while an unknown name such as "EN" throws KeyNotFoundException.
                Language t = cultureInfoNameToLanguageList[v];
                list.Add(t);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Public, but a second call returns at once because initialized is already true, so it
        /// cannot rebuild or reset the tables.
        /// </summary>
        public static bool InitializeDictionary()
        {
            lock (locker)
            {
                if( initialized )
                {
                    return true;
                }
                initialized = true;

                languageToCultureInfoNameList = new Dictionary<Language, string>();
                cultureInfoNameToLanguageList = new Dictionary<string, Language>();

                // Forethought 6種
                cultureInfoNameToLanguageList["ja"] = Language.Japanese;
                cultureInfoNameToLanguageList["en"] = Language.English;
                cultureInfoNameToLanguageList["zh-Hans"] = Language.Chinese_Simplified;
                cultureInfoNameToLanguageList["zh-Hant"] = Language.Chinese_Traditional;
                cultureInfoNameToLanguageList["fr"] = Language.French;
                cultureInfoNameToLanguageList["de"] = Language.German;

                // Signs 4種
                cultureInfoNameToLanguageList["it"] = Language.Italian;
                cultureInfoNameToLanguageList["ko"] = Language.Korean;
                cultureInfoNameToLanguageList["pt"] = Language.Portuguese;
                cultureInfoNameToLanguageList["es"] = Language.Spanish;

                // 逆変換用へコピー (Forethoughtに同じ値があるため)
                foreach (var pair in cultureInfoNameToLanguageList)
                {
                    // With the ten entries above each Language appears once, so no reverse key is
                    // overwritten.
                    languageToCultureInfoNameList[pair.Value] = pair.Key;
                }

                // サーバが受理出来る変換 (逆変換できないため)
                cultureInfoNameToLanguageList["zh-CN"] = Language.Chinese_Simplified;
                cultureInfoNameToLanguageList["zh-TW"] = Language.Chinese_Traditional;
            }
            return true;
        }

    }
}
