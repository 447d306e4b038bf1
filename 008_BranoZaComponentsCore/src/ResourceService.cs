using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using BranoZa.Common;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The program's texts and images, read from the language files
    /// "WelsalioBranoZa.&lt;culture&gt;.resources" in the language folder.
    /// </summary>
    public static class ResourceService
    {
        private const string FILE_PREFIX = "WelsalioBranoZa.";
        private const string FILE_EXTENSION = ".resources";
        private const string DEFAULT_CULTURE = "en";

        private static string languageDirectory = string.Empty;
        private static ResourceSet currentResources;
        private static ResourceSet defaultResources;

        /// <summary>
        /// The cultures that have a language file, found by InitializeService.
        /// </summary>
        public static CultureInfo[] SupportedCultures { get; private set; } = new CultureInfo[0];

        /// <summary>
        /// The loaded language's culture name, e.g. "en": DocumentLibrary compares its translations'
        /// cultures with it.
        /// </summary>
        public static string CurrentLanguage { get; private set; } = string.Empty;

        public static void InitializeService(string directory)
        {
            languageDirectory = directory;
            SupportedCultures = !Directory.Exists(directory) ? new CultureInfo[0] :
                Directory.GetFiles(directory, FILE_PREFIX + "*" + FILE_EXTENSION)
                .Select(path => ToCulture(Path.GetFileName(path)))
                .Where(culture => culture != null)
                .ToArray();
            defaultResources = Open(DEFAULT_CULTURE);
            currentResources = defaultResources;
        }

        public static bool IsSupportedCulture(CultureInfo cultureInfo)
        {
            return cultureInfo != null && SupportedCultures.Any(culture => culture.Name == cultureInfo.Name);
        }

        /// <summary>
        /// Texts missing from the language keep the English ones.
        /// </summary>
        public static void LoadLanguageResources(string cultureName)
        {
            currentResources = Open(cultureName) ?? defaultResources;
            CurrentLanguage = cultureName;
        }

        /// <summary>
        /// An unknown key gives an empty string.
        /// </summary>
        public static string GetString(string key)
        {
            return (GetObject(key) as string) ?? string.Empty;
        }

        public static Bitmap GetBitmap(string key)
        {
            return GetObject(key) as Bitmap;
        }

        private static object GetObject(string key)
        {
            return currentResources?.GetObject(key) ?? defaultResources?.GetObject(key);
        }

        private static ResourceSet Open(string cultureName)
        {
            string path = Path.Combine(languageDirectory, FILE_PREFIX + cultureName + FILE_EXTENSION);
            return File.Exists(path) ? new ResourceSet(path) : null;
        }

        private static CultureInfo ToCulture(string fileName)
        {
            string name = fileName.Substring(FILE_PREFIX.Length, fileName.Length - FILE_PREFIX.Length - FILE_EXTENSION.Length);
            try
            {
                return new CultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
