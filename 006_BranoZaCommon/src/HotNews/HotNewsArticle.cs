/*
 * Represents one news article with an id, an opening time, category and mark codes, an optional
 * common URL and one content entry per language, and converts it to and from a HotNewsArticle
 * element. ToXElement writes the id as an attribute and the rest as child elements, with the
 * contents under a NewsContentList element built by NewsContent.ToXElement. Load reverses this,
 * and Create wraps Load and returns null on any failure, which lets HotNews skip the article.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Linq;

namespace BranoZa.Common.HotNews
{
    [DebuggerDisplay("ID={NewsArticleId}")]
    public class HotNewsArticle
    {
        public const string NodeName = "HotNewsArticle";

        // 記事ID
        public string NewsArticleId { get; set; }

        // ニュースの開始日時
        public DateTime OpeningDateTime { get; set; }


        // カテゴリ
        public string CategoryCodeList { get; set; }


        // 特殊マーク
        public string SpecialMarkCode { get; set; }


        // 共通URL
        public string CommonUrl { get; set; }

        // NewsContentリスト
        public Dictionary<LanguageCode, NewsContent> NewsContentList { get; private set; }

        public HotNewsArticle()
        {
            this.NewsContentList = new Dictionary<LanguageCode, NewsContent>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when code already has content, whereas Load
        /// overwrites an existing entry.
        /// </summary>
        public void AddContent(LanguageCode code, string title, string url, string source)
        {
            NewsContent content = new NewsContent
            {
                Title = title,
                Address = url,
                Source = source
            };
            this.NewsContentList.Add(code, content);
        }

        public XElement ToXElement()
        {
            XAttribute att;
            XElement element;

            XElement root = new XElement(NodeName);

            // 記事ID
            att = new XAttribute("NewsArticleId", this.NewsArticleId);
            root.Add(att);

            // 開始日時
            element = new XElement("OpeningDateTime", this.OpeningDateTime.ToString("s"));
            root.Add(element);

            // カテゴリ
            element = new XElement("CategoryCodeList", this.CategoryCodeList);
            root.Add(element);

            // 特殊マーク
            element = new XElement("SpecialMarkCode", this.SpecialMarkCode);
            root.Add(element);

            // 共通URL
            if (!String.IsNullOrEmpty(this.CommonUrl))
            {
                element = new XElement("CommonUrl", this.CommonUrl);
                root.Add(element);
            }

            // コンテンツ
            XElement contentListElement = new XElement("NewsContentList");
            root.Add(contentListElement);

            foreach (KeyValuePair<LanguageCode, NewsContent> pair in this.NewsContentList)
            {
                LanguageCode code = pair.Key;
                NewsContent content = pair.Value;
                XElement contentElement = content.ToXElement(code);
                contentListElement.Add(contentElement);
            }

            return root;
        }

        /// <summary>
        /// Reads the same names that ToXElement writes. OpeningDateTime keeps its current value
        /// when the element is missing or empty; DateTime.Parse accepts the "s" form, and a bad
        /// value throws out of Load.
        /// </summary>
        public void Load(XElement root)
        {
            this.NewsArticleId = XmlLinqHelper.GetAttributeStringValue(root, "NewsArticleId");

            string valueString = XmlLinqHelper.GetElementStringValue(root, "OpeningDateTime");
            if (!String.IsNullOrEmpty(valueString))
            {
                this.OpeningDateTime = DateTime.Parse(valueString);
            }

            this.CategoryCodeList = XmlLinqHelper.GetElementStringValue(root, "CategoryCodeList");

            this.SpecialMarkCode = XmlLinqHelper.GetElementStringValue(root, "SpecialMarkCode");

            this.CommonUrl = XmlLinqHelper.GetElementStringValue(root, "CommonUrl");

            XElement contentListElement = root.Element("NewsContentList");
            if (contentListElement != null)
            {
                foreach (var contentElement in contentListElement.Elements("NewsContent"))
                {
                    LanguageCode code;
                    NewsContent content = NewsContent.Create(contentElement, out code);
                    // Contents without a usable LanguageCode come back null and are dropped; a
                    // later entry for the same language replaces an earlier one.
                    if (content != null)
                    {
                        this.NewsContentList[code] = content;
                    }
                }
            }
        }

        public static HotNewsArticle Create(XElement element)
        {
            try
            {
                HotNewsArticle article = new HotNewsArticle();
                article.Load(element);
                return article;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
