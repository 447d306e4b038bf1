/*
 * Translates LanguageCode values to culture-name strings and back through two static dictionaries
 * built once when the class is first used, and converts whole arrays to and from comma-separated
 * text. Several names can map to one code, but each code maps back to one name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BranoZa.Common
{
    public static class LanguageCodeUtility
    {
        /// <summary>
        /// Declared before initialized because static initializers run in text order; if it came
        /// after, the lock would be taken on null and throw.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// The initializer fills both dictionaries; they are declared below without initializers,
        /// and giving them one would run afterwards and discard the tables.
        /// </summary>
        private static bool initialized = InitializeDictionary();

        private static Dictionary<LanguageCode, string> languageToCultureInfoNameList;
        private static Dictionary<string, LanguageCode> cultureInfoNameToLanguageList;

        /// <summary>
        /// LanguageCode配列をサーバの書式へ変換します。
        /// </summary>
        /// <param name="langList"></param>
        /// <returns></returns>
        public static string ToCommaSeparatedString(LanguageCode[] langList)
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (var v in langList)
            {
                // A code without a mapping throws KeyNotFoundException; e.g. [Japanese,
                // Chinese_Simplified] gives "ja,zh-Hans", and an empty array gives "".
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
        /// サーバの書式から言語リストへ変換します。
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static LanguageCode[] ParseSeparatedString(string s)
        {
            var list = new List<LanguageCode>();
            if (string.IsNullOrEmpty(s))
            {
                return list.ToArray();
            }

            foreach (var v in s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Lookup is case-sensitive and throws KeyNotFoundException for an unknown name, so
                // "JA" fails; "zh-CN" and "zh-Hans" both parse to Chinese_Simplified.
                LanguageCode t = cultureInfoNameToLanguageList[v];
                list.Add(t);
            }

            return list.ToArray();
        }

        public static Dictionary<LanguageCode, string> LanguageToCultureInfoNameList 
        {
            // Returns the live dictionary, so changes made through it alter every later
            // conversion.
            get { return languageToCultureInfoNameList; }
        }

        public static Dictionary<string, LanguageCode> CultureInfoNameToLanguageList
        {
            get { return cultureInfoNameToLanguageList; }
        }

        private static bool InitializeDictionary()
        {
            lock (locker)
            {
                // The flag is set before the tables are filled, so a later call returns without
                // rebuilding them.
                if( initialized )
                {
                    return true;
                }
                initialized = true;

                languageToCultureInfoNameList = new Dictionary<LanguageCode, string>();
                cultureInfoNameToLanguageList = new Dictionary<string, LanguageCode>();

                // Forethought 6種
                cultureInfoNameToLanguageList["ja"] = LanguageCode.Japanese;
                cultureInfoNameToLanguageList["en"] = LanguageCode.English;
                cultureInfoNameToLanguageList["zh-Hans"] = LanguageCode.Chinese_Simplified;
                cultureInfoNameToLanguageList["zh-Hant"] = LanguageCode.Chinese_Traditional;
                cultureInfoNameToLanguageList["fr"] = LanguageCode.French;
                cultureInfoNameToLanguageList["de"] = LanguageCode.German;

                // Signs 4種
                cultureInfoNameToLanguageList["it"] = LanguageCode.Italian;
                cultureInfoNameToLanguageList["ko"] = LanguageCode.Korean;
                cultureInfoNameToLanguageList["pt"] = LanguageCode.Portuguese;
                cultureInfoNameToLanguageList["es"] = LanguageCode.Spanish;

                // 逆変換用へコピー (Forethoughtに同じ値があるため)
                foreach (var pair in cultureInfoNameToLanguageList)
                {
                    languageToCultureInfoNameList[pair.Value] = pair.Key;
                }

                // サーバが受理出来る変換 (逆変換できないため)
                cultureInfoNameToLanguageList["zh-CN"] = LanguageCode.Chinese_Simplified;
                cultureInfoNameToLanguageList["zh-TW"] = LanguageCode.Chinese_Traditional;
            }
            return true;
        }

    }
}
