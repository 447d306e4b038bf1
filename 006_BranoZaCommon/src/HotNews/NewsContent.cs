/*
 * Holds one language's title, link address and source for a hot news article, and converts it to
 * and from a NewsContent element whose LanguageCode attribute is the culture name for the
 * language. LanguageCodeUtility's two lookup tables map between LanguageCode values and those
 * names in each direction, so a round trip needs the language in both tables. AddressVisited is
 * kept only in memory and is never written or read.
 */
using System;
using System.Diagnostics;
using System.Xml.Linq;

namespace BranoZa.Common.HotNews
{
    public class NewsContent
    {
        public const string NodeName = "NewsContent";

        public string Title { get; set; }
        public string Address { get; set; }
        public string Source { get; set; }
        public bool AddressVisited { get; set; }

        public NewsContent()
        {
            this.Title = "";
            this.Address = "";
            this.Source = "";
        }

        public XElement ToXElement(LanguageCode langCode)
        {
            XElement element;
            XAttribute att;

            XElement root = new XElement(NodeName);

            string langCodeString = LanguageCodeUtility.LanguageToCultureInfoNameList[langCode];
            att = new XAttribute("LanguageCode", langCodeString);
            root.Add(att);

            element = new XElement("Title", this.Title);
            root.Add(element);

            // Address is left out when empty, while Title and Source are always written, even when
            // empty.
            if (!String.IsNullOrEmpty(this.Address))
            {
                element = new XElement("Address", this.Address);
                root.Add(element);
            }

            element = new XElement("Source", this.Source);
            root.Add(element);

            return root;
        }

        /// <summary>
        /// Returns false, with Japanese as a placeholder language, when the LanguageCode attribute
        /// is absent; the fields are then left untouched.
        /// </summary>
        public bool Load(XElement root, out LanguageCode langCode)
        {
            XAttribute att = root.Attribute("LanguageCode");
            if (att == null)
            {
                langCode = LanguageCode.Japanese;
                return false;
            }
            else
            {
                langCode = LanguageCodeUtility.CultureInfoNameToLanguageList[att.Value];
            }


            this.Title = XmlLinqHelper.GetElementStringValue(root, "Title");

            this.Address = XmlLinqHelper.GetElementStringValue(root, "Address");

            this.Source = XmlLinqHelper.GetElementStringValue(root, "Source");

            return true;
        }

        /// <summary>
        /// A false Load result or any exception, including a failed lookup of an unknown culture
        /// name, yields null; an exception is traced and langCode is set to Japanese.
        /// </summary>
        public static NewsContent Create(XElement root, out LanguageCode langCode)
        {
            NewsContent content = new NewsContent();

            try
            {
                if (!content.Load(root, out langCode))
                {
                    content = null;
                }
            }
            catch (Exception ex)
            {
                Trace.Write(ex);
                langCode = LanguageCode.Japanese;
                content = null;
            }

            return content;
        }
    }
}
