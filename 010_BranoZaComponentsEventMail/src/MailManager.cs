/*
 * Turns device events into notification mails, queues them and sends them one at a time from a
 * timer. PreMailEntryPublished filters each incoming entry by device management, watch status and
 * the applied notification setting. It then builds a MailEntry with macros replaced and adds it
 * both to the device's EventMailInfo queue and to an in-memory waiting list. Initialize must run
 * before events or ticks do any work, and Start must run before the timer does. Each tick sends at
 * most one ready mail: a sent mail leaves both queues, while a failed one stays and waits
 * ResendInterval_sec before its next try.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Timers;

using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.Components.EventMail.Properties;
using BranoZa.InkColors;
using Jaltavel;

namespace BranoZa.Components.EventMail {
	/// <summary>
	/// イベントによるメールの送信を管理。
	/// </summary>
	/// <remarks>※管理対象はCombinedDeviceInfoList</remarks>
	public class MailManager : ILocalizable {
		/// <summary>
		/// 送信メールキューが変更された時
		/// </summary>
		public event SendMailQueueChangedEventHandler SendMailQueueChanged;
		/// <summary>
		/// メール送信の失敗通知
		/// </summary>
		public event EventHandler SendMailFailed;
		/// <summary>
		/// メール送信完了通知
		/// </summary>
		public event System.ComponentModel.AsyncCompletedEventHandler SendMailCompleted;

		/// <summary>
		/// 送信メール送信タイマー間隔(msec)
		/// </summary>
		private const int SendMailTimerInterval_ms = 2000;

		/// <summary>
		/// 既定の再送要求間隔(秒)
		/// </summary>
		private const int DEFAULT_RESEND_INTERVAL_SEC = 10;

		/// <summary>
		/// 送信待ちメール
		/// </summary>
		private class WaitingMail {
			/// <summary>
			/// 送信待ちメールを作成
			/// </summary>
			/// <param name="mailEntry">メールエントリ</param>
			/// <param name="combinedDeviceInfo">対象機器</param>
			public WaitingMail(MailEntry mailEntry, CombinedDeviceInfo combinedDeviceInfo) {
				// FailedTime is left at DateTime.MinValue, so a new mail's elapsed seconds far
				// exceed int.MaxValue and are clamped to int.MaxValue by Math.Min. It is therefore
				// ready on the first tick.
				MailEntry = mailEntry;
				CombinedDeviceInfo = combinedDeviceInfo;
			}

			/// <summary>
			/// メールエントリ
			/// </summary>
			public MailEntry MailEntry { get; set; }
			/// <summary>
			/// 対象機器
			/// </summary>
			public CombinedDeviceInfo CombinedDeviceInfo { get; set; }
			/// <summary>
			/// 失敗時刻
			/// </summary>
			public DateTime FailedTime { get; set; }
			/// <summary>
			/// 失敗からの経過時間(秒)
			/// </summary>
			public int ElapseTime_sec { get { return (int)Math.Min((DateTime.Now - FailedTime).TotalSeconds, int.MaxValue); } }
		}

		/*==========================================================================
		 *構築
		 *--------------------------------------------------------------------------*/
		#region 構築
		/// <summary>
		/// メール送信管理
		/// </summary>
		public MailManager() {
			// Both stay null until the list setter and Initialize are called, and the timer
			// handler sends nothing while mailSettings is null.
			combinedDeviceInfoList = null;
			mailSettings = null;
			
			mailSender = new MailSender();
			waitingMailList = new List<WaitingMail>();
			// The timer is created stopped, and SetSendMailTimerEnable starts it only once Start
			// has set the flag.
			InitializeSendMailTimer();
			ResendInterval_sec = DEFAULT_RESEND_INTERVAL_SEC;
			// Every enum member gets its own name as a default, so the dictionary lookups in
			// GetEventName and GetColorName always find a key; Localize later overwrites some of
			// them.
			foreach (InkColor c in Enum.GetValues(typeof(InkColor))) {
				inkColorNameList[c] = c.ToString();
			}
			// Localize skips Unknown, so it keeps this fixed label.
			inkColorNameList[InkColor.Unknown] = "Unknown Ink";

			foreach (EventId e in Enum.GetValues(typeof(EventId))) {
				eventIdNameList[e] = e.ToString();
			}
			foreach (CancelStart_Reason r in Enum.GetValues(typeof(CancelStart_Reason))) {
				cancelStartReasonNameList[r] = r.ToString();
			}
		}
		#endregion


		/// <summary>
		/// ローカライズ
		/// </summary>
		public void Localize() {
			// An ink name falls back to the enum name when the resource lookup returns null or
			// empty.
			foreach (InkColor c in Enum.GetValues(typeof(InkColor))) {
				if (c != InkColor.Unknown) {
					string name = ResourceService.GetString("InkColor_" + c.ToString());
					if (String.IsNullOrEmpty(name)) {
						name = c.ToString();
					}
					inkColorNameList[c] = name;
				}
			}

			// Only the event IDs and cancel reasons listed here are replaced, using the resource
			// string as returned with no fallback. All other members keep the enum names set in
			// the constructor.
			eventIdNameList[EventId.ServiceCall] = ResourceService.GetString("EventName_ServiceCall");
			eventIdNameList[EventId.ServoError] = ResourceService.GetString("EventName_ServoError");
			eventIdNameList[EventId.LowTempError] = ResourceService.GetString("EventName_LowTempError");
			eventIdNameList[EventId.HighTempError] = ResourceService.GetString("EventName_HighTempError");
			eventIdNameList[EventId.DisconnectCarriageError] = ResourceService.GetString("EventName_DisconnectCarriageError");
			eventIdNameList[EventId.FeedMotorError] = ResourceService.GetString("EventName_FeedMotorError");
			eventIdNameList[EventId.ScanMotorError] = ResourceService.GetString("EventName_ScanMotorError");
			eventIdNameList[EventId.SystemError] = ResourceService.GetString("EventName_SystemError");
			eventIdNameList[EventId.FatalError] = ResourceService.GetString("EventName_FatalError");

			cancelStartReasonNameList[CancelStart_Reason.UserCancel] = ResourceService.GetString("EventName_CancelStart_UserCancel");
			cancelStartReasonNameList[CancelStart_Reason.PinchLeverUp] = ResourceService.GetString("EventName_CancelStart_PinchLeverUp");
			cancelStartReasonNameList[CancelStart_Reason.MediaEnd] = ResourceService.GetString("EventName_CancelStart_MediaEnd");
			cancelStartReasonNameList[CancelStart_Reason.DataError] = ResourceService.GetString("EventName_CancelStart_DataError");
			cancelStartReasonNameList[CancelStart_Reason.CrashAvoidance] = ResourceService.GetString("EventName_CancelStart_CrashAvoidance");
			cancelStartReasonNameList[CancelStart_Reason.SubPowerOff] = ResourceService.GetString("EventName_CancelStart_SubPowerOff");
			cancelStartReasonNameList[CancelStart_Reason.ConnectionError] = ResourceService.GetString("EventName_CancelStart_ConnectionError");
		}

		#region プロパティ

		/// <summary>
		/// 管理対象の機器リスト
		/// </summary>
		public CombinedDeviceInfoList CombinedDeviceInfoList {
			get { return combinedDeviceInfoList; }
			set {
				// Assigning the list prunes waiting mails for devices no longer in it and
				// re-evaluates the timer.
				combinedDeviceInfoList = value;
				UpdateTarget();
			}
		}

		/// <summary>
		/// メール再送間隔(秒)
		/// </summary>
		public int ResendInterval_sec { get; set; }

		/// <summary>
		/// 送信待ちメール件数
		/// </summary>
		public int WaitingMailCount {
			// Locked because the timer handler reads and changes this list from a thread-pool
			// thread.
			get { lock (waitingMailList) { return waitingMailList.Count; } }
		}
		#endregion


		#region デバイスで発生したイベントを受け取って処理を進める
		/// <summary>
		/// [メール送信直前]通知を受信
		/// </summary>
		public void PreMailEntryPublished(object sender, PreMailEntryPublishedEventArgs e) {
			tracer.TraceInformation("■PreMailEntryPublished() {0}", e.CombinedDeviceInfo.NickName);
			// Each guard returns without queuing anything: before Initialize, for an unmanaged
			// device, for a device with no EventMailInfo entry, or for a device whose watching is
			// stopped.
			if (eventMailInfoList == null) {
				tracer.TraceInformation("イベントメール情報が未設定です。");
				return;
			}
			if (!e.CombinedDeviceInfo.IsManaged) {
				tracer.TraceInformation("管理設定されてません。");
				return;
			}
			EventMailInfo mailInfo = null;
			if (!eventMailInfoList.TryGetValue(e.CombinedDeviceInfo, out mailInfo)) {
				tracer.TraceInformation("イベントメール情報が未設定です。");
				return;
			}
			if (mailInfo.WatchStatus != WatchStatus.Watching) {
				tracer.TraceInformation("デバイス監視：停止中");
				return;
			}
			bool isQueuing = false;
			// Entries are queued independently. GetEventMailType throws ArgumentException for an
			// unrecognized entry type, which aborts the remaining entries and leaves the earlier
			// ones queued.
			foreach (PreMailEntry entry in e.PreMailEntryList) {
				NotificationSetting setting;
				// 通知設定の確認
				EventMailType mailType = GetEventMailType(entry);
				if (IsNotificationEnabled(e.CombinedDeviceInfo, mailType, out setting)) {
					MailEntry mailEntry = CreateMailEntry(e.CombinedDeviceInfo, setting, entry);
					if (mailEntry != null) {
						AddWaitingMail(e.CombinedDeviceInfo, mailEntry);
						isQueuing = true;
					}
				}
			}
			// The timer is touched only when at least one mail was added, and it stays off unless
			// Start has been called.
			if (isQueuing) {
				SetSendMailTimerEnable();
			}
		}

		#endregion

		#region メール送信の初期化
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="mailSettings">メール設定</param>
		/// <param name="eventMailInfoList">イベントメール情報</param>
		/// <param name="notificationSettingList">通知設定情報リスト</param>
		public void Initialize(MailSettings mailSettings, EventMailInfoList eventMailInfoList, List<NotificationSetting> notificationSettingList) {
			// The sender gets the same settings, so later sends use them.
			this.mailSettings = mailSettings;
			this.mailSender.Setting = mailSettings;
			this.eventMailInfoList = eventMailInfoList;
			// The waiting list is rebuilt from each device's existing SendMailQueue, so mails
			// queued earlier are retried. The restored mails have a default FailedTime and are
			// ready at once. This step takes no lock and does not start the timer; Start does
			// that.
			waitingMailList.Clear();
			foreach (var item in this.eventMailInfoList) {
				foreach (var mail in item.Value.SendMailQueue) {
					WaitingMail m = new WaitingMail(mail, item.Key);
					waitingMailList.Add(m);
				}
			}
			this.notificationSettingList = notificationSettingList;
		}

		#endregion

		#region 管理の開始・停止
		/// <summary>
		/// 開始
		/// </summary>
		public void Start() {
			tracer.TraceInformation("開始");
			// The flag is set before the timer is re-evaluated, so mails restored by Initialize go
			// out from the next tick.
			isStarted = true;
			this.SetSendMailTimerEnable();
		}
		/// <summary>
		/// 停止
		/// </summary>
		public void Stop() {
			tracer.TraceInformation("停止");
			// The flag is cleared and the timer stopped under the list lock, so a concurrent
			// SetSendMailTimerEnable cannot restart the timer between the two steps.
			lock (waitingMailList) {
				isStarted = false;
				sendMailTimer.Stop();
			}
		}
		#endregion

		#region 管理者所有物
		/// <summary>
		/// 管理者所有物の更新
		/// </summary>
		private void UpdateTarget() {
			tracer.TraceInformation("管理者所有物の更新");
			// Stopping first and calling SetSendMailTimerEnable afterwards leaves the timer off if
			// pruning empties the list.
			sendMailTimer.Stop();
			UpdateTarget_WaitingMailList();
			SetSendMailTimerEnable();
		}

		/// <summary>
		/// 管理者所有物の更新：送信待ちメールリスト
		/// </summary>
		private void UpdateTarget_WaitingMailList() {
			tracer.TraceInformation(" - 送信待ちメールリスト");
			lock (waitingMailList) {
				// 指定されていない機器向けの送信待ちメールを削除
				for (int i = waitingMailList.Count - 1; i >= 0 ; i--) {
					var target = waitingMailList[i].CombinedDeviceInfo;
					// 組みが存在するか
					if (!CombinedDeviceInfoList.Contains(target)) {
						waitingMailList.RemoveAt(i);
					}
				}
			}
		}

		#endregion

		#region イベントを受信後の処理

		/// <summary>
		/// 通知を受け取る設定になっているかどうか
		/// </summary>
		/// <param name="combinedDeviceInfo">デバイス</param>
		/// <param name="mailType">メール種別</param>
		/// <param name="notificationSetting">通知適用した通知設定</param>
		/// <returns>true: 有効</returns>
		private bool IsNotificationEnabled(CombinedDeviceInfo combinedDeviceInfo, EventMailType mailType, out NotificationSetting notificationSetting) {
			// The out value stays null on the early false returns. When the setting exists but the
			// mail type is disabled, the found setting is returned together with false.
			notificationSetting = null;
			if (eventMailInfoList == null) {
				return false;
			}
            // The indexer is used directly, which relies on PreMailEntryPublished having already
            // confirmed that the device has an entry.
            var eventMailInfo = eventMailInfoList[combinedDeviceInfo];
			if (String.IsNullOrEmpty( eventMailInfo.AppliedSettingName)) {
				return false;
			}
			notificationSetting = FindNotificationSetting(eventMailInfo.AppliedSettingName);
			if (notificationSetting == null) {
				return false;
			}


			// Whether a mail type is sent depends only on IsValid of that type's content in the
			// applied setting.
			bool isEnabled = notificationSetting.GetEventMailContent(mailType).IsValid;
			tracer.TraceInformation("イベント[{0}]：{1}", mailType, isEnabled);
			if (!isEnabled) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// 通知設定を名前で検索
		/// </summary>
		/// <param name="settingName">適用された通知設定名</param>
		/// <returns>通知設定。存在しなければnull。</returns>
		private NotificationSetting FindNotificationSetting(string settingName) {
			// A linear scan returns the first setting whose name matches exactly, so duplicate
			// names resolve to the earliest one in the list.
			foreach (NotificationSetting s in notificationSettingList) {
				if (s.SettingName == settingName) {
					return s;
				}
			}
			return null;
		}

		/// <summary>
		/// メールエントリからEventMailTypeを取得
		/// </summary>
		/// <param name="preMailEntry">メールエントリ</param>
		/// <returns>メール種別</returns>
		private EventMailType GetEventMailType(PreMailEntry preMailEntry) {
			// Four entry types are supported, and any other type throws rather than getting a
			// default mail type.
			EventMailType type;
			if (preMailEntry is JobStartMailEntry) {
				type = EventMailType.JobStart;
			}
			else if (preMailEntry is JobDoneMailEntry) {
				type = EventMailType.JobEnd;
			}
			else if (preMailEntry is EmergencyStopMailEntry) {
				type = EventMailType.EmergencyStop;
			}
			else if (preMailEntry is InkRemainMailEntry) {
				type = EventMailType.LowRemainingInk;
			}
			else {
				throw new ArgumentException("未対応 PreMailEntry");
			}
			return type;
		}

		/// <summary>
		/// メール送信エントリを作成
		/// </summary>
		/// <param name="combinedDeviceInfo">機器</param>
		/// <param name="setting">通知設定情報</param>
		/// <param name="preMailEntry">メールエントリ</param>
		/// <returns></returns>
		private MailEntry CreateMailEntry(CombinedDeviceInfo combinedDeviceInfo, NotificationSetting setting, PreMailEntry preMailEntry) {
			// The replacer is bound to this entry and to the event's timestamp. Device is always
			// set, plus one more macro that depends on the entry type.
			MailEntry mailEntry = new MailEntry();
			var macroReplacer = new MailMacroReplacer(mailEntry, preMailEntry.DateTime);
			EventMailType mailType = GetEventMailType(preMailEntry);

			macroReplacer.Device = combinedDeviceInfo.NickName;
			if (preMailEntry is JobStartMailEntry) {
				macroReplacer.Job = ((JobStartMailEntry)preMailEntry).JobName;
			}
			else if (preMailEntry is JobDoneMailEntry) {
				macroReplacer.Job = ((JobDoneMailEntry)preMailEntry).JobName;
			}
			else if (preMailEntry is EmergencyStopMailEntry) {
				macroReplacer.Event = this.GetEventName((EmergencyStopMailEntry)preMailEntry);
			}
			else if (preMailEntry is InkRemainMailEntry) {
				macroReplacer.Color = GetColorName((InkRemainMailEntry)preMailEntry);
			}
			else {
				// Other entry types never reach this point, because GetEventMailType above throws
				// first; PreMailEntryPublished still checks for null.
				return null;
			}
			// Title and Body are copied from the setting's template first, and Replace is called
			// last so the macros are substituted in this entry's text.
			mailEntry.Title = setting.GetEventMailContent(mailType).Title.Clone() as string;
			mailEntry.Body = setting.GetEventMailContent(mailType).Body.Clone() as string;
			macroReplacer.Replace();
			return mailEntry;
		}

		/// <summary>
		/// 非常停止メールからイベント名を取得
		/// </summary>
		/// <param name="preMailEntry">メールエントリ</param>
		/// <returns>緊急停止理由名</returns>
		private string GetEventName(EmergencyStopMailEntry preMailEntry) {
			string ret = "";
			// Cancel-start events are named by their reason, so CancelStart_Reason must have a
			// value here; .Value on an empty nullable throws InvalidOperationException. Other
			// events use the event ID's name.
			if (preMailEntry.EventId == EventId.CancelStart) {
				ret = this.cancelStartReasonNameList[preMailEntry.CancelStart_Reason.Value];
			}
			else {
				ret = this.eventIdNameList[preMailEntry.EventId];
			}
			return ret;
		}

		/// <summary>
		/// インク残量少メールから色名を取得
		/// </summary>
		/// <param name="preMailEntry">メールエントリ</param>
		/// <returns>色名(色名x,色名x, ...)</returns>
		private string GetColorName(InkRemainMailEntry preMailEntry) {
			StringBuilder sb = new StringBuilder();
			// Example: two colors named A and B build "A, B, ", and the trailing ", " is cut to
			// give "A, B". An empty list gives an empty string because nothing is removed.
			foreach(InkColor color in preMailEntry.ColorList) {
				sb.AppendFormat("{0}, ", this.inkColorNameList[color]);
			}
			if (preMailEntry.ColorList.Length > 0) {
				sb.Remove(sb.Length - 2, 2);
			}
			return sb.ToString();
		}

		/// <summary>
		/// 送信待ちメールを追加
		/// </summary>
		/// <param name="combinedDeviceInfo">機器</param>
		/// <param name="mailEntry">メールエントリ</param>
		private void AddWaitingMail(CombinedDeviceInfo combinedDeviceInfo, MailEntry mailEntry) {
			tracer.TraceInformation("メール追加：{0}", mailEntry.Title);
			// The mail goes into the device's EventMailInfo queue first and then into the waiting
			// list; RemoveWaitingMail undoes both, which keeps the two in step.
			var mailInfo = this.eventMailInfoList[combinedDeviceInfo];
			mailInfo.AddMail(mailEntry);

			lock (waitingMailList) {
				WaitingMail m = new WaitingMail(mailEntry, combinedDeviceInfo);
				this.waitingMailList.Add(m);
			}
			// Raised after the lock is released, so handlers do not run while holding the waiting
			// list.
			OnSendMailQueueChanged(combinedDeviceInfo, mailInfo);
		}

		/// <summary>
		/// 送信待ちメールを削除
		/// </summary>
		/// <param name="waitingMail">送信待ちメール</param>
		private void RemoveWaitingMail(WaitingMail waitingMail) {
			// Only the list removal is locked; the EventMailInfo update and the notification
			// happen after the lock is released.
			lock (waitingMailList) {
				this.waitingMailList.Remove(waitingMail);
			}
			var mailInfo = this.eventMailInfoList[waitingMail.CombinedDeviceInfo];
			mailInfo.RemoveMail(waitingMail.MailEntry);
			OnSendMailQueueChanged(waitingMail.CombinedDeviceInfo, mailInfo);
		}

		/// <summary>
		/// 送信メールキューが変更された時の通知
		/// </summary>
		/// <param name="deviceInfo">機器情報</param>
		/// <param name="mailInfo">メール送信情報</param>
		private void OnSendMailQueueChanged(CombinedDeviceInfo deviceInfo, EventMailInfo mailInfo) {
			// Handlers run synchronously on whichever thread changed the queue, which for sends is
			// the timer's thread.
			if(this.SendMailQueueChanged != null) {
				SendMailQueueChangedEventArgs e = new SendMailQueueChangedEventArgs(deviceInfo, mailInfo);
				this.SendMailQueueChanged(this, e);
			}
		}

		#endregion
		#region キューイング済みメールをクリアーする

		/// <summary>
		/// キューイング済みメールをクリアーする
		/// </summary>
		/// <param name="combinedDeviceInfo">対象機器</param>
		public void ClearUnSendMails(CombinedDeviceInfo combinedDeviceInfo) {
			// Clears this device's entries from the waiting list and from the device's own queue,
			// and notifies while still holding the lock. The timer is not re-evaluated here; the
			// end of the next tick stops it if nothing is left.
			lock (this.waitingMailList) {
				for (int i = this.waitingMailList.Count - 1; i >= 0; i--) {
					if(this.waitingMailList[i].CombinedDeviceInfo == combinedDeviceInfo) {
						this.waitingMailList.RemoveAt(i);
					}
				}
				this.eventMailInfoList[combinedDeviceInfo].ClearQueuingMail();
				OnSendMailQueueChanged(combinedDeviceInfo, this.eventMailInfoList[combinedDeviceInfo]);
			}
		}

		#endregion

		#region 送信メール送信タイマー
		/// <summary>
		/// 送信メール送信タイマーを初期化
		/// </summary>
		private void InitializeSendMailTimer() {
			sendMailTimer = new System.Timers.Timer();
			sendMailTimer.Elapsed += new ElapsedEventHandler(sendMailTimer_Elapsed);
			// AutoReset is true, but the Elapsed handler stops the timer on entry and re-enables
			// it at the end, so a new interval is not counted while a send is in progress.
			sendMailTimer.AutoReset = true;
			sendMailTimer.Interval = SendMailTimerInterval_ms;
		}

		/// <summary>
		/// 送信メール送信タイマーの動作状態を設定する
		/// </summary>
		private void SetSendMailTimerEnable() {
			//	送信待ちメールがあるなら動作するし、ないなら止まるっす
			// After Stop the timer stays off, and the waiting mails stay queued.
			lock (waitingMailList) {
				// The timer runs only when started and when mails are waiting; otherwise it is
				// stopped. The Enabled check leaves a timer that is already running untouched.
				if (isStarted && waitingMailList.Count > 0) {
					if (!sendMailTimer.Enabled) {
						sendMailTimer.Start();
					}
				}
				else {
					sendMailTimer.Stop();
				}
			}
		}

		/// <summary>
		/// タイマー発火
		/// </summary>
		private void sendMailTimer_Elapsed(object sender, ElapsedEventArgs e) {
			// Stopping first means the 2000 ms interval restarts after the send finishes rather
			// than counting from the previous tick.
			sendMailTimer.Stop();
			// Before Initialize there are no settings, so the tick sends nothing and only re-arms
			// the timer if mails are waiting.
			if(mailSettings != null && eventMailInfoList != null) {
				SendQueuingMail2();
			}
			SetSendMailTimerEnable();
		}

		/// <summary>
		/// 送信待ち中のメールを送信
		/// </summary>
		[Obsolete]
		private void SendQueuingMail() {
			Exception exception = null;

			lock (waitingMailList) {
				if(waitingMailList.Count == 0) {
					// 送信待ちメールが無い。
					return;
				}
				foreach (var waitingMail in waitingMailList) {
					if(this.eventMailInfoList[waitingMail.CombinedDeviceInfo].WatchStatus == WatchStatus.Watching
						&& waitingMail.ElapseTime_sec >= ResendInterval_sec)
					{
                        var eventMailInfo = this.eventMailInfoList[waitingMail.CombinedDeviceInfo];
                        var notificationSetting = this.FindNotificationSetting(eventMailInfo.AppliedSettingName);
                        if (notificationSetting != null) {
							waitingMail.MailEntry.DestinationAddress = notificationSetting.DestinationAddress;
						}
						else {
							// メール送信試行前だったので、適用された通知設定名が存在しないケースがある。
							tracer.TraceInformation("適用された通知設定がありません：{0}", eventMailInfo.AppliedSettingName);
							tracer.TraceInformation("このメールは削除されます。");
							RemoveWaitingMail(waitingMail);
							break;
						}
                        CombinedDeviceInfo deviceInfo = waitingMail.CombinedDeviceInfo;
						MailEntry mailEntry = waitingMail.MailEntry;
						// 送信を試みる
						try {
							mailSender.SendMail(deviceInfo, mailEntry);
							tracer.TraceInformation("メール送信完了：{0}", mailEntry.Title);
							// 送信成功
							RemoveWaitingMail(waitingMail);
							break;
						}
						catch (Exception e) {
							// 送信失敗
							exception = e;
							tracer.TraceInformation("メール送信失敗：{0}", mailEntry.Title);
							if (SendMailFailed != null) {
								SendMailFailed(this, EventArgs.Empty);
							}
							waitingMail.FailedTime = DateTime.Now;
						}
					}
				}
			}
			if (SendMailCompleted != null) {
				SendMailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(exception, false, null));
			}
		}

		/// <summary>
		/// 送信待ち中のメールを送信
		/// </summary>
		private void SendQueuingMail2() {
			Exception exception = null;
			// At most one mail is sent per tick; with the 2000 ms interval, five ready mails take
			// about five ticks to clear.
			WaitingMail sendReadyWaitingMail = GetSendReadyWaitingMail();
			if(sendReadyWaitingMail == null) {
				// 送信待ちメールが無い。
				return;
			}
			var info = this.eventMailInfoList[sendReadyWaitingMail.CombinedDeviceInfo];
			// The destination is read from the current applied setting at each attempt, so a
			// changed address also applies to retries. If that setting no longer exists, the mail
			// is dropped from both queues instead of being retried.
			var setting = this.FindNotificationSetting(info.AppliedSettingName);
			if(setting != null) {
				sendReadyWaitingMail.MailEntry.DestinationAddress = setting.DestinationAddress;
			}
			else {
				// メール送信試行前だったので、適用された通知設定名が存在しないケースがある。
				tracer.TraceInformation("適用された通知設定がありません：{0}", info.AppliedSettingName);
				tracer.TraceInformation("このメールは削除されます。");
				RemoveWaitingMail(sendReadyWaitingMail);
				// Returning here raises neither SendMailFailed nor SendMailCompleted for the
				// dropped mail.
				return;
			}
			CombinedDeviceInfo deviceInfo = sendReadyWaitingMail.CombinedDeviceInfo;
			MailEntry mailEntry = sendReadyWaitingMail.MailEntry;
			// 送信を試みる
			try {
				// On success the mail leaves both queues, and SendMailCompleted then reports a
				// null error.
				mailSender.SendMail(deviceInfo, mailEntry);
				tracer.TraceInformation("メール送信完了：{0}", mailEntry.Title);
				// 送信成功
				RemoveWaitingMail(sendReadyWaitingMail);
			}
			catch(Exception e) {
				// 送信失敗
				exception = e;
				tracer.TraceInformation("メール送信失敗：{0}", mailEntry.Title);
				if(SendMailFailed != null) {
					SendMailFailed(this, EventArgs.Empty);
				}
				// The failed mail stays queued, and resetting FailedTime makes
				// GetSendReadyWaitingMail skip it until ResendInterval_sec passes. Example: with
				// the default 10 s and 2 s ticks, the next attempt comes about 10 to 12 s after
				// the failure, and other ready mails can be sent first.
				sendReadyWaitingMail.FailedTime = DateTime.Now;
			}
			// Raised after each send attempt, with the exception on failure and null on success.
			if(SendMailCompleted != null) {
				SendMailCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(exception, false, null));
			}
		}

		/// <summary>
		/// 送信準備が完了しているメールを取得する
		/// </summary>
		/// <returns>送信準備完了済みメール。存在しなければnull。</returns>
		private WaitingMail GetSendReadyWaitingMail() {
			lock(waitingMailList) {
				WaitingMail ret = null;
				// Returns the first mail in list order whose device is being watched and whose
				// wait since its last failure has reached ResendInterval_sec. Mails of unwatched
				// devices are skipped but kept, and an empty list gives null.
				foreach(var waitingMail in waitingMailList) {
					if(this.eventMailInfoList[waitingMail.CombinedDeviceInfo].WatchStatus == WatchStatus.Watching
						&& waitingMail.ElapseTime_sec >= ResendInterval_sec)
					{
						ret = waitingMail;
						break;
					}
				}
				return ret;
			}
		}

		#endregion

		#region メンバ変数

		/// <summary>
		/// The devices whose mails are kept; it is set through the property, which prunes the
		/// waiting list.
		/// </summary>
		private CombinedDeviceInfoList combinedDeviceInfoList;

		/// <summary>
		/// メール設定
		/// </summary>
		private MailSettings mailSettings;
		/// <summary>
		/// イベントメール情報リスト
		/// </summary>
		private EventMailInfoList eventMailInfoList;
		/// <summary>
		/// 通知設定
		/// </summary>
		private List<NotificationSetting> notificationSettingList;
		/// <summary>
		/// メール送信者
		/// </summary>
		private MailSender mailSender;

		/// <summary>
		/// 送信待ちメールリスト
		/// </summary>
		private List<WaitingMail> waitingMailList;
		/// <summary>
		/// 送信メール送信タイマー
		/// </summary>
		private System.Timers.Timer sendMailTimer;
		/// <summary>
		/// Set by Start and cleared by Stop; the send timer runs only while it is set.
		/// </summary>
		private bool isStarted;



		/// <summary>
		/// インク色名のリスト。
		/// </summary>
		private Dictionary<InkColor, string> inkColorNameList = new Dictionary<InkColor, string>();

		/// <summary>
		/// イベントID名称リスト。
		/// </summary>
		private Dictionary<EventId, string> eventIdNameList = new Dictionary<EventId, string>();

		/// <summary>
		/// [ENQ]発行（ステータス要求）時の各種キャンセル要因コード名称リスト。
		/// </summary>
		private Dictionary<CancelStart_Reason, string> cancelStartReasonNameList = new Dictionary<CancelStart_Reason, string>();

		private TraceSource tracer = new TraceSource("MailManager：");

		#endregion
	}
}
