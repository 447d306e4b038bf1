/*
 * Tracks each device's saved ink state and turns changes in it into pending mail entries. Setup
 * stores the mail and notification settings and builds an InkStatus for each Rip or Printer
 * device, loading it from InkStatus.xml under DeviceHistoryFolderPath and the device's working
 * folder. UpdateDeviceStatus, called with each freshly polled device, clears that device's pending
 * list. For a watched inkjet device, it compares the stored InkStatus with one built from the
 * current raw status and may add an InkRemainMailEntry for the colours reported low.
 * GetPreMailEntryList hands out these lists. CombinedDeviceInfoList must be non-null when Setup
 * runs, and Setup must come before updates have any effect.
 */
using Jaltavel;
using Jaltavel.Device;
using System;
using System.Net.Mail;
using BranoZa.Components.Core;
using BranoZa.Components.CommonUI;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.Components.EventMail.StateMachine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;
using BranoZa.InkColors;
using System.Linq;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// メール通知を行うイベントメール通知へのインターフェース。
    /// </summary>
    public class EventMailManager
    {
        /// <summary>
        /// The devices that InitializeTarget walks; its objects are the keys of every per-device
        /// dictionary here.
        /// </summary>
        private CombinedDeviceInfoList combinedDeviceInfoList;

        /// <summary>
        /// インク状態と検出結果を管理するディクショナリー。キーとなるデバイス情報オブジェクトは<see cref="combinedDeviceInfoList"/>に相当するものです。
        /// </summary>
        private Dictionary<CombinedDeviceInfo, InkStatus> inkStatusList = new Dictionary<CombinedDeviceInfo, InkStatus>();

        /// <summary>
        /// Pre-Mail 検出リスト。
        /// </summary>
        private Dictionary<CombinedDeviceInfo, List<PreMailEntry>> preMailEntryList = new Dictionary<CombinedDeviceInfo, List<PreMailEntry>>();

        /// <summary>
        /// デバイスのフォルダーストレージパスを設定・取得する。
        /// </summary>
        public string DeviceHistoryFolderPath { get; set; }

        /// <summary>
        /// デバイスの動作状態を管理するステートマシン。<br />
        /// キーとなるデバイス情報オブジェクトは<see cref="CombinedDeviceInfoList"/>プロパティで指定されたものです。
        /// </summary>
        private Dictionary<CombinedDeviceInfo, DeviceOperatingStateMachine> deviceOperatingStateMachineList = new Dictionary<CombinedDeviceInfo, DeviceOperatingStateMachine>();

        /// <summary>
        /// Code here only checks this for null, to tell whether Setup has run before reinitialising
        /// in the CombinedDeviceInfoList setter.
        /// </summary>
        private MailSettings mailSettings = null;

        /// <summary>
        /// Holds each device's watch state and applied setting name; while it is null,
        /// UpdateDeviceStatus does nothing.
        /// </summary>
        private EventMailInfoList eventMailInfoList;

        /// <summary>
        /// Searched by SettingName in FindNotificationSetting.
        /// </summary>
        private List<NotificationSetting> notificationSettingList;

        TraceSource tracer = new TraceSource("EventMailManager：");
        /// <summary>
        /// A single flag for the whole manager, not per device. It is set when a device's second
        /// power turns on and cleared by the next update of any device that reaches the adoption
        /// step.
        /// </summary>
        private bool inkInfoGet = false;

        public EventMailManager()
        {
            combinedDeviceInfoList = null;
            mailSettings = null;

            inkInfoGet = false;
        }

        /// <summary>
        /// デバイス設定のコレクションを設定、取得する。
        /// </summary>
        public CombinedDeviceInfoList CombinedDeviceInfoList
        {
            get { return combinedDeviceInfoList; }
            // Assigning a new list drops all pending entries, and it rebuilds the ink states only
            // when Setup has already supplied mail settings.
            set
            {
                combinedDeviceInfoList = value;
                preMailEntryList.Clear();

                if (mailSettings == null) return;

                InitializeTarget();
            }
        }

        /// <summary>
        /// このクラスのインスタンスを初期化します。
        /// </summary>
        /// <param name="mailSettings">初期化に使用するメール設定情報。</param>
        /// <param name="eventMailInfoList"></param>
        /// <param name="notificationSettingList"></param>
        public void Setup(MailSettings mailSettings, EventMailInfoList eventMailInfoList, List<NotificationSetting> notificationSettingList)
        {
            this.mailSettings = mailSettings;
            this.eventMailInfoList = eventMailInfoList;
            this.notificationSettingList = notificationSettingList;

            // Runs InitializeTarget, which walks CombinedDeviceInfoList, so that list must already
            // be assigned.
            InitializeTarget();
        }

        private void InitializeTarget()
        {
            tracer.TraceInformation("■管理者所有物の初期化");
            InitializeTarget_InkStatus();
        }

        /// <summary>
        /// Discards all stored ink states and rebuilds them from files. Only Rip and Printer
        /// devices get one, and the list holding the same device object twice makes Dictionary.Add
        /// throw.
        /// </summary>
        private void InitializeTarget_InkStatus()
        {
            tracer.TraceInformation(" - インク状態");

            inkStatusList.Clear();

            foreach (CombinedDeviceInfo combinedDeviceInfo in CombinedDeviceInfoList)
            {
                if (IsInkjectPrinter(combinedDeviceInfo))
                {
                    tracer.TraceInformation("  {0}", combinedDeviceInfo.NickName);
                    InkStatus inkStatus = new InkStatus(combinedDeviceInfo.ModelInfo.HeadPositionIndexList);
                    inkStatusList.Add(combinedDeviceInfo, inkStatus);
                    inkStatus.InkStatusFilePath = this.MakeInkStatusFilePath(combinedDeviceInfo);
                    inkStatus.Load();
                }
            }
        }

        /// <summary>
        /// 引数に与えられたデバイス情報の作業ディレクトリからインク状態ファイルのパスを作成する。
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private string MakeInkStatusFilePath(CombinedDeviceInfo info)
        {
            // For a DeviceHistoryFolderPath of C:\Hist and a working folder dev1, the result is
            // C:\Hist\dev1\InkStatus.xml; with an invalid folder name, it is empty.
            if (!info.IsWorkingFolderNameValid) return string.Empty;
            return Path.Combine(Path.Combine(this.DeviceHistoryFolderPath, info.WorkingFolderName), "InkStatus.xml");
        }

        /// <summary>
        /// インク状態を読み込む。
        /// </summary>
        public void LoadStatusAll()
        {
            // Devices without a stored ink state are passed through but LoadStatus ignores them.
            foreach (CombinedDeviceInfo info in this.combinedDeviceInfoList)
            {
                this.LoadStatus(info);
            }
        }

        /// <summary>
        /// 與えられたデバイス情報オブジェクトのインク状態を読み込む。
        /// </summary>
        /// <param name="info"></param>
        public void LoadStatus(CombinedDeviceInfo info)
        {
            InkStatus ink;
            if (this.inkStatusList.TryGetValue(info, out ink))
            {
                // The path is rebuilt on every load, so a changed DeviceHistoryFolderPath takes
                // effect without reinitialising.
                ink.InkStatusFilePath = this.MakeInkStatusFilePath(info);
                ink.Load();
            }
        }

        /// <summary>
        /// インク状態を保存する。
        /// </summary>
        public void SaveStatusAll()
        {
            foreach (CombinedDeviceInfo info in this.combinedDeviceInfoList)
            {
                this.SaveStatus(info);
            }
        }

        /// <summary>
        /// Writes only devices that InitializeTarget gave an ink state, and only while that state
        /// says the second power is on.
        /// </summary>
        public void SaveStatus(CombinedDeviceInfo info)
        {
            InkStatus ink;
            if (this.inkStatusList.TryGetValue(info, out ink))
            {
                if(!ink.IsSecondPowerOn) return; //二次電源が入っていない場合は、保存しない
                ink.InkStatusFilePath = this.MakeInkStatusFilePath(info);
                ink.Save();
            }
        }

        /// <summary>
        /// 初期状態を保存する。
        /// 既にインク状態ファイルが存在する場合は、通知済みの情報を引き継ぐ。
        /// </summary>
        /// <param name="info"></param>
        public void SaveInitialStatus(CombinedDeviceInfo info)
        {
            // Builds a fresh state from the device's current raw status and writes it to disk,
            // without touching the in-memory entry in inkStatusList.
            if (!IsInkjectPrinter(info)) return;
            KeyObject summaryKey = new KeyObject(Encoding.ASCII);
            if (!summaryKey.SetupCurrentVersion(info, ServiceType.InkStatus))
            {
                tracer.TraceInformation("SaveInitialStatus サマリーが不正です。");
                return;
            }

            InkStatus inkStatus = new InkStatus(info.ModelInfo.HeadPositionIndexList, summaryKey);
            string inkStatusFilePath = this.MakeInkStatusFilePath(info);
            inkStatus.InkStatusFilePath = inkStatusFilePath;

            // Notified flags carry over only when both arrays exist and have the same length.
            // Otherwise the new state's own flags are saved, so earlier notifications are
            // forgotten.
            if (File.Exists(inkStatusFilePath))
            {
                InkStatus oldInkStatus = new InkStatus(info.ModelInfo.HeadPositionIndexList);
                oldInkStatus.InkStatusFilePath = inkStatusFilePath;
                oldInkStatus.Load();

                if (inkStatus.MailAlreadyPosted != null && oldInkStatus.MailAlreadyPosted != null && inkStatus.MailAlreadyPosted.Length == oldInkStatus.MailAlreadyPosted.Length)
                {
                    inkStatus.MailAlreadyPosted = oldInkStatus.MailAlreadyPosted;
                }
            }
            // Unlike SaveStatus, this saves whatever the second-power state is.
            inkStatus.Save();
        }

        /// <summary>
        /// Returns the first setting with an exactly equal name, or null when none matches.
        /// </summary>
        private NotificationSetting FindNotificationSetting(string settingName)
        {
            foreach (NotificationSetting notificationSetting in this.notificationSettingList)
            {
                if (notificationSetting.SettingName == settingName)
                {
                    return notificationSetting;
                }
            }
            return null;
        }

        /// <summary>
        /// A device with no firmware description counts as non-inkjet; only the Rip and Printer
        /// types count as inkjet.
        /// </summary>
        private bool IsInkjectPrinter(CombinedDeviceInfo info)
        {
            if (info.FirmwareInfo == null) return false;
            switch (info.FirmwareInfo.DeviceType)
            {
                case DeviceType.Rip:
                case DeviceType.Printer:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 定期処理で取得したデバイスの状態情報をもとに PreMail 情報の更新を行う。
        /// </summary>
        /// <param name="combinedDeviceInfo">状態を更新するデバイス情報オブジェクト。</param>
        public void UpdateDeviceStatus(CombinedDeviceInfo combinedDeviceInfo)
        {
            if (eventMailInfoList == null) { return; }
            if (combinedDeviceInfo == null) { return; }

            var preMailEntry = new List<PreMailEntry>();
            // The existing list object is reused, so a list returned earlier by
            // GetPreMailEntryList sees the refill. Clearing it first means entries last only until
            // the next update of the same device.
            if (!this.preMailEntryList.TryGetValue(combinedDeviceInfo, out preMailEntry))
            {
                preMailEntry = new List<PreMailEntry>();
                this.preMailEntryList[combinedDeviceInfo] = preMailEntry;
            }
            preMailEntry.Clear();

            EventMailInfo eventMailInfo = null;
            eventMailInfoList.TryGetValue(combinedDeviceInfo, out eventMailInfo);
            if (eventMailInfo == null)
            {
                return;
            }
            // An unknown or unwatched device is left with an empty list.
            if (eventMailInfo.WatchStatus != WatchStatus.Watching)
            {
                return; //監視中以外は処理しない
            }

            tracer.TraceInformation("■UpdateDeviceStatus : {0}", combinedDeviceInfo.NickName);

            KeyObject summaryKey = new KeyObject(Encoding.ASCII);
            // Without a key set up for the current firmware, no ink state can be decoded, so no
            // entry is made.
            if (!summaryKey.SetupCurrentVersion(combinedDeviceInfo, ServiceType.InkStatus))
            {
                tracer.TraceInformation("サマリーが不正です。");
                return;
            }

            if (IsInkjectPrinter(combinedDeviceInfo))
            {
                var inkPremailEntry = UpdateDeviceStatus_InkStatus(combinedDeviceInfo, summaryKey);
                if (inkPremailEntry != null)
                {
                    preMailEntry.Add(inkPremailEntry);
                }
            }
        }

        /// <summary>
        /// インク状態のPreMail作成
        /// インク状態のステートマシンの更新、PreMail作成をする
        /// </summary>
        /// <param name="combinedDeviceInfo"></param>
        private InkRemainMailEntry UpdateDeviceStatus_InkStatus(CombinedDeviceInfo combinedDeviceInfo, KeyObject summaryKey)
        {
            // First handles power and setup transitions. If the second power has just come on, the
            // stored state is replaced and nothing is produced. If the state was never set up, or
            // the flag from that power-on is still set, the new state is adopted and saved. Only
            // while the power is on does it compare states and return an entry for the colours
            // reported.
            InkRemainMailEntry result = null;
            tracer.TraceInformation("  - InkStatus");


            InkStatus currentStatus = null;
            //現在のステータスを取得
            inkStatusList.TryGetValue(combinedDeviceInfo, out currentStatus);
            if (currentStatus == null)
            {
                return null;
            }
            InkStatus newStatus = null;
            // The constructor can throw on the raw status; that poll then produces no entry and
            // leaves the stored state as it was.
            try
            {
                newStatus = new InkStatus(combinedDeviceInfo.ModelInfo.HeadPositionIndexList, summaryKey);
            }
            catch (Exception)
            {
                //new時にはPreMailを作成しない
                return null;
            }

            if (!currentStatus.IsSecondPowerOn)
            {
                if (newStatus.IsSecondPowerOn)
                {
                    //二次電源が入った場合
                    inkInfoGet = true; //電源を入れた場合注意フラグをセットしておく
                    //ステート情報を更新しておく
                    this.inkStatusList[combinedDeviceInfo] = newStatus;
                    currentStatus = newStatus;
                    return null; //PreMail作成はせず、この時の状態を保存しておく
                }
            }
            
            //インク残量情報がない場合は、インク残量情報を更新しておく。
            //状態が未取得の場合(ジョブ開始時)は、PreMailをつくらない
            if (!currentStatus.IsSetupDone || inkInfoGet)
            {
                inkInfoGet = false; //電源入れた直後の作成なら、注意フラグをクリアしておく
                //ステート情報を更新しておく
                this.inkStatusList[combinedDeviceInfo] = newStatus;
                currentStatus = newStatus;
                // From here currentStatus and newStatus are the same object, so the comparison
                // below runs the state against itself.
                SaveStatus(combinedDeviceInfo);
            }

            // This must come before the power flag is copied below: SaveStatus writes only while
            // the stored flag is still on, so it saves the last powered state.
            if (currentStatus.IsSecondPowerOn && !newStatus.IsSecondPowerOn)
            {
                //二次電源が落とされた場合は
                SaveStatus(combinedDeviceInfo);
            }

            currentStatus.IsSecondPowerOn = newStatus.IsSecondPowerOn; //更新

            if (!newStatus.IsSecondPowerOn)
            {
                return null; //二次電源が切れている場合は作成しない
            }

            // The indexer cannot fail here because UpdateDeviceStatus already found this device's
            // entry.
            string settingName = this.eventMailInfoList[combinedDeviceInfo].AppliedSettingName;
            var ns = FindNotificationSetting(settingName);
            if (ns == null)
            {
                return null;
            }

            // The threshold is copied from the applied setting on every poll, so a changed setting
            // applies at the next comparison.
            currentStatus.LowInkPercent = ns.LowInkPercent;
            ushort[] listUshort = currentStatus.GetInkRemainPreMail(newStatus);

            if (listUshort.Length > 0)
            {
                DumpArray("PreMail対象 : ", "{0:X2} ", listUshort);

                List<InkColor> ic = new List<InkColor>();
                StringBuilder sb = new StringBuilder("-> ");
                var detector = new InkColorDetector(summaryKey);

                // Several codes can map to one colour, and each colour is kept once in first-seen
                // order: codes A, B, A that all detect as one colour give a single entry.
                foreach (var v in listUshort)
                {
                    var col = detector.Detect(v);
                    if (!ic.Contains(col))
                    {
                        ic.Add(col);
                        sb.AppendFormat("{0} ", col.ToTwoLetterName());
                    }
                }

                tracer.TraceInformation(sb.ToString());

                DateTime dt = DateTime.Now;

                result = new InkRemainMailEntry(dt, combinedDeviceInfo.NickName, ic.ToArray());
                // Saved only when an entry was made; the power is known to be on here, so
                // SaveStatus does write.
                SaveStatus(combinedDeviceInfo);
            }
            return result;
        }

        private void Dump(string name, string s)
        {

        }

        private void DumpArray<T>(string name, string format, T[] arr)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(name);
            if (arr != null)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    sb.AppendFormat(format, arr[i]);
                }
            }
            else
            {
                sb.Append("null");
            }
        }
        /// <summary>
        /// 与えられたデバイス情報オブジェクトに紐付いている PreMail エントリーのリストを返します。
        /// ただし、紐付きが存在しない場合もあることに注意してください。
        /// </summary>
        /// <param name="combinedDeviceInfo">デバイス情報オブジェクト。</param>
        /// <returns>デバイス情報オブジェクトに紐づいている PreMail エントリーのリスト。</returns>
        public List<PreMailEntry> GetPreMailEntryList(CombinedDeviceInfo combinedDeviceInfo)
        {
            // Returns the live list kept for the device, which the next UpdateDeviceStatus clears
            // and refills. For an unknown device, it returns a new empty list that is not stored.
            List<PreMailEntry> entryList;
            if (!preMailEntryList.TryGetValue(combinedDeviceInfo, out entryList))
            {
                entryList = new List<PreMailEntry>();
            }
            return entryList;
        }
    }
}
