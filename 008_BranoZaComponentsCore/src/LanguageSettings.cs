using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// The language the program shows, and the further languages asked of servers.
    /// </summary>
    public sealed class LanguageSettings : Setting
    {
        const string XML_LANGUAGESETTINGS_NODE = "LanguageSettings";
        const string XML_CULTURE_NODE = "CultureInfo";
        const string XML_ADDEDCULTURE_NODE = "AddedCulture";

        public LanguageSettings()
            : base(XML_LANGUAGESETTINGS_NODE)
        {
            // The property initializer has already created the list, so Reset can clear it.
            // Defaults are "en" and no added cultures.
            Reset();
        }

        public CultureInfo CultureInfo { get; set; }

        public List<CultureInfo> AddedCultureInfos { get; private set; } = new List<CultureInfo>();

        /// <summary>
        /// A culture name that does not exist keeps the value already held.
        /// </summary>
        public override void Load(XmlNode node)
        {
            XmlNode cultureNode = node.SelectSingleNode(XML_CULTURE_NODE);
            // A missing node or empty text gives null, which keeps the culture already held.
            CultureInfo culture = ToCulture(cultureNode?.InnerText);
            if (culture != null)
            {
                CultureInfo = culture;
            }
            // The added list is replaced, not merged. It is cleared even when the file has none,
            // unknown names are dropped, and duplicates are kept.
            AddedCultureInfos.Clear();
            foreach (XmlNode added in node.SelectNodes(XML_ADDEDCULTURE_NODE))
            {
                culture = ToCulture(added.InnerText);
                if (culture != null)
                {
                    AddedCultureInfos.Add(culture);
                }
            }
        }

        public override XmlNode Save(XmlDocument document)
        {
            XmlElement element = document.CreateElement(XML_LANGUAGESETTINGS_NODE);
            // A null culture is written as empty text, which Load reads as "keep the current
            // culture".
            XmlIOHelper.AppendChild(element, XML_CULTURE_NODE, CultureInfo?.Name ?? string.Empty);
            foreach (CultureInfo culture in AddedCultureInfos)
            {
                XmlIOHelper.AppendChild(element, XML_ADDEDCULTURE_NODE, culture.Name);
            }
            return element;
        }

        public override void Reset()
        {
            CultureInfo = new CultureInfo("en");
            AddedCultureInfos.Clear();
        }

        private static CultureInfo ToCulture(string name)
        {
            try
            {
                // Only CultureNotFoundException is turned into null; any other exception passes to
                // the caller.
                return string.IsNullOrEmpty(name) ? null : new CultureInfo(name);
            }
            catch (CultureNotFoundException)
            {
                return null;
            }
        }
    }
}
