/*
 * Converts between the Language enum, its individual bits and culture names, using two
 * dictionaries shared by every lookup method. Whichever of UserLanguageStringsToLanguages,
 * ToCultureInfo or ToLanguage runs first calls InitializeDictionary, and the others then reuse the
 * maps. ToList and ToLanguageFlag work only on bits and never touch the dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BranoZa.Common
{
    public static class LanguageExtension
    {
        /// <summary>
        /// Maps each supported Language to exactly one culture name, the first one registered for
        /// it.
        /// </summary>
        static Dictionary<Language, string> languageToCultureInfoNameList;
        /// <summary>
        /// Maps culture names to Language, including the region-style Chinese names as extra
        /// aliases.
        /// </summary>
        static Dictionary<string, Language> cultureInfoNameToLanguageList;

        /// <summary>
        /// Tests every declared Language value against the flag, so any value sharing a bit with it
        /// is listed; a zero-valued member never matches.
        /// </summary>
        public static List<Language> ToList(this Language languageFlag)
        {
            List<Language> list = new List<Language>();
            foreach (Language l in Enum.GetValues(typeof(Language)))
            {
                if ((l & languageFlag) != 0)
                {
                    list.Add(l);
                }
            }
            return list;
        }

        /// <summary>
        /// Languageの値(列挙型)の配列を累積し、Language型のビットフラグに変換する。
        /// </summary>
        /// <param name="languages">変換対象となるLanguage値の配列</param>
        /// <returns>Language型のビットフラグ</returns>
        public static Language ToLanguageFlag(this Language[] languages)
        {
            // Starting from zero means an empty array yields 0.
            Language languageFlag = (Language)0;
            foreach (Language l in languages)
            {
                languageFlag |= l;
            }
            return languageFlag;
        }

        /// <summary>
        /// プロパティで使用している辞書の初期化を行います。
        /// </summary>
        private static void InitializeDictionary()
        {
            languageToCultureInfoNameList = new Dictionary<Language, string>();
            cultureInfoNameToLanguageList = new Dictionary<string, Language>();

            cultureInfoNameToLanguageList.Add("ja", Language.Japanese);
            cultureInfoNameToLanguageList.Add("en", Language.English);
            cultureInfoNameToLanguageList.Add("zh-Hans", Language.Chinese_Simplified);
            cultureInfoNameToLanguageList.Add("zh-Hant", Language.Chinese_Traditional);
            cultureInfoNameToLanguageList.Add("fr", Language.French);
            cultureInfoNameToLanguageList.Add("de", Language.German);
            cultureInfoNameToLanguageList.Add("it", Language.Italian);
            cultureInfoNameToLanguageList.Add("ko", Language.Korean);
            cultureInfoNameToLanguageList.Add("pt", Language.Portuguese);
            cultureInfoNameToLanguageList.Add("es", Language.Spanish);

            // The reverse map is filled before the zh-CN and zh-TW aliases are added. Adding them
            // first would make Dictionary.Add throw on a duplicate Chinese_Simplified key, and
            // this order keeps ToCultureInfo returning zh-Hans and zh-Hant.
            foreach (KeyValuePair<string, Language> item in cultureInfoNameToLanguageList)
            {
                languageToCultureInfoNameList.Add(item.Value, item.Key);
            }

            cultureInfoNameToLanguageList.Add("zh-CN", Language.Chinese_Simplified);
            cultureInfoNameToLanguageList.Add("zh-TW", Language.Chinese_Traditional);
        }

        /// <summary>
        /// WindowsのAPIにより取得した言語設定の文字列配列から該当するLanguageの値の配列に変換する。
        /// </summary>
        /// <param name="userLanguages">WindowsのGetUserDefaultUILanguage関数で取得した現在の言語、もしくはGetUserPreferredUILanguages関数で取得した言語一覧</param>
        /// <returns>対象プラットフォームの言語に該当するLanguageの値の配列</returns>
        public static Language[] UserLanguageStringsToLanguages(string[] userLanguages)
        {
            List<Language> list = new List<Language>();

            // Checking one map is enough because InitializeDictionary always assigns both
            // together.
            if (languageToCultureInfoNameList == null)
            {
                InitializeDictionary();
            }

            if (userLanguages == null)
            {
                return list.ToArray();
            }

            foreach (string userLanguage in userLanguages)
            {
                // Only the text before the first ';' is looked up, so "ja;x" is treated as "ja".
                // Names not in the map, or differing in case, are dropped without error.
                string languageName = userLanguage.Split(new char[] { ';' })[0];
                Language l;
                if (cultureInfoNameToLanguageList.TryGetValue(languageName, out l))
                {
                    list.Add(l);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// LanguageからCultureInfoに変換します。
        /// </summary>
        public static CultureInfo ToCultureInfo(this Language language)
        {
            if (languageToCultureInfoNameList == null)
            {
                InitializeDictionary();
            }
            string name;
            // Only the single languages registered in InitializeDictionary convert. A combined
            // flag or any other value throws ArgumentException.
            if (!languageToCultureInfoNameList.TryGetValue(language, out name))
            {
                throw new ArgumentException("Not Support Language");
            }
            return new CultureInfo(name);
        }

        public static Language ToLanguage(this CultureInfo cultureInfo)
        {
            if (cultureInfoNameToLanguageList == null)
            {
                InitializeDictionary();
            }
            Language language;
            // The two-letter name is tried first so regional cultures map by language: fr-FR gives
            // "fr" and French. For zh-CN the two-letter "zh" is not registered, so the full Name
            // "zh-CN" is tried next and yields Chinese_Simplified.
            if (cultureInfoNameToLanguageList.TryGetValue(cultureInfo.TwoLetterISOLanguageName, out language))
            {
                return language;
            }
            if (cultureInfoNameToLanguageList.TryGetValue(cultureInfo.Name, out language))
            {
                return language;
            }

            throw new ArgumentException("Not Support CultureInfo");
        }

        public static List<Language> ToLanguageList(this List<CultureInfo> cultureInfoList)
        {
            List<Language> languageList = new List<Language>();
            // Stops with ToLanguage's ArgumentException at the first unsupported culture, so no
            // partial list is returned.
            foreach(CultureInfo cultureInfo in cultureInfoList)
            {
                Language language = cultureInfo.ToLanguage();
                languageList.Add(language);
            }
            return languageList;
        }
    }
}
