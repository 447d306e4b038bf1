/*
 * Models a report sent by a device: a timestamp, four optional text blocks and a set of event log
 * entries keyed by integer index, serialized to and from a DeviceReport element.
 * EventLogDictionary tracks the highest event log id it has seen, and the report's LastEventLogId
 * reads and writes that same value, so the id and the log set share one piece of state. ToXElement
 * omits empty parts, and both Create overloads return null instead of throwing when the XML is
 * malformed or a value fails to parse.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using System.IO;
using System.Collections.Generic;

namespace BranoZa.Common.Device
{
    //-----------------------------------------------
    // 機器からの報告
    //-----------------------------------------------

    public class DeviceReport
    {
        public const string NODE_NAME = "DeviceReport";
        public const string DATE_FORMAT = "yyyy/MM/dd HH:mm:ss";
        /// <summary>
        /// Sentinel meaning no event log id; ToXElement leaves out LastEventLogId while it holds
        /// this value.
        /// </summary>
        public const int INVALID = -1;

        /// <summary>
        /// Dictionary of log text by event log id that keeps LatestEventLogId at the largest id
        /// added. Its Add and Clear hide the base methods, so calls made through a
        /// Dictionary&lt;int, string&gt; reference, or writes through the indexer, skip that
        /// tracking.
        /// </summary>
        public class EventLogDictionary: Dictionary<int, string>
        {
            private int latestEventLogId = INVALID;
            public int LatestEventLogId
            {
                set
                {
                    latestEventLogId = value;
                }
                get
                {
                    return latestEventLogId;
                }
            }

            /// <summary>
            /// A new key raises the latest id to max(latest, key); an existing key only has its
            /// text replaced. Example: adding ids 5 then 3 leaves the latest at 5, and re-adding 5
            /// changes nothing but its text.
            /// </summary>
            public new void Add(int key, string value)
            {
                if (!ContainsKey(key))
                {
                    base.Add(key, value);
                    latestEventLogId = Math.Max(latestEventLogId, key);
                }
                else
                {
                    this[key] = value;
                }
            }

            public void Add(EventLogDictionary eventlogDic)
            {
                foreach (var pair in eventlogDic)
                {
                    this.Add(pair.Key, pair.Value);
                }
            }

            /// <summary>
            /// Resets the latest id to INVALID along with the entries, so a cleared dictionary
            /// reports no last id.
            /// </summary>
            public new void Clear()
            {
                base.Clear();
                latestEventLogId = INVALID;
            }
        }

        #region Property
        public DateTime DateTime { get; set; }
        public string SystemSetting { get; set; }
        public string UserSetting { get; set; }
        public string SystemStatus { get; set; }
        public string ServiceStatus { get; set; }

        /// <summary>
        /// Stored in EventLogs rather than in the report. A value set higher than every key is
        /// kept, since later adds only take the maximum.
        /// </summary>
        public int LastEventLogId
        {
            set
            {
                EventLogs.LatestEventLogId = value;
            }
            get
            {
                return EventLogs.LatestEventLogId;
            }
        }
        public EventLogDictionary EventLogs { get; protected set; }
        #endregion

        public DeviceReport()
        {
            DateTime = DateTime.Now;

            EventLogs = new EventLogDictionary();
        }


        public XElement ToXElement()
        {
            XElement element = new XElement(NODE_NAME);
            // Formatted with the invariant culture so the separators stay '/' and ':', which
            // Create parses as ja-JP.
            string dateString = DateTime.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
            element.Add(new XAttribute("DateTime", dateString));

            // Null or empty text blocks are left out, so after a round trip Create leaves those
            // properties null rather than empty.
            if (!String.IsNullOrEmpty(SystemSetting))
            {
                element.Add(new XElement("SystemSetting", SystemSetting));
            }

            if (!String.IsNullOrEmpty(UserSetting))
            {
                element.Add(new XElement("UserSetting", UserSetting));
            }
            if (!String.IsNullOrEmpty(SystemStatus))
            {
                element.Add(new XElement("SystemStatus", SystemStatus));
            }
            if (!String.IsNullOrEmpty(ServiceStatus))
            {
                element.Add(new XElement("ServiceStatus", ServiceStatus));
            }
            if (LastEventLogId != INVALID)
            {
                element.Add(new XElement("LastEventLogId", LastEventLogId));
            }

            // Each entry becomes an EventLog element that holds the text, with its key in an Index
            // attribute, under one EventLogs element that is written only when there are entries.
            if (EventLogs.Count > 0)
            {
                XElement root = new XElement("EventLogs");
                foreach (var logEntry in EventLogs)
                {
                    XElement el = new XElement("EventLog", logEntry.Value);
                    el.Add((new XAttribute("Index", logEntry.Key)));
                    root.Add(el);
                }
                element.Add(root);
            }

            return element;
        }

        /// <summary>
        /// Malformed XML is caught and turned into null; otherwise the parsed element is handed to
        /// Create(XElement).
        /// </summary>
        public static DeviceReport Create(string xmlString)
        {
            XElement xe;
            try
            {
                using (var reader = new StringReader(xmlString))
                {
                    xe = XElement.Load(reader);
                }
            }
            catch (Exception)
            {
                return null;
            }

            return Create(xe);

        }

        /// <summary>
        /// A missing DateTime attribute, a non-numeric LastEventLogId or Index, or a missing Index
        /// attribute throws inside the try, and the whole report becomes null rather than partly
        /// filled. Missing optional elements leave their properties null.
        /// </summary>
        public static DeviceReport Create(XElement element)
        {
            DeviceReport report = new DeviceReport();
            try
            {
                XElement el;
                XAttribute att = element.Attribute("DateTime");
                report.DateTime = DateTime.Parse(att.Value, CultureInfo.CreateSpecificCulture("ja-JP"));

                el = element.Element("SystemSetting");
                if (el != null)
                {
                    report.SystemSetting = el.Value;
                }

                el = element.Element("UserSetting");
                if (el != null)
                {
                    report.UserSetting = el.Value;
                }

                el = element.Element("SystemStatus");
                if (el != null)
                {
                    report.SystemStatus = el.Value;

                }

                el = element.Element("ServiceStatus");
                if (el != null)
                {
                    report.ServiceStatus = el.Value;
                }

                // LastEventLogId is restored before the entries are added, so the result is the
                // larger of the two. Stored id 10 with entries at 3 and 4 stays 10, while stored
                // id 2 with the same entries becomes 4.
                el = element.Element("LastEventLogId");
                if (el != null)
                {
                    report.LastEventLogId = Int32.Parse(el.Value);
                }

                el = element.Element("EventLogs");
                if (el != null)
                {
                    foreach (var child in el.Elements("EventLog"))
                    {
                        int index = Int32.Parse(child.Attribute("Index").Value);
                        report.EventLogs.Add(index, child.Value);
                    }
                }

            }
            catch (Exception)
            {
                report = null;
            }
           
            return report;
        }
    }
}
