using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Jaltavel;
using Jaltavel.Device;
using BranoZa.Common.RemoteService;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.DeviceHistoryInfos;
using BranoZa.Components.DeviceSetting.Event;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// Keeps each device's history (its events, settings and status) in
    /// ApplicationDataPath\DeviceHistory\&lt;working folder&gt;\DeviceHistory.dhf, in the
    /// DeviceHistoryInfo form, and turns the events it reads into mail entries.
    /// </summary>
    public class DeviceHistoryManager
    {
        const string HISTORY_DIR_NAME = "DeviceHistory";
        const string HISTORY_FILE_NAME = "DeviceHistory.dhf";

        /// <summary>
        /// The events that may mail as an emergency stop. CancelStart mails only when it carries a
        /// reason other than UserCancel.
        /// </summary>
        static readonly EventId[] EmergencyStopEvents =
        {
            EventId.ServiceCall, EventId.ServoError, EventId.LowTempError, EventId.HighTempError, EventId.CancelStart,
            EventId.DisconnectCarriageError, EventId.FeedMotorError, EventId.ScanMotorError, EventId.SystemError, EventId.FatalError,
        };

        /// <summary>
        /// Guarded by locking this dictionary. GetPreMailEntryList drains a device's entries, so
        /// each entry is handed out once.
        /// </summary>
        readonly Dictionary<CombinedDeviceInfo, List<PreMailEntry>> preMailEntries = new Dictionary<CombinedDeviceInfo, List<PreMailEntry>>();
        /// <summary>
        /// One collector per device, created on first use and kept. It is also the lock that
        /// serializes every read and write of that device's history file.
        /// </summary>
        readonly Dictionary<CombinedDeviceInfo, DeviceHistoryCollector> collectors = new Dictionary<CombinedDeviceInfo, DeviceHistoryCollector>();
        /// <summary>
        /// Device Guids, set and cleared only by SyncRemoteManagementInfo.
        /// </summary>
        readonly HashSet<Guid> managedByThisPC = new HashSet<Guid>();
        // The job each device started last: a job's end names no job of its own.
        readonly Dictionary<CombinedDeviceInfo, string> lastJobNames = new Dictionary<CombinedDeviceInfo, string>();
        // The device's latest event when its history began: what it logged until then is its past.
        readonly Dictionary<CombinedDeviceInfo, uint> pastEventNumbers = new Dictionary<CombinedDeviceInfo, uint>();

        public DeviceHistoryManager()
        {
            // The uploader serves only the devices that SyncRemoteManagementInfo has marked as
            // managed by this PC.
            DeviceHistoryCycleUploader = new DeviceHistoryCycleUploader { IsManagedByThisPC = info => managedByThisPC.Contains(info.Guid) };
        }

        /// <summary>
        /// Whether the history is uploaded at each cycle (the Manager edition). The event reading
        /// that event mail needs runs in every edition.
        /// </summary>
        public bool Enabled { get; set; }

        public string ApplicationDataPath { get; set; }

        public CombinedDeviceInfoList CombinedDeviceInfoList { get; set; }

        public DeviceHistoryCycleUploader DeviceHistoryCycleUploader { get; private set; }

        public void Start()
        {
            // Only Start checks Enabled. Stop disposes the timer only if one exists.
            if (Enabled)
                DeviceHistoryCycleUploader.Start();
        }

        public void Stop()
        {
            DeviceHistoryCycleUploader.Stop();
        }

        /// <summary>
        /// Takes, for every device, whether this PC manages it.
        /// </summary>
        public void SyncRemoteManagementInfo(string installationId)
        {
            // A null list counts as empty.
            foreach (CombinedDeviceInfo info in CombinedDeviceInfoList ?? new CombinedDeviceInfoList())
                SyncRemoteManagementInfo(info, installationId);
        }

        public void SyncRemoteManagementInfo(ICombinedDeviceInfo combinedDeviceInfo, string installationId)
        {
            // Other ICombinedDeviceInfo implementations are ignored.
            var info = combinedDeviceInfo as CombinedDeviceInfo;
            if (info == null)
                return;
            lock (managedByThisPC)
            {
                if (RemoteInfoManager.IsManagedByThisPC(info, installationId))
                    managedByThisPC.Add(info.Guid);
                else
                    managedByThisPC.Remove(info.Guid);
            }
        }

        public string MakeDeviceHistoryFilePath(CombinedDeviceInfo info)
        {
            // This does not check WorkingFolderName; the readers and writers check
            // IsWorkingFolderNameValid first.
            return Path.Combine(ApplicationDataPath, HISTORY_DIR_NAME, info.WorkingFolderName, HISTORY_FILE_NAME);
        }

        /// <summary>
        /// Reads the events the device logged since the last reading into its history. The events
        /// it logged before its history began are its past: they are kept, but tell no mail.
        /// </summary>
        public void UpdateDeviceHistory(CombinedDeviceInfo info)
        {
            lock (Collector(info))
            {
                if (!info.IsWorkingFolderNameValid || info.FirmwareInfo == null)
                    return;
                // Taken before Accumulate creates the file. A new history is written even with no
                // events, so the file exists and the past boundary is recorded.
                bool isNew = !File.Exists(MakeDeviceHistoryFilePath(info));
                // Asks for the events after the highest number in the file, or after 0 when there
                // is no history.
                EventLogList events = Collector(info).CollectEvents(LastEventNumber(info));
                // Null means the reading failed, and nothing is written.
                if (events == null || (events.Count == 0 && !isNew))
                    return;
                Accumulate(info, history => AddEvents(history, events));
                lock (preMailEntries)
                {
                    // Only a new history sets the boundary. If the entry is absent, past stays 0
                    // and every event read now may mail.
                    if (isNew)
                        pastEventNumbers[info] = Collector(info).DeviceEventNumber;
                    uint past;
                    pastEventNumbers.TryGetValue(info, out past);
                    if (!preMailEntries.ContainsKey(info))
                        preMailEntries[info] = new List<PreMailEntry>();
                    // Only events past the boundary go through ToPreMailEntry, so a JobStart in
                    // the past records no job name. A null result means no mail.
                    preMailEntries[info].AddRange(events.Where(e => e.Number > past).Select(e => ToPreMailEntry(info, e)).Where(e => e != null));
                }
            }
        }

        /// <summary>
        /// Whether the last reading reached the device's latest event.
        /// </summary>
        public bool VerifyEventLogAccumulatingCompleted(CombinedDeviceInfo info)
        {
            // Compares against the device's number as the collector last read it.
            return LastEventNumber(info) >= Collector(info).DeviceEventNumber;
        }

        /// <summary>
        /// The mail entries of the events read since the last call.
        /// </summary>
        public List<PreMailEntry> GetPreMailEntryList(CombinedDeviceInfo info)
        {
            lock (preMailEntries)
            {
                List<PreMailEntry> list;
                if (!preMailEntries.TryGetValue(info, out list))
                    return new List<PreMailEntry>();
                preMailEntries.Remove(info);
                return list;
            }
        }

        /// <summary>
        /// The history a newly managed device starts with: its settings, its status and the
        /// events it logged so far.
        /// </summary>
        public bool AccumulateInitialDeviceHistory(CombinedDeviceInfo info)
        {
            // Both run even when the first fails. The result ignores the event reading.
            bool settings = AccumulateDhySetting(info);
            bool status = AccumulateDhyStatus(info);
            // Read until the device's latest event, while each reading gets further.
            uint last;
            // The loop also stops when a reading adds nothing, so a log that cannot advance ends
            // the loop. For example, if the last number stays at 120 after a pass, the loop ends.
            do
            {
                last = LastEventNumber(info);
                UpdateDeviceHistory(info);
            } while (!VerifyEventLogAccumulatingCompleted(info) && LastEventNumber(info) > last);
            return settings && status;
        }

        public bool AccumulateDhyStatus(CombinedDeviceInfo info)
        {
            return AccumulateTables(info, ServiceType.Summary, ServiceType.SystemStatus, ServiceType.ServiceStatus, ServiceType.RealTimeStatus);
        }

        public bool AccumulateDhySetting(CombinedDeviceInfo info)
        {
            return AccumulateTables(info, ServiceType.SystemSetting, ServiceType.UserSetting);
        }

        /// <summary>
        /// Writes a file of the device's history, with the events after the given number; with a
        /// maximum size, the oldest of those events are left out until it fits.
        /// </summary>
        public bool CreateDhyFile(CombinedDeviceInfo info, uint maxDataSize, uint afterEventNumber, out string filePath, out uint dataSize)
        {
            filePath = null;
            dataSize = 0;
            lock (Collector(info))
            {
                // Works on a loaded copy, so the history file itself is not changed.
                XElement history = LoadHistory(info);
                if (history == null)
                    return false;
                XElement list = history.Element("EventLogList");
                foreach (XElement log in list.Elements().Where(e => EventNumber(e) <= afterEventNumber).ToList())
                    log.Remove();
                history.SetAttributeValue("CreationDateTime", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss"));
                string text = history.ToString();
                // A maxDataSize of 0 means no limit. Removal goes oldest first. The limit counts
                // characters of the text, while dataSize is the written file's length in bytes. If
                // the text still does not fit once every event is gone, it is written anyway.
                while (maxDataSize > 0 && text.Length > maxDataSize && list.HasElements)
                {
                    list.Elements().First().Remove();
                    text = history.ToString();
                }
                // A new temporary file on every call. It is not deleted here.
                filePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".dhy");
                File.WriteAllText(filePath, text);
                dataSize = (uint)new FileInfo(filePath).Length;
                return true;
            }
        }

        DeviceHistoryCollector Collector(CombinedDeviceInfo info)
        {
            lock (collectors)
            {
                DeviceHistoryCollector collector;
                if (!collectors.TryGetValue(info, out collector))
                    collectors[info] = collector = new DeviceHistoryCollector(info);
                return collector;
            }
        }

        uint LastEventNumber(CombinedDeviceInfo info)
        {
            XElement history = LoadHistory(info);
            XElement list = history?.Element("EventLogList");
            // Returns 0 when there is no file, the file is unreadable, or it has no events. Takes
            // the highest number, not the last element.
            return list == null || !list.HasElements ? 0 : list.Elements().Max(e => EventNumber(e));
        }

        static uint EventNumber(XElement eventLog)
        {
            // Number is stored as hex text. A missing or non-hex value throws.
            return uint.Parse((string)eventLog.Attribute("Number"), NumberStyles.HexNumber);
        }

        bool AccumulateTables(CombinedDeviceInfo info, params ServiceType[] types)
        {
            if (!info.IsWorkingFolderNameValid || info.FirmwareInfo == null)
                return false;
            lock (Collector(info))
            {
                // Tables are read before the file is touched. A table that fails to read is
                // skipped, and its earlier copy stays.
                var tables = types.Select(type => new { type, data = Collector(info).CollectTable(type) }).Where(t => t.data != null).ToList();
                Accumulate(info, history =>
                {
                    foreach (var table in tables)
                    {
                        history.Element(table.type.ToString())?.Remove();
                        // Replaces the table, placed before EventLogList, as hex without dashes.
                        // For example, bytes 0A FF become "0AFF".
                        history.Element("EventLogList").AddBeforeSelf(new XElement(table.type.ToString(), BitConverter.ToString(table.data).Replace("-", "")));
                    }
                });
                // True when at least one table was read.
                return tables.Count > 0;
            }
        }

        void Accumulate(CombinedDeviceInfo info, Action<XElement> change)
        {
            // A missing or unparsable file is replaced by an empty history, so an unparsable
            // file's events are lost on the next save.
            XElement history = LoadHistory(info)
                ?? new DeviceHistoryInfo { HistoryName = info.WorkingFolderName, EventLogList = new List<EventLog>() }.ToXElement();
            change(history);
            string path = MakeDeviceHistoryFilePath(info);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            history.Save(path);
        }

        static void AddEvents(XElement history, EventLogList events)
        {
            XElement list = history.Element("EventLogList");
            // Goes through DeviceHistoryInfo so the new entries have the same form as the ones
            // already in the file.
            list.Add(new DeviceHistoryInfo { EventLogList = events.ToList() }.ToXElement().Element("EventLogList").Elements());
            // Keeps at most DefaultMaxCollectSize entries, dropping the oldest. For example, 5
            // entries over the limit drop the first 5. The Min keeps the cast within int.
            int excess = list.Elements().Count() - (int)Math.Min(DeviceHistoryCollector.DefaultMaxCollectSize, int.MaxValue);
            foreach (XElement log in list.Elements().Take(Math.Max(0, excess)).ToList())
                log.Remove();
        }

        XElement LoadHistory(CombinedDeviceInfo info)
        {
            string path = MakeDeviceHistoryFilePath(info);
            try
            {
                // Only XmlException is caught. I/O errors propagate.
                return File.Exists(path) ? XElement.Load(path) : null;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }

        PreMailEntry ToPreMailEntry(CombinedDeviceInfo info, EventLog log)
        {
            EventId id = EventIdHelper.ToEventId(log.Event.EventId);
            string jobName;
            if (id == EventId.JobStart)
                return new JobStartMailEntry(log.DateTime, info.NickName, lastJobNames[info] = Parameter(log.Event, "Name"));
            if (id == EventId.JobDone)
                return new JobDoneMailEntry(log.DateTime, info.NickName, lastJobNames.TryGetValue(info, out jobName) ? jobName : string.Empty);
            if (!EmergencyStopEvents.Contains(id))
                return null;
            CancelStart_Reason reason;
            // A reason that parses is attached to any emergency event, not only CancelStart.
            bool hasReason = Enum.TryParse(Parameter(log.Event, "Reason"), out reason);
            if (id == EventId.CancelStart && (!hasReason || reason == CancelStart_Reason.UserCancel))
                return null;
            return new EmergencyStopMailEntry(log.DateTime, info.NickName, id, hasReason ? reason : (CancelStart_Reason?)null);
        }

        /// <summary>
        /// An item "name=value" of the event's parameter text (its decoder's ToString), or an empty
        /// string.
        /// </summary>
        static string Parameter(Jaltavel.Event e, string name)
        {
            // Items are split on spaces, so a value containing a space is cut there. The first
            // match wins.
            string item = e.ToString().Split(' ').FirstOrDefault(i => i.StartsWith(name + "="));
            return item == null ? string.Empty : item.Substring(name.Length + 1);
        }
    }

    /// <summary>
    /// Manager edition: at each cycle, the status of each device this PC manages is added to its
    /// history and the history is uploaded.
    /// </summary>
    public class DeviceHistoryCycleUploader
    {
        /// <summary>
        /// Six hours in milliseconds (21,600,000). The first upload comes one cycle after Start,
        /// not at Start.
        /// </summary>
        const int CYCLE = 6 * 60 * 60 * 1000;

        Timer timer;

        public Func<CombinedDeviceInfo, bool> AccumulateDhyStatus { get; set; }

        public Func<CombinedDeviceInfo, UploadDeviceHistoryUploadType, UploadDeviceHistoryResult> UploadDeviceHistory { get; set; }

        public InstallationAssistant InstallationAssistant { get; set; }

        public CombinedDeviceInfoList CombinedDeviceInfoList { get; set; }

        internal Func<CombinedDeviceInfo, bool> IsManagedByThisPC { get; set; }

        public void Start()
        {
            lock (this)
            {
                // A second Start keeps the running timer.
                if (timer == null)
                    timer = new Timer(state => Upload(), null, CYCLE, CYCLE);
            }
        }

        public void Stop()
        {
            lock (this)
            {
                timer?.Dispose();
                timer = null;
            }
        }

        void Upload()
        {
            // Without an installation ID, nothing is uploaded.
            if (InstallationAssistant == null || !InstallationAssistant.HasInstallationId)
                return;
            // A snapshot, so changes to the list during the run do not affect it.
            foreach (CombinedDeviceInfo info in (CombinedDeviceInfoList ?? new CombinedDeviceInfoList()).ToArray())
            {
                if (!IsManagedByThisPC(info))
                    continue;
                // Fresh status goes in before uploading. The upload runs even when the status
                // reading fails.
                AccumulateDhyStatus(info);
                UploadDeviceHistory(info, UploadDeviceHistoryUploadType.Normal);
            }
        }
    }
}
