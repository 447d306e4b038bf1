/*
 * Loads a product-document catalogue from XML into a tree of tabs, series, documents and
 * per-culture translations, and compares two loaded trees to find new or revised translations.
 * Each Tab, Series, Document and Translation keeps an Owner link to its parent, so a Translation
 * can reach the library four hops up. GetUpdateTranslationList walks a new and an old library side
 * by side, matching tabs by Content, series by name and bitmap, documents by Content and
 * translations by culture. It collects translations that have no old counterpart or that have a
 * higher revision. The ApplyOptionalInfo chain works on one tree instead, setting IsNew flags from
 * an older device series. ToXElement and Save write the tree back in the same element layout that
 * Load reads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.XPath;
using BranoZa.Components.Core;

namespace BranoZa.Components.ProductInfo
{
    public class DocumentLibrary
    {
        /// <summary>
        /// The source is created at SourceLevels.Off, so the TraceInformation calls in the
        /// comparison methods write nothing unless the source's switch level is raised.
        /// </summary>
        private readonly TraceSource tracer = new TraceSource("DocumentLibrary", SourceLevels.Off);

        /// <summary>
        /// Save always writes this value as the root Version attribute, whatever Version was read
        /// by Load.
        /// </summary>
        public static readonly Version FormatVersion = new Version(1, 0, 0, 0);
        public DateTime DocumentDateTime { get; private set; }
        public Version Version { get; private set; }

        /// <summary>
        /// Used as the "no date" marker: the library constructor and Translation both start from
        /// it, and a translation keeps it when its Date cannot be read.
        /// </summary>
        public static DateTime InvalidDateTime = DateTime.MinValue;

        public List<Tab> TabList { get; private set; }

        /// <summary>
        /// Builds an empty library with no tabs and the current format version; Load fills it
        /// later.
        /// </summary>
        public DocumentLibrary()
        {
            DocumentDateTime = InvalidDateTime;
            Version = FormatVersion;
            TabList = new List<Tab>();
        }
        /// <summary>
        /// Parsing and loading happen during construction, so any exception from Load propagates
        /// out of the constructor.
        /// </summary>
        public DocumentLibrary(string filemane)
            : this()
        {
            Load(filemane);
        }

        /// <summary>
        /// Builds a new flat list on each call, in tab order, so changing the list does not change
        /// the tree.
        /// </summary>
        public List<Translation> AllTranslationList
        {
            get
            {
                List<Translation> tmpList = new List<Translation>();

                foreach (Tab tab in TabList)
                {
                    tmpList.AddRange(tab.AllTranslationList);
                }

                return tmpList;
            }
        }
        /// <summary>
        /// In this file IsNew is set only through the ApplyOptionalInfo chain, so right after Load
        /// this list is empty.
        /// </summary>
        public List<Translation> NewTranslationList
        {
            get
            {
                List<Translation> tmpList = new List<Translation>();

                foreach (Translation t in AllTranslationList)
                {
                    if (t.IsNew)
                    {
                        tmpList.Add(t);
                    }
                }

                return tmpList;
            }
        }

        /// <summary>
        /// True as soon as one tab reports a new translation in the current resource language; see
        /// Tab.HasNewDocument.
        /// </summary>
        public bool HasNewDocument
        {
            get
            {
                foreach (Tab tab in TabList)
                {
                    if (tab.HasNewDocument)
                        return true;
                }

                return false;
            }
        }
        /// <summary>
        /// Walks down the tree and returns null at the first level with no match. The series must
        /// match on both name and bitmap file. The language string is compared with
        /// CultureInfo.Name, so a translation loaded from "jp" is found as "ja".
        /// </summary>
        public Translation FindTranslation(string tabName, string seriesName, string bitmapFileName, string documentName, string translationLanguageName)
        {
            Tab tab = FindTab(tabName);
            if (tab == null) return null;

            Series series = tab.FindSeries(seriesName, bitmapFileName);
            if (series == null) return null;

            Document doc = series.FindDocument(documentName);
            if (doc == null) return null;

            return doc.FindTranslation(translationLanguageName);
        }
        /// <summary>
        /// Linear search on Content, the English tab name or the fallback name; when tabs share a
        /// Content value, the first one wins.
        /// </summary>
        public Tab FindTab(string contentName)
        {
            Tab findTab = null;

            foreach (Tab tab in TabList)
            {
                if (tab.Content == contentName)
                {
                    findTab = tab;
                    break;
                }
            }

            return findTab;
        }
        /// <summary>
        /// XElement.Load runs before any state changes, so a file that is missing or not XML leaves
        /// the library as it was. A malformed Version attribute throws after DocumentDateTime is
        /// updated but before TabList is cleared.
        /// </summary>
        public void Load(string filemane)
        {
            XElement rootEle = XElement.Load(filemane);

            // The timestamp comes from the file system in local time, not from the XML. Save
            // writes it back onto the file it produces.
            DocumentDateTime = File.GetLastWriteTime(filemane);

            XAttribute versionAttribute = rootEle.Attribute("Version");
            if (versionAttribute != null)
            {
                this.Version = new Version(versionAttribute.Value);
            }
            else
            {
                this.Version = new Version(1, 0, 0, 0);
            }

            // Clearing first makes a repeated Load replace the tabs instead of adding to them.
            TabList.Clear();
            foreach (XElement tabEle in rootEle.Elements("Tab"))
            {
                Tab tab = new Tab(tabEle, this);
                TabList.Add(tab);
            }
        }

        /// <summary>
        /// Writes the tree back in the layout Load reads: an XML declaration, a DocumentLibrary
        /// root with a Version attribute, and one element per tab produced by Tab.ToXElement.
        /// </summary>
        [Obsolete("BranoZaではSaveしません。")]
        public void Save(string filename)
        {
            XDocument xmlDoc = new XDocument(
                new XDeclaration("1.0", "utf-8", ""),
                new XElement("DocumentLibrary"));

            XAttribute versionAttribute = new XAttribute("Version", FormatVersion.ToString());

            xmlDoc.Root.Add(versionAttribute);

            foreach (Tab tab in TabList)
            {
                XElement tabEle = tab.ToXElement();
                xmlDoc.Root.Add(tabEle);
            }

            xmlDoc.Save(filename);
            // Setting the write time back to DocumentDateTime keeps a saved file dated like the
            // one it was loaded from, so a reload gives the same DocumentDateTime.
            File.SetLastWriteTime(filename, DocumentDateTime);
        }
        public static CultureInfo ParseLanguage(string name)
        {
            try
            {
                // The name "jp" is mapped to the standard "ja" before the lookup. Any other name
                // the runtime does not know throws, and the catch rethrows it unchanged.
                if (name == "jp") name = "ja";
                CultureInfo lang = new CultureInfo(name);
                return lang;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// シリーズのドキュメントへの相対URLを作る
        /// </summary>
        /// <param name="series"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string MakeRelativeResourceUrl(Series series, string filename)
        {
            // For a DeviceSeries named "S1" and file "a.pdf" the result is "./Device/S1/a.pdf". A
            // series of any other type gets an empty string.
            string seriesDirectory;
            string seriesName = series.SeriesName;

            if (series is DeviceSeries)
            {
                seriesDirectory = "Device";
            }
            else if (series is ApplicationSeries)
            {
                seriesDirectory = "Application";
            }
            else
            {
                return string.Empty;
            }

            return string.Format("./{0}/{1}/{2}", seriesDirectory, seriesName, filename);
        }

        /// <summary>
        /// シリーズのドキュメントへの絶対URLを作る
        /// </summary>
        /// <param name="series"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static Uri MakeResourceUrl(string baseUrl, Series series, string filename)
        {
            // Resolves the relative path with normal URI rules. With a base ending in a slash,
            // "Device/S1/a.pdf" is added under the base path. Without the slash, the last base
            // segment is replaced. An empty relative path resolves to the base itself.
            Uri baseUri = new Uri(baseUrl);
            string relativeResourceUrl = MakeRelativeResourceUrl(series, filename);

            return new Uri(baseUri, relativeResourceUrl);
        }

        /// <summary>
        /// 改訂を比べる。数字の並びは数として、ほかは大文字小文字を区別せずに比べるので、"10" は
        /// "9" より、"R1-100212" は "R1-99" より新しい。
        /// </summary>
        public static int CompareRevision(string x, string y)
        {
            // The capture group keeps the digit runs in the result, so parts alternate text,
            // digits, text. For example, "R1-100212" becomes R, 1, -, 100212 and an empty part,
            // while "R1-99" becomes R, 1, -, 99 and an empty part. A null revision is treated as
            // an empty string, which splits into one empty part.
            string[] xs = Regex.Split(x ?? string.Empty, "([0-9]+)"), ys = Regex.Split(y ?? string.Empty, "([0-9]+)");
            // Only the parts both revisions have are compared pairwise. The first pair that
            // differs decides the result.
            for (int i = 0; i < Math.Min(xs.Length, ys.Length); i++)
            {
                // The split alternates text and digit runs, so odd parts are numbers; a longer run
                // without leading zeros is the larger number.
                string a = xs[i].TrimStart('0'), b = ys[i].TrimStart('0');
                // Digit parts compare by length after leading zeros are trimmed, then by ordinal
                // order, so "007" equals "7" and "100212" beats "99". Text parts use a
                // case-insensitive culture compare, so "r" equals "R".
                int compare = i % 2 == 1
                    ? (a.Length != b.Length ? a.Length.CompareTo(b.Length) : string.CompareOrdinal(a, b))
                    : string.Compare(xs[i], ys[i], true);
                if (compare != 0)
                {
                    return compare;
                }
            }
            // When every shared part is equal, the revision with more parts is newer. For example,
            // "R1" splits into three parts and "R1-2" into five, so "R1-2" wins. Equal strings
            // return zero.
            return xs.Length.CompareTo(ys.Length);
        }

        /// <summary>
        /// Uses only its two arguments and the tracer, not this instance's tabs. A tab that has no
        /// old match by Content adds all of its translations.
        /// </summary>
        public List<Translation> GetUpdateTranslationList(DocumentLibrary newDocLib, DocumentLibrary oldDocLib)
        {
            tracer.TraceInformation("■GetUpdateTranslationList");
            List<Translation> tmpList = new List<Translation>();

            foreach (Tab newTab in newDocLib.TabList)
            {
                List<Translation> transList;

                Tab oldTab = oldDocLib.FindTab(newTab.Content);
                if (oldTab == null)
                {
                    transList = newTab.AllTranslationList;
                }
                else
                {
                    transList = GetUpdateTranslationList(newTab, oldTab);
                }

                tmpList.AddRange(transList);
            }

            return tmpList;
        }
        /// <summary>
        /// Series are matched by name and bitmap file together, device series first and then
        /// application series, the same order SeriesList builds. A series with no match adds all of
        /// its translations.
        /// </summary>
        private List<Translation> GetUpdateTranslationList(Tab newTab, Tab oldTab)
        {
            List<Translation> tmpList = new List<Translation>();

            tracer.TraceInformation("　□{0}", newTab.Content);

            foreach (Series newSeries in newTab.SeriesList)
            {
                List<Translation> transList;

                Series oldSeries = oldTab.FindSeries(newSeries);
                if (oldSeries == null)
                {
                    transList = newSeries.AllTranslationList;
                }
                else
                {
                    transList = GetUpdateTranslationList(newSeries, oldSeries);
                }

                tmpList.AddRange(transList);
            }

            return tmpList;
        }
        /// <summary>
        /// Documents are matched by Content, which is the English title or the fallback title.
        /// Changing that title in the new file makes the whole document count as new.
        /// </summary>
        private List<Translation> GetUpdateTranslationList(Series newSeries, Series oldSeries)
        {
            List<Translation> tmpList = new List<Translation>();

            tracer.TraceInformation("　　□{0}", newSeries.SeriesName);

            foreach (Document newDoc in newSeries.DocumentList)
            {
                List<Translation> transList;

                Document oldDoc = oldSeries.FindDocument(newDoc.Content);
                if (oldDoc == null)
                {
                    transList = newDoc.TranslationList.Values.ToList();
                    tracer.TraceInformation("　　　□{0} [NEW]", newDoc.Content);
                    foreach (Translation trans in transList)
                    {
                        tracer.TraceInformation("　　　　NEW:{0}", trans.Title);
                    }
                }
                else
                {
                    transList = GetUpdateTranslationList(newDoc, oldDoc);
                }

                tmpList.AddRange(transList);
            }

            return tmpList;
        }
        /// <summary>
        /// Translations are matched by culture key. A culture with no old entry is new. A culture
        /// with an old entry is included only when IsUpdateTranslation accepts it.
        /// </summary>
        private List<Translation> GetUpdateTranslationList(Document newDoc, Document oldDoc)
        {
            List<Translation> tmpList = new List<Translation>();

            tracer.TraceInformation("　　　□{0}", newDoc.Content);

            foreach (Translation newTrans in newDoc.TranslationList.Values)
            {
                Translation oldTrans = oldDoc.FindTranslation(newTrans);
                if (oldTrans == null)
                {
                    tracer.TraceInformation("　　　　NEW:{0}", newTrans.Title);
                    tmpList.Add(newTrans);
                }
                else
                {
                    if (IsUpdateTranslation(newTrans, oldTrans))
                    {
                        tracer.TraceInformation("　　　　UPDATE:{0}", newTrans.Title);
                        tmpList.Add(newTrans);
                    }
                }
            }

            return tmpList;
        }
        /// <summary>
        /// An old translation that is already flagged IsNew makes the new one count as updated,
        /// whatever the revisions are. Any exception while comparing counts as not updated.
        /// </summary>
        private bool IsUpdateTranslation(Translation newTrans, Translation oldTrans)
        {
            if (oldTrans.IsNew)
            {
                return true;
            }

            try
            {
                // Only a result above zero counts as an update, and equal revisions do not.
                int compare = CompareRevision(newTrans.Revision, oldTrans.Revision);
                if (compare > 0)
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// タブ
        /// </summary>
        public class Tab
        {
            /// <summary>
            /// Keyed by culture. A TabName without a Language attribute is stored under the
            /// invariant culture, and a later name for the same culture replaces an earlier one.
            /// </summary>
            public Dictionary<CultureInfo, string> TabNameList { get; private set; }
            public List<DeviceSeries> DeviceSeriesList { get; private set; }
            public List<ApplicationSeries> ApplicationSeriesList { get; private set; }
            /// <summary>
            /// Back link to the library, so tree code can climb from a tab to its library.
            /// </summary>
            public DocumentLibrary Owner { get; set; }

            public Tab(XElement element, DocumentLibrary owner)
            {
                TabNameList = new Dictionary<CultureInfo, string>();
                DeviceSeriesList = new List<DeviceSeries>();
                ApplicationSeriesList = new List<ApplicationSeries>();
                Owner = owner;

                Load(element);
            }

            /// <summary>
            /// Builds a new list on each call, with device series before application series.
            /// Lookups and the update walk depend on this order.
            /// </summary>
            public List<Series> SeriesList
            {
                get
                {
                    List<Series> tmpList = new List<Series>();

                    foreach (DeviceSeries series in DeviceSeriesList)
                    {
                        tmpList.Add(series);
                    }

                    foreach (ApplicationSeries series in ApplicationSeriesList)
                    {
                        tmpList.Add(series);
                    }

                    return tmpList;
                }
            }

            /// <summary>
            /// DocumentPanelで表示するコンテント名
            /// </summary>
            public string Content
            {
                get
                {
                    string contentName = string.Empty;

                    if (TabNameList.Count > 0)
                    {
                        // CultureInfo equality compares names, so this key matches the ones
                        // ParseLanguage created for "en".
                        CultureInfo culture = CultureInfo.GetCultureInfo("en");
                        if (!TabNameList.ContainsKey(culture))
                        {
                            culture = TabNameList.Keys.First();
                        }

                        contentName = TabNameList[culture];
                    }

                    return contentName;
                }
            }

            /// <summary>
            /// For a current culture of "ja-JP" the parent is "ja". For a neutral culture such as
            /// "ja" the parent is the invariant culture, so the lookup finds the name that had no
            /// Language attribute. English and then the first entry are the fallbacks. An empty
            /// name list throws.
            /// </summary>
            public string CurrentLocaleTabName
            {
                get
                {
                    string tabName = null;

                    CultureInfo parentCol = CultureInfo.CurrentCulture.Parent;
                    if (TabNameList.Count == 0)
                    {
                        throw new ArgumentException("言語別タブ名称リストが空です。");
                    }

                    if (TabNameList.TryGetValue(parentCol, out tabName))
                    {
                        return tabName;
                    }

                    CultureInfo en = new CultureInfo("en");
                    if (TabNameList.TryGetValue(en, out tabName))
                    {
                        return tabName;
                    }

                    tabName = TabNameList.Values.First();
                    return tabName;
                }
            }
            /// <summary>
            /// Compares the culture name, such as "ja", as a string with
            /// ResourceService.CurrentLanguage. Only exact matches count, so a new translation in
            /// another language does not make this true.
            /// </summary>
            public bool HasNewDocument
            {
                get
                {
                    foreach (var tran in AllTranslationList)
                    {
                        if (tran.IsNew && tran.Language.ToString() == ResourceService.CurrentLanguage)
                            return true;
                    }

                    return false;
                }
            }
            /// <summary>
            /// Same order as SeriesList: all translations of the device series first, then those of
            /// the application series.
            /// </summary>
            public List<Translation> AllTranslationList
            {
                get
                {
                    List<Translation> tmpList = new List<Translation>();

                    foreach (DeviceSeries series in DeviceSeriesList)
                    {
                        foreach (Document doc in series.DocumentList)
                        {
                            tmpList.AddRange(doc.TranslationList.Values);
                        }
                    }
                    foreach (ApplicationSeries series in ApplicationSeriesList)
                    {
                        foreach (Document doc in series.DocumentList)
                        {
                            tmpList.AddRange(doc.TranslationList.Values);
                        }
                    }

                    return tmpList;
                }
            }

            /// <summary>
            /// Unlike FindSeries, this matches on SeriesName alone and ignores the bitmap file.
            /// Only device series are looked up, so IsNew flags in application series are left as
            /// they are. When no series matches, nothing changes.
            /// </summary>
            public void ApplyOptionalInfo(DeviceSeries oldDeviceSeries)
            {
                DeviceSeries newDeviceSeries = null;

                foreach (DeviceSeries series in this.DeviceSeriesList)
                {
                    if (oldDeviceSeries.SeriesName == series.SeriesName)
                    {
                        newDeviceSeries = series;
                        break;
                    }
                }
                if (newDeviceSeries == null) return;

                foreach (Document oldDoc in oldDeviceSeries.DocumentList)
                {
                    newDeviceSeries.ApplyOptionalInfo(oldDoc);
                }
            }

            /// <summary>
            /// Both the name and the bitmap file must be equal, compared exactly. Two series that
            /// share a name but use different bitmaps stay distinct.
            /// </summary>
            public Series FindSeries(string searchSeriesName, string bitmapFileName)
            {
                Series findSeries = null;

                foreach (Series series in SeriesList)
                {
                    if (series.SeriesName == searchSeriesName && series.BitmapFileName == bitmapFileName)
                    {
                        findSeries = series;
                        break;
                    }
                }

                return findSeries;
            }
            public Series FindSeries(Series searchSeries)
            {
                return FindSeries(searchSeries.SeriesName, searchSeries.BitmapFileName);
            }

            /// <summary>
            /// A TabName whose language cannot be parsed is skipped by the empty catch, and the tab
            /// still loads. Series elements are added to the lists, so the constructor's single
            /// call is the one that fills them.
            /// </summary>
            public void Load(XElement element)
            {
                IEnumerable<XElement> namePath = element.XPathSelectElements("TabNameList/TabName");
                foreach (XElement nameEle in namePath)
                {
                    try
                    {
                        CultureInfo culture = CultureInfo.InvariantCulture;
                        XAttribute langAttb = nameEle.Attribute("Language");
                        if (langAttb != null)
                        {
                            culture = DocumentLibrary.ParseLanguage(langAttb.Value);
                        }

                        this.TabNameList[culture] = nameEle.Value;
                    }
                    catch (Exception) { }
                }

                foreach (XElement deviceSeriesEle in element.Elements("DeviceSeries"))
                {
                    DeviceSeries deviceSeries = new DeviceSeries(deviceSeriesEle, this);
                    this.DeviceSeriesList.Add(deviceSeries);
                }
                foreach (XElement appSeriesEle in element.Elements("ApplicationSeries"))
                {
                    ApplicationSeries appSeries = new ApplicationSeries(appSeriesEle, this);
                    this.ApplicationSeriesList.Add(appSeries);
                }
            }
            /// <summary>
            /// Each name gets a two-letter Language attribute, for example "ja". The
            /// invariant-culture name is written without one, which Load reads back as the
            /// invariant culture again.
            /// </summary>
            public XElement ToXElement()
            {
                XElement tabEle = new XElement("Tab");

                XElement xEle = new XElement("TabNameList");
                tabEle.Add(xEle);
                foreach (KeyValuePair<CultureInfo, string> kv in this.TabNameList)
                {
                    XElement nameEle = new XElement("TabName", kv.Value);
                    xEle.Add(nameEle);
                    if (kv.Key != CultureInfo.InvariantCulture)
                    {
                        XAttribute langAttb = new XAttribute("Language", kv.Key.TwoLetterISOLanguageName);
                        nameEle.Add(langAttb);
                    }
                }

                foreach (DeviceSeries devSeries in DeviceSeriesList)
                {
                    xEle = devSeries.ToXElement();
                    tabEle.Add(xEle);
                }
                foreach (ApplicationSeries appSeries in ApplicationSeriesList)
                {
                    xEle = appSeries.ToXElement();
                    tabEle.Add(xEle);
                }

                return tabEle;
            }
        }

        /// <summary>
        /// シリーズ
        /// </summary>
        [DebuggerDisplay("Series={SeriesName}, bmp={BitmapFileName}")]
        public abstract class Series
        {
            public string SeriesName { get; private set; }
            public string BitmapFileName { get; private set; }
            public List<Document> DocumentList { get; private set; }
            public Tab Owner { get; set; }

            /// <summary>
            /// The constructor calls the virtual Load, so an override such as DeviceSeries.Load
            /// runs before the subclass constructor body. Any state the override needs must be set
            /// up inside Load itself.
            /// </summary>
            public Series(XElement element, Tab owner)
            {
                SeriesName = string.Empty;
                BitmapFileName = string.Empty;
                DocumentList = new List<Document>();
                Owner = owner;

                Load(element);
            }

            /// <summary>
            /// Gives "DeviceSeries" or "ApplicationSeries", the element names Tab.Load looks for,
            /// so a written series is read back as the same type.
            /// </summary>
            public virtual string NodeName
            {
                get { return this.GetType().Name; }
            }

            public List<Translation> AllTranslationList
            {
                get
                {
                    List<Translation> tmpList = new List<Translation>();

                    foreach (Document doc in DocumentList)
                    {
                        tmpList.AddRange(doc.TranslationList.Values);
                    }

                    return tmpList;
                }
            }

            /// <summary>
            /// The old document is matched by Content. When no document in this series matches, the
            /// flags of its translations are left unchanged.
            /// </summary>
            public void ApplyOptionalInfo(Document oldDocument)
            {
                Document newDocument = null;

                foreach (var document in this.DocumentList)
                {
                    if (oldDocument.Content == document.Content)
                    {
                        newDocument = document;
                        break;
                    }
                }
                if (newDocument == null) return;

                newDocument.ApplyOptionalInfo(oldDocument.TranslationList);
            }

            /// <summary>
            /// Linear search on Content; when documents share a Content value, the first one wins.
            /// </summary>
            public Document FindDocument(string searchDocName)
            {
                Document findDoc = null;

                foreach (Document doc in DocumentList)
                {
                    if (doc.Content == searchDocName)
                    {
                        findDoc = doc;
                        break;
                    }
                }

                return findDoc;
            }
            /// <summary>
            /// Elements that are missing leave the empty-string defaults set by the constructor.
            /// Documents are appended in file order.
            /// </summary>
            public virtual void Load(XElement element)
            {
                XElement e = element.Element("SeriesName");
                if (e != null) SeriesName = e.Value;

                e = element.Element("BitmapFileName");
                if (e != null) BitmapFileName = e.Value;

                e = element.Element("SeriesName");
                if (e != null) SeriesName = e.Value;

                IEnumerable<XElement> docPath = element.XPathSelectElements("DocumentList/Document");
                foreach (XElement docEle in docPath)
                {
                    Document doc = new Document(docEle, this);
                    DocumentList.Add(doc);
                }
            }
            /// <summary>
            /// All three child elements are written even when their values are empty strings.
            /// </summary>
            public virtual XElement ToXElement()
            {
                XElement appSeriesEle = new XElement(NodeName);

                XElement xEle = new XElement("SeriesName", SeriesName);
                appSeriesEle.Add(xEle);
                xEle = new XElement("BitmapFileName", BitmapFileName);
                appSeriesEle.Add(xEle);

                xEle = new XElement("DocumentList");
                appSeriesEle.Add(xEle);
                XElement docEle;
                foreach (Document doc in DocumentList)
                {
                    docEle = doc.ToXElement();
                    xEle.Add(docEle);
                }

                return appSeriesEle;
            }
        }

        /// <summary>
        /// デバイスシリーズ
        /// </summary>
        [DebuggerDisplay("Series={SeriesName}, tgt={TargetDeviceList}, bmp={BitmapFileName}")]
        public class DeviceSeries : Series
        {
            public string TargetDeviceList { get; private set; }

            public DeviceSeries(XElement element, Tab owner) : base(element, owner)
            {
            }

            /// <summary>
            /// TargetDeviceList is given its default here and not in the constructor, because this
            /// method runs from the base constructor before the DeviceSeries constructor body.
            /// </summary>
            public override void Load(XElement element)
            {
                TargetDeviceList = string.Empty;

                base.Load(element);

                XElement e = element.Element("TargetDeviceList");
                if (e != null) TargetDeviceList = e.Value;
            }

            /// <summary>
            /// TargetDeviceList is added after DocumentList, so it is the last child of the series
            /// element.
            /// </summary>
            public override XElement ToXElement()
            {
                XElement appSeriesEle = base.ToXElement();
                XElement xEle = new XElement("TargetDeviceList", TargetDeviceList);
                appSeriesEle.Add(xEle);

                return appSeriesEle;
            }
        }

        /// <summary>
        /// アプリケーションシリーズ
        /// </summary>
        public class ApplicationSeries : Series
        {
            /// <summary>
            /// Adds no members. Only its type, through NodeName and MakeRelativeResourceUrl, tells
            /// it apart from a device series.
            /// </summary>
            public ApplicationSeries(XElement element, Tab owner) : base(element, owner)
            {
            }
        }

        /// <summary>
        /// ドキュメント
        /// </summary>
        public class Document
        {
            /// <summary>
            /// One translation per culture. When Load finds two Translation elements with the same
            /// Language, the later one replaces the earlier.
            /// </summary>
            public Dictionary<CultureInfo, Translation> TranslationList { get; private set; }
            public Series Owner { get; set; }

            public Document(XElement element, Series owner)
            {
                TranslationList = new Dictionary<CultureInfo, Translation>();
                Owner = owner;
                Load(element);
            }

            /// <summary>
            /// The English title, or else the title of the first entry the dictionary returns; it
            /// is an empty string for a document with no translations. Series lookups and the
            /// update walk use it as the document's identity.
            /// </summary>
            public string Content
            {
                get
                {
                    string contentName = string.Empty;

                    if (TranslationList.Count > 0)
                    {
                        CultureInfo culture = CultureInfo.GetCultureInfo("en");
                        if (!TranslationList.ContainsKey(culture))
                        {
                            culture = TranslationList.Keys.First();
                        }

                        contentName = TranslationList[culture].Title;
                    }

                    return contentName;
                }
            }

            /// <summary>
            /// Same fallback order as Tab.CurrentLocaleTabName: parent of the current culture, then
            /// English, then the first entry. A document with no translations throws.
            /// </summary>
            public Translation CurrentLocaleTranslation
            {
                get
                {
                    Translation translation = null;

                    CultureInfo parentCol = CultureInfo.CurrentCulture.Parent;
                    if (TranslationList.Count == 0)
                    {
                        throw new ArgumentException("ドキュメントに翻訳内容がありません。");
                    }

                    if (TranslationList.TryGetValue(parentCol, out translation))
                    {
                        return translation;
                    }

                    CultureInfo en = new CultureInfo("en");
                    if (TranslationList.TryGetValue(en, out translation))
                    {
                        return translation;
                    }

                    translation = TranslationList.Values.First();
                    return translation;
                }
            }

            /// <summary>
            /// Every translation is marked new first, and then each culture that also exists in the
            /// old list is reset by comparing revisions. For example, with new en rev 2 and ja rev
            /// 1 against old en rev 2, en becomes false because it is not higher, and ja stays true
            /// because it has no old counterpart.
            /// </summary>
            public void ApplyOptionalInfo(Dictionary<CultureInfo, Translation> oldTranslationList)
            {
                // とりあえず全部NEWにして、
                foreach (var trans in TranslationList.Values)
                {
                    trans.IsNew = true;
                }

                // 前の情報から、updateを探す
                foreach (var kv in oldTranslationList)
                {
                    ApplyOptionalInfo(kv);
                }
            }

            /// <summary>
            /// A culture found only in the old list is ignored, and so is one the new document no
            /// longer has.
            /// </summary>
            void ApplyOptionalInfo(KeyValuePair<CultureInfo, Translation> oldTranslation)
            {
                Translation newTranslation = null;

                if (!TranslationList.TryGetValue(oldTranslation.Key, out newTranslation))
                {
                    return;
                }

                newTranslation.ApplyOptionalInfo(oldTranslation.Value);
            }

            /// <summary>
            /// Compares with CultureInfo.Name, for example "en" or "ja-JP", so a culture stored as
            /// "ja" does not match "ja-JP".
            /// </summary>
            public Translation FindTranslation(string searchLanguage)
            {
                foreach (KeyValuePair<CultureInfo, Translation> kv in TranslationList)
                {
                    if (kv.Key.Name == searchLanguage)
                        return kv.Value;
                }

                return null;
            }
            /// <summary>
            /// Looks up by culture key. It returns null when the document has no translation for
            /// the culture of searchTrans.
            /// </summary>
            public Translation FindTranslation(Translation searchTrans)
            {
                Translation findEle = null;

                TranslationList.TryGetValue(searchTrans.Language, out findEle);

                return findEle;
            }
            void Load(XElement element)
            {
                foreach (XElement translationEle in element.Elements("Translation"))
                {
                    Translation translation = new Translation(translationEle, this);
                    this.TranslationList[translation.Language] = translation;
                }
            }

            public XElement ToXElement()
            {
                XElement docEle = new XElement("Document");

                XElement xEle;
                foreach (KeyValuePair<CultureInfo, Translation> kv in TranslationList)
                {
                    xEle = kv.Value.ToXElement();
                    docEle.Add(xEle);
                }

                return docEle;
            }
        }

        [DebuggerDisplay("Lang={Language}, Title={Title}, Rev={Revision}, FN={FileName}")]
        public class Translation
        {
            /// <summary>
            /// Dates are parsed with en-US conventions, so the month and day order does not depend
            /// on the machine's culture.
            /// </summary>
            public static readonly CultureInfo DateFormatProvider = CultureInfo.GetCultureInfo("en-US");
            /// <summary>
            /// Starts false and changes only through the IsNew setter.
            /// </summary>
            private bool isNew;

            public CultureInfo Language { get; private set; }
            public string Title { get; private set; }
            public string Revision { get; private set; }
            public DateTime Date { get; private set; }
            public string FileName { get; private set; }
            public Document Owner { get; set; }

            public Translation(XElement element, Document owner)
            {
                // Defaults stay in place for any element that Load does not find.
                Language = CultureInfo.InvariantCulture;
                Title = string.Empty;
                Revision = string.Empty;
                Date = DocumentLibrary.InvalidDateTime;
                FileName = string.Empty;
                Owner = owner;

                Load(element);
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("[{0}] {1} Rev={2}, FN={3}", Language, Title, Revision, FileName);

                return sb.ToString();
            }

            /// <summary>
            /// 新規のドキュメントならTrue
            /// </summary>
            public bool IsNew
            {
                get { return isNew; }
                set { isNew = value; }
            }
            /// <summary>
            /// Climbs Document, Series, Tab and then DocumentLibrary, and drops the time of day
            /// from the file timestamp. A null Owner at any step throws.
            /// </summary>
            DateTime DocumentDate
            {
                get { return Owner.Owner.Owner.Owner.DocumentDateTime.Date; }
            }

            /// <summary>
            /// After this call IsNew means this translation has a higher revision than
            /// oldTranslation, not that it has no old counterpart.
            /// </summary>
            public void ApplyOptionalInfo(Translation oldTranslation)
            {
                IsNew = IsUpdateTranslation(oldTranslation);
            }
            /// <summary>
            /// Uses the same rule as the library's comparison. Equal or lower revisions, or any
            /// exception while comparing, give false.
            /// </summary>
            public bool IsUpdateTranslation(Translation oldTranslation)
            {
                try
                {
                    string oldRev = oldTranslation.Revision;

                    // Same comparison as IsUpdateTranslation on the library.
                    int compare = DocumentLibrary.CompareRevision(Revision, oldRev);
                    if (compare > 0)
                    {
                        return true;
                    }
                }
                catch (Exception)
                {
                }

                return false;
            }
            /// <summary>
            /// A Language value that ParseLanguage rejects is not caught here. The exception passes
            /// up through the Document, Series and Tab constructors and out of
            /// DocumentLibrary.Load.
            /// </summary>
            private void Load(XElement element)
            {
                XElement ele = element.Element("Language");
                if (ele != null)
                {
                    Language = DocumentLibrary.ParseLanguage(ele.Value);
                }
                ele = element.Element("Title");
                if (ele != null)
                {
                    Title = ele.Value;
                }
                ele = element.Element("Revision");
                if (ele != null)
                {
                    Revision = ele.Value;
                }

                // 日付の解析に失敗しても起動を妨げないよう、try ～ catch する。
                try
                {
                    ele = element.Element("Date");
                    // An empty Date element is skipped. A missing or unparsable one lands in the
                    // catch, so in either case Date stays InvalidDateTime.
                    if (ele?.Value != string.Empty)
                    {
                        Date = DateTime.Parse(ele.Value, DateFormatProvider, DateTimeStyles.None);
                    }
                }
                catch (Exception)
                {
                    // ログ等は出さない
                }

                ele = element.Element("FileName");
                if (ele != null)
                {
                    FileName = ele.Value;
                }
            }

            /// <summary>
            /// The Language element is left out for the invariant culture, which Load reads back as
            /// invariant. Date is written in short-date form.
            /// </summary>
            public XElement ToXElement()
            {
                XElement tEle = new XElement("Translation");

                XElement xEle;
                if (Language != CultureInfo.InvariantCulture)
                {
                    xEle = new XElement("Language", Language.Name);
                    tEle.Add(xEle);
                }
                xEle = new XElement("Title", Title);
                tEle.Add(xEle);
                xEle = new XElement("Revision", Revision);
                tEle.Add(xEle);
                xEle = new XElement("Date", Date.ToString("d"));
                tEle.Add(xEle);
                xEle = new XElement("FileName", FileName);
                tEle.Add(xEle);

                return tEle;
            }
        }
    }
}
