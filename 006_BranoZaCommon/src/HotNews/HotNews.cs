/*
 * Represents a dated set of news articles for one area and converts it to and from a HotNews
 * element, with the version, area code and issue time as attributes, followed by one child per
 * article. Load reads the attributes it finds and appends every article that HotNewsArticle.Create
 * can build. Create wraps Load and returns null when any value fails to parse.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;


namespace BranoZa.Common.HotNews
{
    public class HotNews
    {
        /// <summary>
        /// Version stamped on every new instance; Load replaces it when the XML carries a non-empty
        /// Version attribute.
        /// </summary>
        public static readonly Version HotNewsVersion = new Version(1, 1, 1, 1);

        public Version Version { get; private set; }
        public AreaCode AreaCode { get; private set; }
        public DateTime IssueDateTime { get; private set; }

        public List<HotNewsArticle> HotNewsArticleList { get; private set; }


        public HotNews(AreaCode areaCode)
        {
            this.Version = HotNewsVersion;
            this.HotNewsArticleList = new List<HotNewsArticle>();
            this.AreaCode = areaCode;
        }

        /// <summary>
        /// Also stores issueTime in IssueDateTime as a side effect. The "s" format writes the time
        /// to the second with no time zone, so fractions of a second and any offset are dropped.
        /// </summary>
        public XElement ToXElement(DateTime issueTime)
        {
            XElement root = new XElement("HotNews");

            XAttribute att = new XAttribute("Version", this.Version);
            root.Add(att);

            att = new XAttribute("AreaCode", this.AreaCode);
            root.Add(att);

            this.IssueDateTime = issueTime;
            att = new XAttribute("IssueDateTime", this.IssueDateTime.ToString("s"));
            root.Add(att);

            foreach (HotNewsArticle article in this.HotNewsArticleList)
            {
                XElement elem = article.ToXElement();
                root.Add(elem);
            }

            return root;
        }

        /// <summary>
        /// Missing or empty attributes keep the current values. Articles are appended to the
        /// existing list instead of replacing it, so loading the same element twice on one instance
        /// holds every article twice. Articles whose Create returns null are skipped.
        /// </summary>
        public void Load(XElement root)
        {
            string valueString;
            valueString = XmlLinqHelper.GetAttributeStringValue(root, "Version");
            if (!String.IsNullOrEmpty(valueString))
            {
                this.Version = new Version(valueString);
            }

            valueString = XmlLinqHelper.GetAttributeStringValue(root, "AreaCode");
            if (!String.IsNullOrEmpty(valueString))
            {
                // Enum.Parse with ignoreCase true also accepts a number, so "aps" and "3" both
                // give APS; an unknown name throws, which Create turns into null.
                this.AreaCode = (AreaCode)Enum.Parse(typeof(AreaCode), valueString, true);
            }

            valueString = XmlLinqHelper.GetAttributeStringValue(root, "IssueDateTime");
            if (!String.IsNullOrEmpty(valueString))
            {
                this.IssueDateTime = DateTime.Parse(valueString);
            }

            var enumerable = (
                from node in root.Elements(HotNewsArticle.NodeName)
                select node);

            foreach (var node in enumerable)
            {
                HotNewsArticle article = HotNewsArticle.Create(node);

                if (article != null)
                {
                    this.HotNewsArticleList.Add(article);
                }
            }
        }

        public static HotNews Create(XElement element)
        {
            try
            {
                // DGJ is only the value kept when Load finds no AreaCode attribute.
                HotNews news = new HotNews(AreaCode.DGJ);
                news.Load(element);
                return news;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
