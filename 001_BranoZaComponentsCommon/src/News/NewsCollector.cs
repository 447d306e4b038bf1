/*
 * Keeps a local XML store of news entries and updates it from a web source. LoadNews reads the
 * store file into NewsDocument. DownloadLatestNews asks for entries newer than the store's first
 * root element. MergeNews puts fetched entries at the front of the store, and SaveNews writes it
 * back to the file. Entries are the elements named NodeName, and the code treats the first element
 * under the root as the latest one held.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using BranoZa.Components.Core;


namespace BranoZa.Components.Common.News {
    public class NewsCollector {
        /// <summary>
        /// Each download call replaces this with a fresh client, so the NewsDownloader getter
        /// returns the client of the most recent download.
        /// </summary>
        protected WebClientEx newsDownloader = new WebClientEx();

        public LanguageSettings LanguageSettings { get; set; }
        public string NewsDbFile { get; set; }
        public string NodeName { get; set; }

        public string IssueDateTimeName { get; set; }

        public XDocument NewsDocument { get; set; }

        public NewsCollector(string newsDbFile, string nodeName) {
            NewsDbFile = newsDbFile;
            NodeName = nodeName;
            // Default name of the attribute that holds each entry's issue time.
            IssueDateTimeName = "IssueDateTime";
        }

        public WebClientEx NewsDownloader {
            get {
                return newsDownloader;
            }
        }

        /// <summary>
        /// Returns an empty list before any document exists. Otherwise it is a lazy query over all
        /// descendants named NodeName, at any depth.
        /// </summary>
        public IEnumerable<XElement> NewsEntries {
            get {
                if (NewsDocument == null) {
                    return new List<XElement>();
                }

                var collections = from news in NewsDocument.Descendants(NodeName)
                                  select news;

                return collections;
            }
        }

        public virtual void LoadNews() {
            // A missing file or unreadable XML leaves NewsDocument unchanged, which is null on
            // first load; load errors are only traced.
            if (File.Exists(NewsDbFile)) {
                try {
                    NewsDocument = XDocument.Load(NewsDbFile);
                } catch (Exception ex) {
                    Trace.WriteLine(ex);
                }

            }
        }

        public virtual void SaveNews() {
            // With nothing loaded or merged there is nothing to write, so the file is left
            // untouched.
            if (NewsDocument == null) {
                return;
            }

            try {
                NewsDocument.Save(NewsDbFile);
            } catch (Exception ex) {
                Trace.WriteLine(ex);
            }
        }



        public XDocument DownloadLatestNews(string url) {
            XDocument document = null;

            string afterIssueDateTimeString = null;

            try {
                if (NewsDocument != null && NewsDocument.Root != null && NewsDocument.Root.HasElements) {

                    // One second is added so the entry already held is not fetched again. The "s"
                    // format sends the sortable form yyyy-MM-ddTHH:mm:ss, so a stored time ending
                    // 10:00:00 is sent ending 10:00:01.
                    XElement ele = NewsDocument.Root.Elements().First();
                    XAttribute attr = ele.Attribute(IssueDateTimeName);

                    DateTime dt = DateTime.Parse(attr.Value);
                    dt = dt.AddSeconds(1);

                    afterIssueDateTimeString = dt.ToString("s");
                }
            } catch (Exception ) {
                // A missing attribute or an unparsable time falls back to a null StartDate.
                afterIssueDateTimeString = null;
            }

            try {
                newsDownloader = new WebClientEx();
                newsDownloader.SetAcceptLanguage(LanguageSettings);

                // NewsDownloader returns the client just created, so the language setting and the
                // header apply to the same request.
                NewsDownloader.Headers.Add("StartDate", afterIssueDateTimeString);

                byte[] data = newsDownloader.DownloadData(new Uri(url));


                MemoryStream ms = new MemoryStream(data);

                XmlReader reader = XmlReader.Create(ms);
                document = XDocument.Load(reader);
                
            } catch (Exception) {
                // Download and XML errors reach the caller unchanged.
                throw;
            }

            return document;
        }

        public virtual void MergeNews(XDocument latestNewsDocument) {
            if (NewsDocument == null) {
                // With no stored document, the fetched document itself becomes the store.
                NewsDocument = latestNewsDocument;
                return;
            }

            // Copies are added with AddFirst while walking the fetched entries backwards, so they
            // keep their fetched order at the front: fetched [A, B] onto stored [C] gives [A, B,
            // C].
            var tmpNewsCollections = latestNewsDocument.Descendants(NodeName).ToArray();

            for (int i = tmpNewsCollections.Length - 1; i >= 0; i--) {
                NewsDocument.Root.AddFirst(new XElement(tmpNewsCollections[i]));
            }
        }

        public virtual void ClearNews() {
            // After this, NewsEntries is empty and SaveNews writes nothing until news is loaded or
            // merged again.
            NewsDocument = null;
        }
    }
}
