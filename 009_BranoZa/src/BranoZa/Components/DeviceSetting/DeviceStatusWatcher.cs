/*
 * Watches registered devices and raises StatusChanged when a device reports a different status, or
 * when the check that the responder is the registered device changes its result. Register creates
 * one StatusNotifyer per CombinedDeviceInfo. Start can first fetch each status synchronously, then
 * a background thread starts the notifiers at staggered times within the interval. Each notifier
 * callback goes through DeviceStatusChanged, which admits one callback at a time and checks the
 * device's identity. It then follows FMI version changes and compares the result with
 * prevStatusList. The static GetStatus and GetStatusTable run one-off queries that do not touch
 * any watcher state.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Collections;
using Jaltavel.Device;
using Jaltavel;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting.Utility;

namespace BranoZa.Components.DeviceSetting
{
	public class DeviceStatusWatcher
	{
        /// <summary>
        /// The source is created with SourceLevels.Off, so its TraceInformation calls emit nothing
        /// unless the switch level is raised.
        /// </summary>
        private TraceSource tracer = new TraceSource("DeviceStatusWatcher", SourceLevels.Off);

		#region "列挙型"
		/// <summary>
		/// Records which identity test InspectDeviceOwnStatus_Inspect applied; it is used only in
		/// the error log text.
		/// </summary>
		private enum InspectDeviceOwnStatusType
		{
			VerifiedConnectionSummary = 0,
			WorkingFolderName = 1
		};
		#endregion

		#region "Static"
		/// <summary>
		/// ステータス取得
		/// </summary>
		/// <param name="combinedDeviceInfo"></param>
        /// <param name="timeout">ステータス取得のタイムアウト値[msec]</param>
		/// <returns></returns>
		public static Jaltavel.Device.DeviceStatus GetStatus(CombinedDeviceInfo combinedDeviceInfo, uint timeout)
		{
			// ステータスの初期値
			Jaltavel.Device.DeviceStatus status = null;
			// This uses the Summary port of the latest firmware version, not the device's current
			// FMI version. Any exception, such as missing firmware info, is swallowed, so a null
			// return covers both failure and no reply.
			try
			{
				// 最新バージョンの情報を取得
				ServicePortInfo summaryInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.LatestVerisonInfo.ServicePortInfoList.Find(Jaltavel.Device.ServiceType.Summary);
				// ステータスを取得する
				status = StatusNotifyer.GetStatus(combinedDeviceInfo.DeviceInfo.ConnectionSetting, summaryInfo, timeout);
			}
			catch (Exception)
			{
			}
			return status;
		}

		/// <summary>
		/// ステータスを取得
		/// </summary>
		/// <param name="combinedDeviceInfo">デバイス情報</param>
		/// <param name="timeout">ステータス取得のタイムアウト値[msec]</param>
		/// <returns></returns>
		public static Hashtable GetStatusTable(CombinedDeviceInfo combinedDeviceInfo, uint timeout)
		{
			// ステータスの初期値
			Hashtable table = new Hashtable();

			// ステータスを再取得
			Jaltavel.Device.DeviceStatus newStatus = DeviceStatusWatcher.GetStatus(combinedDeviceInfo, timeout);

			// ステータスが取得できたとき
			if (newStatus != null)
			{
				// The table is new, so its keys cannot collide. If a step throws, the catch leaves
				// only the entries added before that step. An empty table means no status was
				// obtained.
				try
				{
					// DeviceStatus の情報をセット
					table.Add("FirmwareVersion", newStatus.FirmwareVersion);
					table.Add("FmiVersion", newStatus.FmiVersion);
					table.Add("ModelName", newStatus.ModelName);
					table.Add("SerialNumber", newStatus.SerialNumber);
					table.Add("RawData", newStatus.RawData);
					
					// ModelInfo の情報をセット
					ModelInfo modelInfo = combinedDeviceInfo.FirmwareInfo.ModelInfoList.Find(newStatus.ModelName);
					// FirmwareVersionInfo の情報をセット
					FirmwareVersionInfo firmwareVersionInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.Find(newStatus.FmiVersion);
					// These values are null when the model name or FMI version has no matching
					// entry; Hashtable stores null values without error.
					table.Add("ModelInfo", modelInfo);
					table.Add("FirmwareVersionInfo", firmwareVersionInfo);

					// ConnectionSetting の情報をセット
					table.Add("ConnectionSetting", combinedDeviceInfo.DeviceInfo.ConnectionSetting);
				}
				catch (Exception)
				{
				}
			}

			return table;
		}
		#endregion

		#region "メンバ"

        /// <summary>
        /// デフォルトの監視間隔 [msec]
        /// </summary>
        public const int DEFAULT_INTERVAL = 30000;

        /// <summary>
        /// NotifyerStartThread reads this when it starts the notifiers. Changing Interval while
        /// polling does not affect notifiers that are already running until the next Start.
        /// </summary>
        private int interval = DEFAULT_INTERVAL;

        /// <summary>
        /// 通知用リスト
        /// </summary>
        private Dictionary<CombinedDeviceInfo, Jaltavel.Device.StatusNotifyer> statusNotifyerList = new Dictionary<CombinedDeviceInfo, StatusNotifyer>();

        /// <summary>
        /// 過去ステータス
        /// </summary>
        private Dictionary<Jaltavel.Device.StatusNotifyer, DeviceStatus> prevStatusList = new Dictionary<Jaltavel.Device.StatusNotifyer, DeviceStatus>();

        /// <summary>
        /// デバイス自身の識別検査結果
        /// true: 識別に成功,  false: 識別に失敗,  未登録: 不明
        /// </summary>
        private Dictionary<CombinedDeviceInfo, bool> inspectDeviceOwnStatusResults = new Dictionary<CombinedDeviceInfo, bool>();

        /// <summary>
        /// イベントハンドラ
        /// </summary>
		private StatusNotifyerEventHandler statusNotifyEventHandler;

        /// <summary>
        /// ステータス通知処理の排他用イベント
        /// </summary>
        ManualResetEvent manualEvent;

        /// <summary>
        /// 待機とリセットをまとめて行うためのロック
        /// </summary>
        private readonly object notifySyncRoot = new object();

        /// <summary>
        /// 監視開始用スレッド
        /// </summary>
        private Thread notifyerStartThread;

        /// <summary>
        /// デバイスステータス変化イベントハンドラ
        /// </summary>
		public event DeviceStatusWatcherEventHandler StatusChanged;

        #region "プロパティ"

        /// <summary>
        /// 監視間隔[msec]
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set { interval = value; }
        }

        /// <summary>
        /// デバイスハブのURL
        /// </summary>
		public string DeviceHubUrl
		{
			get;
			set;
		}

        /// <summary>
        /// 通知用リスト
        /// </summary>
        public Dictionary<CombinedDeviceInfo, Jaltavel.Device.StatusNotifyer> StatusNotifyerList
        {
            // This returns the live dictionary, so changes made through it skip the handler wiring
            // and teardown done by Register and UnRegister.
            get { return statusNotifyerList; }
        }

        #endregion

        #endregion

        #region "メソッド"

        #region "初期化、起動、終了"

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeviceStatusWatcher()
        {
            // This one delegate is attached in Register and detached in UnRegister and Clear.
            this.statusNotifyEventHandler = new StatusNotifyerEventHandler(this.DeviceStatusChanged);
            // The event starts signaled, so the first notification passes WaitOne without
            // blocking.
            this.manualEvent = new ManualResetEvent(true);
        }

		/// <summary>
		/// デバイスの監視を開始する。
		/// </summary>
		/// <param name="combinedDeviceInfo">デバイス情報</param>
		/// <param name="fmiVersion">使用するFMIバージョン</param>
		public void Register(CombinedDeviceInfo combinedDeviceInfo, string fmiVersion)
		{
			// Without firmware info, or with an empty version list, registration silently does
			// nothing and the device is never polled.
			if (combinedDeviceInfo.FirmwareInfo == null)
			{
				return;
			}
			if (combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.Count <= 0)
			{
				return;
			}
			// ---

			// 要素が存在しないとき
			if (this.statusNotifyerList.ContainsKey(combinedDeviceInfo) == false)
			{
				FirmwareVersionInfoList firmwareVersionInfoList = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList;
				// If the requested FMI version is not listed, the latest version's port
				// definitions are used instead.
				FirmwareVersionInfo firmwareInfo = firmwareVersionInfoList.Find(fmiVersion);
				if (firmwareInfo == null)
				{
					firmwareInfo = firmwareVersionInfoList.LatestVerisonInfo;
				}

				// 要素を追加
				ServicePortInfo status = firmwareInfo.ServicePortInfoList.Find(Jaltavel.Device.ServiceType.Summary);
				StatusNotifyer notifyer = null;
				// A remote connection reads its status through a RemoteStatusChecker built from
				// DeviceHubUrl and LastValidDeviceInfo's model and serial number. So DeviceHubUrl
				// should be set before Register.
				if (combinedDeviceInfo.DeviceInfo.ConnectionSetting.Type == ConnectionType.Remote)
				{
					string modelName = combinedDeviceInfo.LastValidDeviceInfo.ModelName;
					string serialNumber = combinedDeviceInfo.LastValidDeviceInfo.SerialNumber;
					notifyer = new StatusNotifyer(combinedDeviceInfo.DeviceInfo.ConnectionSetting, status, new RemoteStatusChecker(DeviceHubUrl, modelName, serialNumber, status.KeyTableList, status.PresentationControlInfo.EndianType));
				}
				else
				{
					notifyer = new StatusNotifyer(combinedDeviceInfo.DeviceInfo.ConnectionSetting, status);
				}

				notifyer.StatusChanged += this.statusNotifyEventHandler;
				// Whatever the connection type, if remote access is enabled, a RemoteNotifyer is
				// attached. Its callback runs the static GetStatus with a 30000 ms timeout.
				if (combinedDeviceInfo.LastValidDeviceInfo != null && combinedDeviceInfo.LastValidDeviceInfo.IsEnabledRemoteAccess)
				{
					DeviceStatusWatcherInternal watcherInternal = new DeviceStatusWatcherInternal()
					{
						CombinedDeviceInfo = combinedDeviceInfo,
						Timeout = 30000
					};
					notifyer.TargetNotifyer = new RemoteNotifyer(
						this.DeviceHubUrl,
						combinedDeviceInfo.LastValidDeviceInfo.ModelName,
						combinedDeviceInfo.LastValidDeviceInfo.SerialNumber,
						FingerPrint.MachineName,
						watcherInternal.GetStatus);
				}
				// Register only adds the notifier; polling begins at the next Start. A device
				// already registered is left unchanged, even if a different fmiVersion is passed.
				this.statusNotifyerList.Add(combinedDeviceInfo, notifyer);
			}
		}

		/// <summary>
		/// デバイスの監視を終了する。
		/// </summary>
		/// <param name="combinedDeviceInfo">デバイス情報</param>
		public void UnRegister(CombinedDeviceInfo combinedDeviceInfo)
		{
			StatusNotifyer notifyer = null;
			if (this.statusNotifyerList.ContainsKey(combinedDeviceInfo))
			{
				notifyer = this.statusNotifyerList[combinedDeviceInfo];
			}

			if (notifyer != null)
			{
				// The notifier is stopped before its handler is removed, so no further callbacks
				// reach DeviceStatusChanged through it.
				notifyer.Stop();
				notifyer.StatusChanged -= this.statusNotifyEventHandler;

				if (notifyer.TargetNotifyer != null)
				{
					notifyer.TargetNotifyer.Stop();
				}
				// A RemoteStatusChecker is disposed only here; Clear does not dispose checkers.
				if (combinedDeviceInfo.DeviceInfo.ConnectionType == ConnectionType.Remote)
				{
					RemoteStatusChecker checker = notifyer.Checker as RemoteStatusChecker;
					if (checker != null)
					{
						checker.Dispose();
					}
				}

				// The device's entries in prevStatusList and inspectDeviceOwnStatusResults are
				// kept, so registering it again continues from that history.
				this.statusNotifyerList.Remove(combinedDeviceInfo);
			}
		}

		/// <summary>
		/// ポーリング状態、ステータス履歴などをクリアする。
		/// </summary>
		public void Clear()
		{
			// Stop runs first, so the start thread and all notifiers are halted before the
			// handlers are detached and the dictionaries cleared.
			this.Stop();
			foreach (var item in this.statusNotifyerList)
			{
				item.Value.StatusChanged -= this.statusNotifyEventHandler;
				if (item.Value.TargetNotifyer != null)
				{
					item.Value.TargetNotifyer.Stop();
				}
			}
			this.prevStatusList.Clear();
			this.inspectDeviceOwnStatusResults.Clear();
			this.statusNotifyerList.Clear();
		}
		/// <summary>
		/// ステータス履歴などをクリアする。
		/// </summary>
		public void ClearHistory()
		{
			// Registrations and polling stay in place. The next status for each device counts as
			// its first, so any non-null status raises StatusChanged again.
			this.prevStatusList.Clear();
			this.inspectDeviceOwnStatusResults.Clear();
		}

		/// <summary>
		/// デバイス監視を開始する。
		/// </summary>
		public void Start()
		{
			this.Start(true);
		}

		/// <summary>
		/// デバイス監視を開始する。
		/// </summary>
		/// <param name="needGetStatus"></param>
		public void Start(bool needGetStatus)
		{
			// ポーリング開始前にステータスを取得する。
			if (needGetStatus)
			{
				// ステータス変化のイベントを発生させる。
				foreach (var pair in this.statusNotifyerList.ToArray())
				{
					StatusNotifyer notifyer = pair.Value;
					CombinedDeviceInfo combinedDeviceInfo = pair.Key;

					// Each device is queried on the caller's thread with a 1000 ms timeout, one
					// after another. StatusChanged is raised for every device, even when the
					// status is null. prevStatusList is not updated here.
					combinedDeviceInfo.DeviceInfo.DeviceStatus = notifyer.GetStatus(1000);
					// This can switch the notifier's ServicePortInfo to the port of a newly
					// reported FMI version before polling starts.
					this.InspectFmiVersionByStart(notifyer, pair.Key, combinedDeviceInfo.DeviceInfo.DeviceStatus);
					var args2 = new DeviceStatusWatcherEventArgs(combinedDeviceInfo);
					OnStatusChanged(args2);
				}
			}

			// An earlier start thread is aborted and joined so that only one thread is starting
			// notifiers at a time.
			if (this.notifyerStartThread != null)
			{
				this.notifyerStartThread.Abort();
				this.notifyerStartThread.Join();
			}

			this.notifyerStartThread = new Thread(this.NotifyerStartThread);
			// As a background thread it does not keep the process alive.
			this.notifyerStartThread.IsBackground = true;
			this.notifyerStartThread.Start();
		}

		/// <summary>
		/// デバイス監視開始スレッド
		/// </summary>
		private void NotifyerStartThread()
		{
			// The dictionary is copied before enumeration on this thread, so Register or UnRegister
			// during start-up does not break the enumeration.
			int count = this.statusNotifyerList.Count;
			// With nothing registered the thread ends at once. Devices registered later start only
			// at the next Start.
			if (count == 0)
			{
				return;
			}
			// Starts are spread over 90% of the interval. Example: interval 30000 with 4 devices
			// gives sleepTime 3000 and gap (30000−3000)/4 = 6750. Notifiers then start at about 0,
			// 6750, 13500 and 20250 ms.
			int sleepTime_ms = (int)(this.interval * 0.1f); //10%待機する
			int sleepIntervalTime_ms = (this.interval - sleepTime_ms) / count; //要素数で等分する。
			int i = 0;

			// デバイス個々について監視開始
			var notifyerlist = this.statusNotifyerList.ToArray();
			foreach (var pair in notifyerlist)
			{
				// 監視開始(同一タイミングで通知しない)
				pair.Value.Interval_ms = this.interval;
				pair.Value.Start();

				// There is no sleep after the last notifier, so the thread ends right after
				// starting it.
				if (i != count - 1)
				{
					i++;
					Thread.Sleep(sleepIntervalTime_ms);
				}
			}
		}

		/// <summary>
		/// デバイス監視を停止する。
		/// </summary>
		public void Stop()
		{
			// スレッド定義が存在す場合
			if (this.notifyerStartThread != null)
			{
				// スレッドを終了する
				this.notifyerStartThread.Abort();
				// Join waits for the aborted thread to end, so no notifier is started after the
				// loop below has stopped them all.
				this.notifyerStartThread.Join();
				this.notifyerStartThread = null;
			}

			// デバイス個々について監視停止
			var notifyerlist = statusNotifyerList.Values;
			// Stop is called on every registered notifier, including those the start thread never
			// reached.
			foreach(var item in notifyerlist)
            {
				item.Stop();
			}
		}

		/// <summary>
		/// ステータス変化イベントを発生させる
		/// </summary>
		/// <param name="e">ステータス変化イベント情報</param>
		protected virtual void OnStatusChanged(DeviceStatusWatcherEventArgs e)
		{
            // Handlers run on the thread that raised the change: a notifier's callback thread
            // during polling, or the caller of Start.
            tracer.TraceInformation("OnStatusChanged");

            // A null status keeps the previous CurrentVersionNumber; the working folder name is
            // rebuilt before subscribers run.
            if (e.CombinedDeviceInfo.DeviceInfo.DeviceStatus != null)
			{
				e.CombinedDeviceInfo.CurrentVersionNumber = e.CombinedDeviceInfo.DeviceInfo.DeviceStatus.FirmwareVersion;
			}
			e.CombinedDeviceInfo.MakeWorkingFolderName();
			if (StatusChanged != null)
			{
				StatusChanged(this, e);
			}
		}

		#endregion

		#region "処理"

		/// <summary>
		/// ステータス通知イベントハンドラ
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void DeviceStatusChanged(object sender, StatusNotifyerEventArgs e)
		{
            tracer.TraceInformation("DeviceStatusChanged：開始");

            // 他の処理待ち
            lock (this.notifySyncRoot)
            {
                // The lock joins WaitOne and Reset into one step. The body below runs outside the
                // lock while the event stays reset, and the finally block sets it again even if
                // the body throws.
                manualEvent.WaitOne();
                // WaitOne and Reset are taken together under a lock, so only one notification
                // is admitted at a time.
                manualEvent.Reset();
            }
            try
            {

            tracer.TraceInformation("DeviceStatusChanged：差分検査");

			Jaltavel.Device.StatusNotifyer notifyer = sender as Jaltavel.Device.StatusNotifyer;
			if (notifyer != null)
			{
				// This is a reverse lookup over a snapshot. A callback from a notifier
				// unregistered in the meantime finds no key, gets null, and is ignored.
				var combinedDeviceInfo = statusNotifyerList.ToArray().FirstOrDefault(pair => pair.Value == notifyer).Key;
				// The order matters. InspectDeviceOwnStatus may replace e with the registered
				// summary marked as an error. InspectFmiVersion then sees that replacement and may
				// swap its port info. Only after both does gotStatus read e.
				if (combinedDeviceInfo != null)
				{
					// デバイス自身の識別検査
					bool deviceStatusResult = this.InspectDeviceOwnStatus(notifyer, combinedDeviceInfo, ref e);

					// FMIバージョンの相違検査
					this.InspectFmiVersion(notifyer, combinedDeviceInfo, ref e);

					// 取得されたデバイスステータス
					Jaltavel.Device.DeviceStatus gotStatus = e.DeviceStatus;

					bool notified = false;

					// 初めて取得したステータスは、過去のステータスレポジトリに追加
					// ステータスの差分があるとき
					if (prevStatusList.ContainsKey(notifyer) == false)
					{
						// A null first status records nothing, so the next non-null status is
						// still handled as the first and raises an event.
						if (gotStatus != null)
						{
							prevStatusList.Add(notifyer, gotStatus);
							// ステータス変化を通知
							NotifyDeviceStatusChanged(gotStatus, combinedDeviceInfo);
							// notified stops the identity-change block below from raising a second
							// event in the same callback.
							notified = true;
						}
					}
					else if (
						   (prevStatusList[notifyer] == null && gotStatus != null)
						|| (prevStatusList[notifyer] != null && gotStatus == null)
						|| (prevStatusList[notifyer] != null && gotStatus != null && prevStatusList[notifyer].Equals(gotStatus) == false))
					{
						// ステータスを記録
						prevStatusList[notifyer] = gotStatus;
						// ステータス変化を通知
						NotifyDeviceStatusChanged(gotStatus, combinedDeviceInfo);
						notified = true;
					}

					// デバイス自身の識別検査結果に変化があったら
					if (UpdateInspectDeviceOwnStatus(combinedDeviceInfo, deviceStatusResult))
					{
						// The identity result changed while the status itself did not, so the
						// event is raised anyway. Example: the stored result is true, this poll
						// yields false, and the status equals the last one.
						if (!notified)
						{
							// ステータスを記録する
							prevStatusList[notifyer] = gotStatus;
							// ステータス変化を通知
							NotifyDeviceStatusChanged(gotStatus, combinedDeviceInfo);
						}
					}
				}
			}

            tracer.TraceInformation("DeviceStatusChanged：終了");
            }
            finally
            {
                // インスタンスへの通知を終了
                manualEvent.Set();
            }
        }

        /// <summary>
        /// ステータス変化通知
        /// </summary>
        /// <param name="deviceStatus">通知するデバイスステータス</param>
        /// <param name="combinedDeviceInfo">デバイス情報</param>
        private void NotifyDeviceStatusChanged(DeviceStatus deviceStatus, CombinedDeviceInfo combinedDeviceInfo)
        {
			// The status is stored on the device before OnStatusChanged, so handlers read the new
			// value.
			combinedDeviceInfo.SetDeviceStatus(deviceStatus);

            var args = new DeviceStatusWatcherEventArgs(combinedDeviceInfo);
            OnStatusChanged(args);
        }

        /// <summary>
        /// 表示対象のデバイスが、接続済みのデバイスと相違無いことを検査する
        /// </summary>
        /// <param name="notifyer">ネッティファ</param>
        /// <param name="combinedDeviceInfo">対象のデバイス情報</param>
        /// <param name="e">ステータス変化イベント引数（ネッティファから受信したイベント引数</param>
        /// <returns>検査結果</returns>
        private bool InspectDeviceOwnStatus(Jaltavel.Device.StatusNotifyer notifyer, CombinedDeviceInfo combinedDeviceInfo, ref Jaltavel.Device.StatusNotifyerEventArgs e)
        {
            //状態を取得していないので以降の処理はスキップ
            if (e.DeviceStatus == null)
                return true;

            // Returns true, meaning do not treat as a mismatch, when there is no status, the
            // identity check passes, or no substitute status can be built. It returns false only
            // after replacing e.
            InspectDeviceOwnStatusType inspectType;
            if (InspectDeviceOwnStatus_Inspect(combinedDeviceInfo, e.DeviceStatus, out inspectType))
            {
                return true;
            }

			InspectDeviceOwnStatus_ErrorLog(combinedDeviceInfo, e.DeviceStatus, inspectType);

			DeviceStatus deviceStatus = null;
            try
            {
                // The substitute is parsed from the summary stored at verification, so listeners
                // see the registered device's data instead of the other device's data.
                deviceStatus = CreateDeviceStatus(combinedDeviceInfo, combinedDeviceInfo.VerifiedConnectionSummary);
                if (deviceStatus == null)
                {
                    Trace.WriteLine("DeviceStatusWatcher: VerifiedConnectionSummary から DeviceStatus を作成出来ません。");
                    return true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("DeviceStatusWatcher: デバイスステータス作成時に例外が発生しました。。");
                Trace.WriteLine(ex);
                return true;
            }

            var statusTable = deviceStatus.GetTable("STATUS");
            if (statusTable == null)
            {
                Trace.WriteLine("DeviceStatusWatcher: STATUS テーブルが存在しません。");
                return true;
            }

            BasicTypeKey key = new BasicTypeKey(){ Name = "Error", Type = "Boolean" };
            // An Error entry set to true in the STATUS table marks the substitute status as a
            // failure for listeners.
            statusTable.Table.Add(key, true);

            // e is passed by ref, so DeviceStatusChanged continues with this substitute in place
            // of the status the notifier reported.
            e = new Jaltavel.Device.StatusNotifyerEventArgs(deviceStatus, e.ServicePortInfo, e.ConnectionSetting);

            return false;
        }

        /// <summary>
        /// Summaryポートの情報取得データからDeviceStatusクラスを生成します
        /// </summary>
        /// <param name="combinedDeviceInfo">デバイス情報</param>
        /// <param name="summary">Summaryポートの情報取得データ</param>
        /// <returns>DeviceStatus クラス</returns>
        private DeviceStatus CreateDeviceStatus(CombinedDeviceInfo combinedDeviceInfo, string summary)
        {
            // This first parse has no key tables and serves only to read FmiVersion. The status is
            // parsed again below with that version's key table and endianness.
            DeviceStatus newStatus = new DeviceStatus(summary);

            FirmwareVersionInfo fmiInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.Find(newStatus.FmiVersion);
            if (fmiInfo == null && combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.Count > 0)
            {
                // An unknown FMI version falls back to the first list entry, not to
                // LatestVerisonInfo.
                fmiInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList[0];
            }
            if (fmiInfo == null)
            {
                Trace.WriteLine("DeviceStatusWatcher: CreateDeviceStatus() FMI の取得に失敗");
                return null;
            }

            ServicePortInfo portInfo = fmiInfo.ServicePortInfoList[ServiceType.Summary];
            if (portInfo == null)
            {
                Trace.WriteLine("DeviceStatusWatcher: CreateDeviceStatus() Summary ポートの取得に失敗");
                return null;
            }

            newStatus = new DeviceStatus(summary, portInfo.KeyTableList, portInfo.PresentationControlInfo.EndianType);
            return newStatus;
        }

        /// <summary>
        /// 採取したステータスが、デバイスに登録しているステータスと同じかを比較検査する。
        /// </summary>
        /// <param name="combinedDeviceInfo">登録されているデバイス情報</param>
        /// <param name="inspectType">検査に使用する方式を返す</param>
        /// <returns>検査結果</returns>
        private bool InspectDeviceOwnStatus_Inspect(CombinedDeviceInfo combinedDeviceInfo, DeviceStatus status, out InspectDeviceOwnStatusType inspectType)
        {
            // The stored verified summary is the preferred test. It passes when the summary text
            // contains both the reported model name and serial number as substrings.
            inspectType = InspectDeviceOwnStatusType.VerifiedConnectionSummary;
            string verifiedConnectionSummary = combinedDeviceInfo.VerifiedConnectionSummary;

            // Summary の差がデバイス識別用には最も良い
            if (string.IsNullOrEmpty(verifiedConnectionSummary) == false)
            {
                // 機種名とシリアル番号が含まれていればOK
                if (verifiedConnectionSummary.Contains(status.ModelName) && verifiedConnectionSummary.Contains(status.SerialNumber))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Without a stored summary, the test compares the registered working folder name
                // with one built from the reported status.
                inspectType = InspectDeviceOwnStatusType.WorkingFolderName;
                // フォルダ名の差異が2番目にはまあまとも
                string workingFolderName = combinedDeviceInfo.WorkingFolderName;
                string newStatusFolderName = CombinedDeviceInfo.MakeWorkingFolderName(status);
                if (workingFolderName == newStatusFolderName) 
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// デバイスの識別情報から取得したステータスが得られた場合のエラーログを作成する。
        /// </summary>
        /// <param name="combinedDeviceInfo">登録されているデバイス情報</param>
        /// <param name="status">識別に失敗したステータス</param>
        /// <param name="inspectType">識別に使用した方式</param>
		private void InspectDeviceOwnStatus_ErrorLog(CombinedDeviceInfo combinedDeviceInfo, Jaltavel.Device.DeviceStatus status, InspectDeviceOwnStatusType inspectType)
		{
			// Any exception while building or writing the log is caught and traced, so logging
			// never interrupts status handling.
			try
			{
				var sb = new System.Text.StringBuilder();
				sb.AppendLine();
				sb.AppendFormat("========== {0} ========================================\n", DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss.fff"));
				sb.AppendFormat("DeviceStatusWatcher：デバイス {0} から登録時と異なるデバイスステータスが通知されました。\n", combinedDeviceInfo.NickName);
				sb.AppendFormat("受信したステータスのデバイス識別：Model={0}, Serial={1}\n", status.ModelName, status.SerialNumber);
				sb.AppendFormat("エラー検出方式：{0}\n", inspectType);
				sb.AppendFormat("登録MIB：{0}\n", combinedDeviceInfo.VerifiedConnectionSummary);
				sb.AppendFormat("不正MIB：{0}\n", status.RawDataString);
				sb.AppendFormat("登録作業フォルダ：{0}\n", combinedDeviceInfo.WorkingFolderName);

				sb.AppendLine();
				sb.AppendFormat("登録デバイス情報\n");
				// Every registered device is listed to help show which device actually answered.
				// The serial number is empty when LastValidDeviceInfo has no status.
				foreach (var item in statusNotifyerList.Keys.ToArray())
                {
					string serialNumber = string.Empty;
					if(item.LastValidDeviceInfo.DeviceStatus != null)
                    {
						serialNumber = item.LastValidDeviceInfo.DeviceStatus.SerialNumber;
					}


					sb.AppendFormat("[{0}]\n", item.NickName);
					sb.AppendFormat("  VerifiedSummary = {0}\n", item.VerifiedConnectionSummary);
					sb.AppendFormat("  MibModelName    = {0}\n", item.ModelInfo.MibModelName);
					sb.AppendFormat("  SerialNumber    = {0}\n", serialNumber);
					sb.AppendFormat("  FirmwareVersion = {0}\n", item.CurrentVersionNumber);
					sb.AppendFormat("  WorkingFolder   = {0}\n", item.WorkingFolderName);
				}

				Utility.ErrorLogger.Log(sb.ToString());
            }
            catch(Exception ex)
            {
				Trace.WriteLine("DeviceStatusWatcher: ログ中に例外が発生しました。");
				Trace.WriteLine(ex);
			}
		}

        /// <summary>
        /// デバイス自身の識別検査結果が変わっているかを検査、変わっている場合は、値を反映し true を返す。
        /// </summary>
        /// <param name="combinedDeviceInfo"></param>
        /// <param name="newValue"></param>
        /// <returns></returns>
        private bool UpdateInspectDeviceOwnStatus(CombinedDeviceInfo combinedDeviceInfo, bool newValue)
        {
            // Returns true only when an earlier result exists and differs. Example: stored true,
            // new false gives true. The first result for a device is stored and returns false.
            bool result; // 結果が変わっていれば true
            bool isExists;
            bool oldValue;
            isExists = inspectDeviceOwnStatusResults.TryGetValue(combinedDeviceInfo, out oldValue);
            if (isExists)
            {
                result = oldValue != newValue;
            }
            else
            {
                // 初めての場合は結果は False
                result = false;
            }

            // The new value is stored in every case, so the next call compares with this one.
            inspectDeviceOwnStatusResults[combinedDeviceInfo] = newValue;

            return result;
        }

        /// <summary>
        /// Summary のバージョン変化により異なるバージョンが取得された場合の FMI の相違検査を行う
        /// </summary>
        /// <param name="notifyer"></param>
        /// <param name="combinedDeviceInfo"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool InspectFmiVersion(Jaltavel.Device.StatusNotifyer notifyer, CombinedDeviceInfo combinedDeviceInfo, ref Jaltavel.Device.StatusNotifyerEventArgs e)
        {
            string nickName = combinedDeviceInfo.NickName;
            Jaltavel.Device.DeviceStatus oldStatus = combinedDeviceInfo.LastValidDeviceInfo.DeviceStatus;
            Jaltavel.Device.DeviceStatus newStatus = e.DeviceStatus;

            // 過去ステータスがない場合は検査しない
            if (oldStatus == null)
            {
                // With no last valid status there is nothing to compare, so the notifier keeps its
                // current port.
                return false;
            }

            if (newStatus == null)
            {
                tracer.TraceInformation("[{0}] 現在ステータスがありません。", nickName);
                return false;
            }

            string oldFmi = oldStatus.FmiVersion;
            string newFmi = newStatus.FmiVersion;

            // 変化がない場合、なにもしない
            if (oldFmi == newFmi)
            {
                tracer.TraceInformation("[{0}] FMIバージョン同一：{1}", nickName, oldFmi);
                return false;
            }
            tracer.TraceInformation("[{0}] FMIバージョン相違検出：{1} -> {2}", nickName, oldFmi, newFmi);

            // A new FMI version is followed only if the device's firmware info lists it and it
            // defines the same service type as the current port.
            FirmwareVersionInfo fmiInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.Find(newFmi);

            // 新しいFMIが登録リストにない場合、なにもせずに終了。
            if (fmiInfo == null)
            {
                tracer.TraceInformation("[{0}] FMIバージョン：{1} は未対応です。", nickName, newFmi);
                return false;
            }

            ServicePortInfo serviceInfo = fmiInfo.ServicePortInfoList.Find(e.ServicePortInfo.ServiceType);
            // サービスタイプが見つからない場合、なにもせずに終了。
            if (serviceInfo == null)
            {
                tracer.TraceInformation("[{0}] FMIバージョン：{1} では {2}サービスポートが未対応です。", nickName, newFmi, e.ServicePortInfo.ServiceType);
                return false;
            }

            // From now on the notifier polls with the new version's port definitions. e keeps the
            // status as reported and carries only the new port info.
            notifyer.ServicePortInfo = serviceInfo;
            e = new Jaltavel.Device.StatusNotifyerEventArgs(newStatus, serviceInfo, e.ConnectionSetting);

            // Returns true only when the notifier was switched. LastValidDeviceInfo is not changed
            // here; InspectFmiVersionByStart does that at start.
            return true;
        }

        /// <summary>
        /// インスペクタ起動時の　FMI の相違検査を行う、相違があった場合は過去ステータスを更新する
        /// </summary>
        /// <param name="notifyer"></param>
        /// <param name="combinedDeviceInfo"></param>
        /// <param name="newStatus"></param>
        /// <returns>過去ステータスを更新したか</returns>
        private bool InspectFmiVersionByStart(Jaltavel.Device.StatusNotifyer notifyer, CombinedDeviceInfo combinedDeviceInfo, Jaltavel.Device.DeviceStatus newStatus)
        {
            // The start-time status is wrapped in event args so the polling-time check can be
            // reused. The args it may replace are not used afterwards.
            StatusNotifyerEventArgs args 
                = new StatusNotifyerEventArgs(newStatus, notifyer.ServicePortInfo, notifyer.ConnectionSetting);
            
            bool result = InspectFmiVersion(notifyer, combinedDeviceInfo, ref args);

            if (result)
            {
                // Storing the new FmiVersion stops the next InspectFmiVersion call from seeing a
                // difference and switching again.
                combinedDeviceInfo.LastValidDeviceInfo.DeviceStatus.FmiVersion = newStatus.FmiVersion;
            }

            return result;
        }

        #endregion

        #endregion

        #region "内部クラス"
        /// <summary>
        /// Wraps a device and timeout in a parameterless string callback for RemoteNotifyer.
        /// </summary>
        private class DeviceStatusWatcherInternal
        {
            /// <summary>
            /// デバイス情報
            /// </summary>
            internal CombinedDeviceInfo CombinedDeviceInfo { get; set; }

            /// <summary>
            /// タイムアウト値[msec]
            /// </summary>
            internal uint Timeout { get; set; }

		    #region メソッド
            internal string GetStatus()
            {
                // This uses the static query, so the latest firmware version's Summary port is
                // used, not the notifier's current port.
                Jaltavel.Device.DeviceStatus deviceStatus = DeviceStatusWatcher.GetStatus(CombinedDeviceInfo, Timeout);
                if (deviceStatus != null)
                {
                    return deviceStatus.RawDataString;
                }
                else
                {
                    // An empty string signals to RemoteNotifyer that no status was obtained.
                    return string.Empty;
                }
            }
		    #endregion

        }
        #endregion

	}

    /// <summary>
    /// ステータス変化イベントハンドラ
    /// </summary>
    /// <param name="sender">送信元</param>
    /// <param name="e">イベント情報</param>
    public delegate void DeviceStatusWatcherEventHandler(Object sender, DeviceStatusWatcherEventArgs e);

    /// <summary>
    /// ステータス変化イベント引数
    /// </summary>
    public class DeviceStatusWatcherEventArgs : EventArgs
    {
		/// <summary>
		/// デバイス情報
		/// </summary>
		private CombinedDeviceInfo combinedDeviceInfo;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="combinedDeviceInfo">デバイス情報</param>
        public DeviceStatusWatcherEventArgs(CombinedDeviceInfo combinedDeviceInfo)
        {
			this.combinedDeviceInfo = combinedDeviceInfo;
        }

        /// <summary>
        /// デバイス情報項目
        /// </summary>
        public CombinedDeviceInfo CombinedDeviceInfo
        {
            get { return combinedDeviceInfo; }
        }
    }
}
