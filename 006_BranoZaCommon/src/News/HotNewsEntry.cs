/*
 * Carries an issue time, category and region flags and one content per Language, serialized to and
 * from a HotNewsEntry element. The flags are written as unsigned numbers, and the children are the
 * Content elements of News.NewsContent. Create returns null if any attribute fails to parse or a
 * language appears twice.
 */
using System;
using System.Diagnostics;
using System.Xml.Linq;


namespace BranoZa.Common.News
{
    [Obsolete]
    public class HotNewsEntry
    {
        public const string NODE_NAME = "HotNewsEntry";

        #region Property
        public DateTime IssueDateTime { get; set; }
        public NewsCategory CategoryFlag { get; set; }
        public BranoZaRegion RegionFlag { get; set; }
        public NewsContentList ContentList { get; set; }
        #endregion

        public XElement ToXElement()
        {
            // XAttribute writes IssueDateTime in XML Schema form, which DateTime.Parse reads back.
            // The flags are written as numbers, so a value with bits 1 and 4 set gives "5", and
            // Enum.Parse accepts that numeric string.
            XElement element = new XElement(NODE_NAME,
                                    new XAttribute("IssueDateTime", IssueDateTime),
                                    new XAttribute("CategoryFlag", (UInt32)CategoryFlag),
                                    new XAttribute("RegionFlag", (UInt32)RegionFlag));

            // ContentList must not be null here; Create always sets it before reading.
            foreach (var language in ContentList.Keys)
            {
                element.Add(ContentList[language].ToXElement(language));
            }

            return element;
        }

        public static HotNewsEntry Create(XElement element)
        {
            HotNewsEntry hne = new HotNewsEntry();
            hne.ContentList = new NewsContentList();

            try
            {
                XAttribute att = element.Attribute("IssueDateTime");
                if (att != null)
                {
                    hne.IssueDateTime = DateTime.Parse(att.Value);
                }

                att = element.Attribute("CategoryFlag");
                if (att != null)
                {
                    hne.CategoryFlag = (NewsCategory)Enum.Parse(typeof(NewsCategory), att.Value);
                }

                att = element.Attribute("RegionFlag");
                if (att != null)
                {
                    hne.RegionFlag = (BranoZaRegion)Enum.Parse(typeof(BranoZaRegion), att.Value);
                }

                // Every child element is tried. Children without a Language attribute return null
                // and are skipped, while a second content for the same language makes Add throw,
                // and the whole entry becomes null.
                foreach (var node in element.Elements())
                {
                    Language lang;
                    NewsContent ent = NewsContent.Create(node, out lang);
                    if (ent != null)
                    {
                        hne.ContentList.Add(lang, ent);
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
                hne = null;
            }

            return hne;
        }
    }
}
