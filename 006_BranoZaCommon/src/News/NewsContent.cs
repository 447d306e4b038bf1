/*
 * Holds one language's title, link address with its visited flag, and source, and converts them to
 * and from a Content element whose Language attribute carries the Language enum name. The address
 * and the visited flag go through XmlLinqHelper's AddLinkElement and GetLinkElement as a pair.
 */
using System;
using System.Diagnostics;
using System.Xml.Linq;


namespace BranoZa.Common.News
{
    [Obsolete]
    public class NewsContent
    {
        #region Property
        public string Title { get; set; }
        public string Address { get; set; }
        public bool AddressVisited { get; set; }
        public string Source { get; set; }
        #endregion

        public XElement ToXElement(Language language)
        {
            XElement element = new XElement("Content",
                                    new XAttribute("Language", language));
            // Title and Source elements are left out when empty, so after a round trip Create
            // leaves those properties null.
            if (!String.IsNullOrEmpty(Title))
            {
                element.Add(new XElement("Title", Title));
            }

            XmlLinqHelper.AddLinkElement(element, "Address", Address, AddressVisited);

            if (!String.IsNullOrEmpty(Source))
            {
                element.Add(new XElement("Source", Source));
            }

            return element;
        }

        public static NewsContent Create(XElement element, out Language language)
        {
            NewsContent content = new NewsContent();

            try
            {
                // With no Language attribute, the method sets language to (Language)0 and returns
                // null straight from the try, without tracing.
                XAttribute att = element.Attribute("Language");
                if (att == null)
                {
                    language = (Language)0;
                    return null;
                }

                // Enum.Parse here is case-sensitive and also accepts a number; an unknown name
                // throws and is caught below, giving null.
                language = (Language)Enum.Parse(typeof(Language), att.Value);

                XElement node = element.Element("Title");
                if (node != null)
                {
                    content.Title = node.Value;
                }

                bool isVisited;
                string name;
                XmlLinqHelper.GetLinkElement(element, "Address", out name, out isVisited);
                content.Address = name;
                content.AddressVisited = isVisited;

                node = element.Element("Source");
                if (node != null)
                {
                    content.Source = node.Value;
                }
            }
            catch (Exception ex)
            {
                Trace.Write(ex);
                language = (Language)0;
                content = null;
            }

            return content;
        }
    }
}
