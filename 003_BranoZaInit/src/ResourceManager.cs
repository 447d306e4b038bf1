/*
 * Picks one of three resource sets by the two-letter language of a culture: "ja" and "en" have
 * their own sets, and every other language uses DefaultResource. All three sets start null and the
 * culture starts unset, so they must be assigned before GetString is called.
 */
using System.Text;
using System.Resources;
using System.Globalization;

namespace BranoZaInit
{
    public static class ResourceManager
    {
        #region static members

        public static System.Resources.ResourceManager Resource_ja = null;
        public static System.Resources.ResourceManager Resource_en = null;
        public static System.Resources.ResourceManager DefaultResource = null;

        static System.Globalization.CultureInfo currentCultureInfo = null;

        public static CultureInfo CurrentCultureInfo
        {
            get { return currentCultureInfo; }
            set { currentCultureInfo = value; }
        }

        public static string GetString(string key, CultureInfo cultureInfo)
        {
            switch (cultureInfo.TwoLetterISOLanguageName)
            {
                case "ja":
                    return Resource_ja.GetString(key);
                case "en":
                    return Resource_en.GetString(key);
            }
            return DefaultResource.GetString(key);
        }

        public static string GetString(string key)
        {
            // This overload uses the culture stored by SetupCulture through CurrentCultureInfo.
            return GetString(key, currentCultureInfo);
        }

        #endregion

    }
}
