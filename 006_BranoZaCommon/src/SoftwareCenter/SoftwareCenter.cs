/*
 * Holds software catalogue entries with per-language text and converts them to and from XML. A
 * SoftwareInfoEntryList holds SoftwareInfoEntry items, and each entry holds a date, a category bit
 * flag, a thumbnail name and one SoftwareContent per Language in a SoftwareContentList. Saving
 * walks down through the ToXElement methods and loading walks down through the static Create
 * methods. Create returns null on failure, so the caller skips that item instead of aborting the
 * whole load. SoftwareCategoryExtensions converts between category lists and combined flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace BranoZa.Common.SoftwareCenter
{
    /// <summary>
    /// Software Contentクラス
    /// </summary>
    public class SoftwareContent
    {
        /// <summary>
        /// Software Contentのノード名定数
        /// </summary>
        public const string NODE_NODE = "SoftwareContent";

        /// <summary>
        /// ソフトウェア名を設定、取得します。
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// ソフトウェアのメーカー名を設定、取得します。
        /// </summary>
        public string ProviderName
        {
            get;
            set;
        }
        /// <summary>
        /// ソフトウェアのサブカテゴリ文字列を設定、取得します。
        /// </summary>
        public string SubCategory
        {
            get;
            set;
        }

        /// <summary>
        /// ソフトの説明文を設定、取得します。
        /// </summary>
        public string BriefText
        {
            get;
            set;
        }

        /// <summary>
        /// 価格を設定、取得します。
        /// </summary>
        public string Price
        {
            get;
            set;
        }

        public string ProductLinkAddress
        {
            get;
            set;
        }

        public bool ProductLinkAddressVisited
        {
            get;
            set;
        }

        public string VideoLinkAddress
        {
            get;
            set;
        }

        public bool VideoLinkAddressVisited
        {
            get;
            set;
        }
        /// <summary>
        /// Empty or null text fields produce no child element, and Create reads them back as null,
        /// so empty strings do not survive a round trip. XAttribute writes the Language value as
        /// its enum name.
        /// </summary>
        public XElement ToXElement(Language language)
        {
            XElement element = new XElement(NODE_NODE, new XAttribute("Language", language));

            if (!string.IsNullOrEmpty(Name))
            {
                element.Add(new XElement("Name", Name));
            }

            if (!string.IsNullOrEmpty(ProviderName))
            {
                element.Add(new XElement("ProviderName", ProviderName));
            }

            if (!string.IsNullOrEmpty(SubCategory))
            {
                element.Add(new XElement("SubCategory", SubCategory));
            }

            if (!string.IsNullOrEmpty(BriefText))
            {
                element.Add(new XElement("BriefText", BriefText));
            }

            if (!string.IsNullOrEmpty(Price))
            {
                element.Add(new XElement("Price", Price));
            }

            // A link element is written only when its address is non-empty, and it carries a
            // Visited attribute only when the flag is true.
            XmlLinqHelper.AddLinkElement(element, "ProductLinkAddress", ProductLinkAddress, ProductLinkAddressVisited);

            XmlLinqHelper.AddLinkElement(element, "VideoLinkAddress", VideoLinkAddress, VideoLinkAddressVisited);

            return element;
        }

        /// <summary>
        /// Returns null with language 0 when the Language attribute is missing or when any step
        /// throws, such as an unknown language name or a Visited value that bool.Parse rejects. The
        /// out parameter is assigned on every path.
        /// </summary>
        public static SoftwareContent Create(XElement element, out Language language)
        {
            SoftwareContent content = new SoftwareContent();
            try
            {
                XAttribute attr = element.Attribute("Language");
                if (attr == null)
                {
                    language = 0;
                    return null;
                }
                // Enum.Parse accepts either a member name or a numeric string.
                language = (Language)Enum.Parse(typeof(Language), attr.Value);

                content.Name = GetElementStringValue(element, "Name");
                content.ProviderName = GetElementStringValue(element, "ProviderName");
                content.SubCategory = GetElementStringValue(element, "SubCategory");
                content.BriefText = GetElementStringValue(element, "BriefText");
                content.Price = GetElementStringValue(element, "Price");

                Boolean visited;
                string linkAddress;
                XmlLinqHelper.GetLinkElement(element, "ProductLinkAddress", out linkAddress, out visited);
                content.ProductLinkAddress = linkAddress;
                content.ProductLinkAddressVisited = visited;

                XmlLinqHelper.GetLinkElement(element, "VideoLinkAddress", out linkAddress, out visited);
                content.VideoLinkAddress = linkAddress;
                content.VideoLinkAddressVisited = visited;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.Write(ex);
                language = 0;
                content = null;
            }
            return content;
        }

        /// <summary>
        /// Unlike XmlLinqHelper.GetElementStringValue, returns null rather than an empty string
        /// when the child is missing.
        /// </summary>
        private static string GetElementStringValue(XElement element, string name)
        {
            XElement e = element.Element(name);
            if (e != null)
            {
                return e.Value;
            }
            return null;
        }
    }

    /// <summary>
    /// SoftwareContentのリスト管理クラスです。
    /// </summary>
    public class SoftwareContentList : Dictionary<Language, SoftwareContent>
    {
        /// <summary>
        /// SoftwareContentListのノード名文字列の定数です。
        /// </summary>
        public const string NODE_NODE = "SoftwareContentList";

        /// <summary>
        /// インスタンスの現在の値を XML element に変換します。
        /// </summary>
        /// <returns>XML element</returns>
        public XElement ToXElement()
        {
            XElement element = new XElement(NODE_NODE);

            // Writes one child per key in dictionary enumeration order, passing the key so each
            // child records its own language.
            foreach (Language l in this.Keys)
            {
                element.Add(this[l].ToXElement(l));
            }

            return element;
        }
    }

    /// <summary>
    /// SoftwareCategoryフラグ用拡張メソッドクラス
    /// </summary>
    public static class SoftwareCategoryExtensions
    {
        /// <summary>
        /// SoftwareCategoryの値の配列を返す。
        /// </summary>
        /// <returns>SoftwareCategory各値の配列</returns>
        public static SoftwareCategory[] Enums()
        {
            List<SoftwareCategory> list = new List<SoftwareCategory>();
            // Lists every declared member, zero or combined values included, in the order
            // Enum.GetValues returns them.
            foreach (SoftwareCategory c in Enum.GetValues(typeof(SoftwareCategory)))
            {
                list.Add(c);
            }

            return list.ToArray();
        }

        /// <summary>
        /// SoftwareCategoryの累積フラグに変換して返す。
        /// </summary>
        /// <param name="categoryList">SoftwareCategoryValueのリスト</param>
        /// <returns>SoftwareCategoryの累積フラグ</returns>
        public static SoftwareCategory ToFlag(this List<SoftwareCategory> categoryList)
        {
            // A null list and an empty list both give 0.
            if (categoryList == null)
            {
                return 0;
            }

            SoftwareCategory flag = 0;
            foreach (SoftwareCategory c in categoryList)
            {
                flag |= c;
            }
            return flag;
        }

        /// <summary>
        /// SoftwareCategoryの累積フラグから、SoftwareCategoryリストに変換して返す。
        /// </summary>
        /// <param name="categoryFlag">SoftwareCategory各値の累積フラグ</param>
        /// <returns>SoftwareCategoryの値リスト</returns>
        public static List<SoftwareCategory> ToList(this SoftwareCategory categoryFlag)
        {
            List<SoftwareCategory> categoryList = new List<SoftwareCategory>();

            // Each declared value is compared as a uint, and any member sharing at least one bit
            // is listed. A flag with bits 1 and 4 lists members declared as 1 and 4, a member made
            // of several bits is included when any one of them is set, and a zero member never is.
            uint flag = (uint)categoryFlag;
            foreach (uint v in Enum.GetValues(typeof(SoftwareCategory)))
            {
                if ((flag & v) != 0)
                {
                    categoryList.Add((SoftwareCategory)v);
                }
            }
            return categoryList;
        }
    }

    /// <summary>
    /// ソフトウェア情報のエントリクラスです。
    /// </summary>
    public class SoftwareInfoEntry
    {
        /// <summary>
        /// SoftwareInfoEntryの要素名文字列の定数です。
        /// </summary>
        public const string NODE_NAME = "SoftwareInfoEntry";

        /// <summary>
        /// ソフトウェアの情報公開日を設定、取得します。
        /// </summary>
        public DateTime IssueDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// カテゴリを設定、取得します。
        /// </summary>
        public SoftwareCategory CategoryFlag
        {
            get;
            set;
        }

        /// <summary>
        /// サムネール画像ファイル名を設定、取得します。
        /// </summary>
        public string ThumbnailImageFileName
        {
            get;
            set;
        }

        /// <summary>
        /// 言語別のソフトウェア情報一覧を設定、取得します。
        /// </summary>
        public SoftwareContentList ContentList
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public SoftwareInfoEntry()
        {
            this.ThumbnailImageFileName = string.Empty;
            this.ContentList = new SoftwareContentList();
        }

        /// <summary>
        /// 登録されている Content を LanguageFlag に変換して返します。
        /// </summary>
        public Language LanguageFlag
        {
            // ORs the keys of ContentList, so an entry with Japanese and English content reports
            // Japanese | English, and an empty list gives 0.
            get
            {
                Language flag = 0;
                foreach (Language l in this.ContentList.Keys)
                {
                    flag |= l;
                }
                return flag;
            }
        }

        /// <summary>
        /// ソフトウェア情報を XML element に変換して返します。
        /// </summary>
        public XElement ToXElement()
        {
            // IssueDateTime is written in the sortable "s" format without a time zone, and
            // CategoryFlag as its unsigned number. Create reads both back with DateTime.Parse and
            // Enum.Parse.
            XElement element = new XElement(NODE_NAME,
                                            new XAttribute("IssueDateTime", this.IssueDateTime.ToString("s")),
                                            new XAttribute("CategoryFlag", (uint)this.CategoryFlag));

            if (!string.IsNullOrEmpty(this.ThumbnailImageFileName))
            {
                element.Add(new XElement("ThumbnailImageFileName", this.ThumbnailImageFileName));
            }

            // Contents go directly under the entry with no SoftwareContentList wrapper element,
            // which is the layout Create reads.
            foreach (Language l in this.ContentList.Keys)
            {
                element.Add(this.ContentList[l].ToXElement(l));
            }

            return element;
        }

        /// <summary>
        /// ソフトウェア情報を XML element から読み込んで、新しいインスタンスを返します。
        /// </summary>
        public static SoftwareInfoEntry Create(XElement element)
        {
            SoftwareInfoEntry entry = new SoftwareInfoEntry();
            try
            {
                XAttribute attr;

                // The date is optional: a missing or unparsable value is ignored, and
                // IssueDateTime stays at DateTime.MinValue.
                try
                {
                    attr = element.Attribute("IssueDateTime");
                    if (attr != null)
                    {
                        // 書式：YYYY-MM-DDThh:mm:ss.sTZD
                        entry.IssueDateTime = DateTime.Parse(attr.Value);
                    }
                }
                catch (Exception)
                {
                    // 警告なのでTraceしない
                }

                attr = element.Attribute("CategoryFlag");
                if (attr != null)
                {
                    // Unlike the date, a bad CategoryFlag throws to the outer catch, and the whole
                    // entry becomes null.
                    entry.CategoryFlag = (SoftwareCategory)Enum.Parse(typeof(SoftwareCategory), attr.Value);
                }

                // A missing thumbnail gives an empty string, the same value the constructor sets.
                entry.ThumbnailImageFileName = XmlLinqHelper.GetElementStringValue(element, "ThumbnailImageFileName");

                foreach (XElement e in element.Elements(SoftwareContent.NODE_NODE))
                {
                    Language l;
                    // A failed content parse returns null and is skipped.
                    SoftwareContent content = SoftwareContent.Create(e, out l);
                    if (content != null)
                    {
                        // Two SoftwareContent elements with the same Language make Dictionary.Add
                        // throw, which discards the whole entry.
                        entry.ContentList.Add(l, content);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
                entry = null;
            }

            return entry;
        }
    }

    /// <summary>
    /// ソフトウェア情報クラス
    /// </summary>
    public class SoftwareInfoEntryList : List<SoftwareInfoEntry>
    {
        public void Load(string filePath)
        {
            // The file is loaded before Clear, so an exception while reading or parsing leaves the
            // current items in place.
            XElement element = XElement.Load(filePath);
            this.Clear();
            // Only direct children named SoftwareInfoEntry are read, and the root name is not
            // checked.
            foreach (XElement entryElement in element.Elements("SoftwareInfoEntry"))
            {
                // Entries that fail to parse are skipped.
                var entry = SoftwareInfoEntry.Create(entryElement);
                if (entry != null)
                {
                    this.Add(entry);
                }
            }
        }

        public void Save(string filePath)
        {
            // Uses XElement.Save directly rather than XmlLinqHelper.Save, so the output has the
            // library's default formatting.
            XElement docElement = new XElement("SoftwareInfoEntryList");

        foreach (SoftwareInfoEntry entry in this)
            {
                XElement entryElement = entry.ToXElement();
                docElement.Add(entryElement);
            }
            docElement.Save(filePath);
        }
    }
}
