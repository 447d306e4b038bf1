/*
 * Serializes a device history snapshot into XML: a fixed version, the creation time, an optional
 * name, whichever setting and status elements are set, and an EventLogList built from event logs.
 * Each event log becomes an EventLog element whose parameter text is the fourth tab-separated
 * field of the log's string form. That text has invalid XML characters stripped and line breaks
 * flattened, and for JobStart events any token starting with Name or Media is removed. ToXmlString
 * only renders ToXElement as a string.
 */
using BranoZa.Components.DeviceSetting.Event;
using Jaltavel;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BranoZa.Components.DeviceSetting.DeviceHistoryInfos
{
    public class DeviceHistoryInfo
    {
        /// <summary>
        /// Fixed to 1.0.1 by the constructor and written as the Version attribute; callers cannot
        /// change it.
        /// </summary>
        public Version Version { get; private set; }
        public DateTime CreationDateTime { get; set; }
        public string HistoryName { get; set; }
        public XElement Summary { get; set; }
        public XElement SystemSetting { get; set; }
        public XElement UserSetting { get; set; }
        public XElement SystemStatus { get; set; }
        public XElement ServiceStatus{ get; set; }
        public XElement RealTimeStatus { get; set; }
        public List<EventLog> EventLogList { get; set; }

        public DeviceHistoryInfo()
        {
            // DHF version 現状1.0.1
            this.Version = new Version(1, 0, 1);

            CreationDateTime = DateTime.Now;
        }

        public string ToXmlString()
        {
            return ToXElement().ToString();
        }

        public XElement ToXElement()
        {
            XElement xel = new XElement("DeviceHistoryInfo");

            xel.Add(new XAttribute("Version", this.Version));
            // The slash in this pattern is the current culture's date separator, so the text
            // varies with culture; the time is kept to whole seconds with no time zone.
            xel.Add(new XAttribute("CreationDateTime", CreationDateTime.ToString("yyyy/MM/dd HH:mm:ss")));
            if (HistoryName != null)
            {
                xel.Add(new XAttribute("HistoryName", HistoryName));
            }

            // Each child is added only when set, in this fixed order; unset parts are simply
            // absent.
            if (Summary != null)
            {
                xel.Add(Summary);
            }
            if (SystemSetting != null)
            {
                xel.Add(SystemSetting);
            }
            if (UserSetting != null)
            {
                xel.Add(UserSetting);
            }
            if (SystemStatus != null)
            {
                xel.Add(SystemStatus);
            }
            if (ServiceStatus != null)
            {
                xel.Add(ServiceStatus);
            }
            if (RealTimeStatus != null)
            {
                xel.Add(RealTimeStatus);
            }
            // A null list omits EventLogList, while an empty list still yields an empty
            // EventLogList element.
            if (EventLogList != null)
            {
                // 履歴はEventLogList要素にまとめる
                XElement logs = new XElement("EventLogList");
                foreach (EventLog eventLog in EventLogList)
                {
                    XElement elog = ToXElement(eventLog);
                    logs.Add(elog);
                }
                xel.Add(logs);
            }

            return xel;
        }

        private XElement ToXElement(EventLog eventLog)
        {
            XElement elog = new XElement("EventLog");

            // X8 gives eight uppercase hex digits, zero padded, so Number 26 becomes 0000001A;
            // EventId below uses four digits, so JobStart becomes 001A.
            string s = string.Format("{0:X8}", eventLog.Number);
            elog.Add(new XAttribute("Number", s));

            s = eventLog.DateTime.ToString("yyyy/MM/dd HH:mm:ss");
            elog.Add(new XAttribute("DateTime", s));

            s = string.Format("{0:X4}", eventLog.Event.EventId);
            elog.Add(new XAttribute("EventId", s));

            // XAttribute rejects a null value, so EventName must be set.
            elog.Add(new XAttribute("EventName", eventLog.Event.EventName));

            s = GetParameterText(eventLog);
            elog.Add(new XAttribute("ParameterText", s));
            return elog;
        }

        private string GetParameterText(EventLog eventLog)
        {
            string s = eventLog.ToString();
            // Empty entries are dropped, so a run of tabs counts as one separator: a\tb\t\tc\tp1
            // p2 gives ss[3] = p1 p2. Three or fewer fields give empty text, and fields after the
            // fourth are ignored.
            string[] ss = s.Split(new string[] { "\t" }, StringSplitOptions.RemoveEmptyEntries);
            if (ss.Length <= 3)
            {
                return "";
            }

            s = ReplaceInvalidString(ss[3]);
            s = RemoveConfidentialParameter(s, eventLog.Event.EventId);

            return s;
        }


        #region 不正文字置換
        protected static Regex InvalidStringReplacer = CreateInvalidStringReplacer();
        protected string ReplaceInvalidString(string logStr)
        {
            logStr = InvalidStringReplacer.Replace(logStr, "");
            // Only CRLF pairs become ",   "; a lone CR or LF is kept.
            logStr = logStr.Replace("\r\n", ",   ");
            return logStr;
        }

        private static Regex CreateInvalidStringReplacer()
        {
            // Tab, LF and CR are not matched and survive; the surrogate range removes both halves
            // of a pair, so characters beyond the Basic Multilingual Plane vanish entirely.
            const string pattern =
                @"[\x00-\x08]|[\x0B-\x0C]|[\x0E-\x1F]|[\uD800-\uDFFF]|[\uFFFE-\uFFFF]";
            return new Regex(pattern, RegexOptions.Compiled);
        }
        #endregion

        // イベントログパラメーターテキストから機密情報パラメーターを抜く
        private string RemoveConfidentialParameter(string text, ushort id)
        {
            EventLogParameter param = null;
            // Only JobStart edits the text; every other id returns it unchanged.
            switch(EventIdHelper.ToEventId(id))
            {
                case EventId.JobStart:
                    if (param == null)
                        param = new EventLogParameter(text);
                    // Prefix match: every token beginning with Name or Media is dropped, so
                    // "Name=a Mode=1 Media=b" becomes "Mode=1".
                    param.RemoveElement("Name");  // データ名
                    param.RemoveElement("Media"); // Jobに設定されているメディア名
                    break;
            }

            if (param != null)
            {
                return param.ToString();
            }

            return text;
        }

        private class EventLogParameter
        {
            public EventLogParameter(string text)
            {
                this.Setup(text);
            }
            public List<string> Elements { get; private set; }

            public void Setup(string text)
            {
                this.Elements = new List<string>();
                // Splitting on single spaces keeps empty tokens, so ToString restores the original
                // spacing apart from removed tokens.
                string[] param = text.Split(new char[] { ' ' });
                this.Elements.AddRange(param);
            }

            public override string ToString()
            {
                // Split always yields at least one token, so Count reaches zero only when
                // RemoveElement has dropped them all.
                if (this.Elements.Count == 0)
                    return "";
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < this.Elements.Count - 1; i++)
                {
                    sb.Append(this.Elements[i]);
                    sb.Append(" ");
                }
                sb.Append(this.Elements[this.Elements.Count - 1]);
                return sb.ToString();
            }

            public void RemoveElement(string name)
            {
                // Walks backwards so RemoveAt does not shift entries that are not yet checked.
                for (int i = this.Elements.Count - 1; i >= 0; i--)
                {
                    if (this.Elements[i].StartsWith(name))
                        this.Elements.RemoveAt(i);
                }
            }
        }
    }
}
