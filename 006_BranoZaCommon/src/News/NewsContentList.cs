/*
 * Maps each Language to its News.NewsContent and converts the map to and from an XML string
 * wrapped in a NewsContentList element.
 */
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;


namespace BranoZa.Common.News
{
    public class NewsContentList : Dictionary<Language, NewsContent>
    {
        public const string NODE_NODE = "NewsContentList";

        public string ToXmlString()
        {
            XElement element = new XElement(NODE_NODE);

            foreach (var lang in Keys)
            {
                element.Add(this[lang].ToXElement(lang));
            }

            return element.ToString();
        }

        public static NewsContentList Create(string xml)
        {
            NewsContentList list = new NewsContentList();

            using (var reader = new StringReader(xml))
            {
                XDocument xdoc = XDocument.Load(reader);

                // Descendants finds NewsContentList elements at any depth, the root included, and
                // every direct child of each is tried; children that give null are skipped. A
                // repeated language makes Add throw ArgumentException, and malformed XML throws
                // from Load; neither is caught here.
                var elements = xdoc.Descendants(NODE_NODE).Elements()
                                    .Select(elem => elem);
                foreach (var child in elements)
                {
                    Language lang;
                    NewsContent content = NewsContent.Create(child, out lang);
                    if(content != null)
                    {
                        list.Add(lang, content);
                    }
                }
            }

            return list;
        }
    }
}
