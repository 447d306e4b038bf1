/*
 * Folds status reports from many senders into one current operation status, a server connection
 * state and aggregate server and device access states, and raises events whenever these change.
 * SetStatus dispatches on the report's runtime type: connection reports set the state directly,
 * latest-info reports discard pending work and take over the display, operation reports are
 * queued, and access reports are recorded per sender and merged. A 100 ms polling timer applies
 * one queued report per tick to a stack of per-(sender, content id) items, whose busy flags and
 * percentages decide the current status. Once nothing is busy, a one-shot 100 ms idle timer calls
 * ShiftToIdle, which recomputes the connection state and empties the stack. Timer callbacks run on
 * pool threads, so the queue, stack, access lists and timers are each locked on themselves.
 */
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Timers;
using Timer = System.Timers.Timer;

namespace BranoZa.Components.OperationStatus {
    using OperationStatus = BranoZa.Components.Core.Status.OperationStatus;
    using GlobalMessages = BranoZa.Components.Core.Status.GlobalMessages;

    public class OperationStatusManager
    {
        /// <summary>
        /// Period of the timer that applies one queued report per elapse, so a burst of 5 distinct
        /// reports is applied over about 500 ms.
        /// </summary>
        private const int PollingQueueIntervalTime_ms = 100;
        /// <summary>
        /// Delay between the last non-busy update and ShiftToIdle; the handler stops the timer on
        /// its first elapse, so it behaves as a one-shot.
        /// </summary>
        private const int IdleShiftIntervalTime_ms = 100;

        private OperationStatusPanel statusPanel;

        private Timer pollingQueueTimer = new Timer();
        private Timer idleShiftTimer = new Timer();

        /// <summary>
        /// Serializes concurrent SetStatus calls; the timer callbacks do not take it and rely on
        /// the per-collection locks instead.
        /// </summary>
        private object setStatusLock = new object();
        /// <summary>
        /// The ConnectionState setter changes this object in place rather than replacing it.
        /// </summary>
        private ConnectionStatus serverConnectionStatus = ConnectionStatus.NoServer;
        private DataTransferringState serverAccessState;
        private DataTransferringState deviceAccessState;
        /// <summary>
        /// Non-null while a latest-info update is running; while set, polling ignores the queue and
        /// SetStatus drops operation reports. It is cleared once this status reports IsBusy false.
        /// </summary>
        private UpdateLatestInfoStatus updateLatestInfoStatus;
        private bool _isCautionMessageEnabled;
        private bool _isNoticeMessageEnabled;

        /// <summary>
        /// Backs ProgressMessage and ProgressPercentage; its fields are overwritten in place rather
        /// than the object being replaced.
        /// </summary>
        private OperationStatus currentOperationStatus = OperationStatus.Idle;

        /// <summary>
        /// Pending reports, holding at most one per (Sender, ContentId) pair because
        /// AddWaitingContentStatusQueue replaces duplicates.
        /// </summary>
        private ContentStatusItemQueue waitingContentStatusQueue = new ContentStatusItemQueue();

        /// <summary>
        /// Applied reports, newest at index 0 and one per (Sender, ContentId) pair; emptied on
        /// every idle shift and when a latest-info update begins.
        /// </summary>
        private ContentStatusItemStack contentStatusStack = new ContentStatusItemStack();

        private TraceSource tracer = new TraceSource("OperationStatusMGR");


        /// <summary>
        /// サーバへのアクセス状態のリスト。
        /// </summary>
        public AccessStatusList ServerAccessErrorList {
            // Builds a new list under the source lock so callers can enumerate the result while
            // UpdateAccessStatus keeps writing; only entries whose State has the Error flag are
            // copied, keyed by the same sender.
            get {
                AccessStatusList result = new AccessStatusList();
                lock (this.serverAccessStatusList) {
                    foreach (var item in serverAccessStatusList) {
                        var accessStatus = item.Value;
                        if (accessStatus.State.HasFlag(DataTransferringState.Error) == true) {
                            result.Add(item.Key, accessStatus);
                        }
                    }
                }

                return result;
            }
        }
        /// <summary>
        /// Latest server AccessStatus per sender; a sender's newer report overwrites its older one.
        /// </summary>
        private AccessStatusList serverAccessStatusList = new AccessStatusList();

        /// <summary>
        /// 現在のデバイス接続状態のリスト
        /// </summary>
        private AccessStatusList deviceAccessStatusList = new AccessStatusList();

        /// <summary>
        /// サーバー接続状態。
        /// </summary>
        public ConnectionStatus.State ConnectionState
        {
            get
            {
                return this.serverConnectionStatus.ConnectionState;
            }
            private set
            {
                // Writing the same state again raises no ConnectionStateChanged.
                if (this.serverConnectionStatus.ConnectionState != value)
                {
                    this.serverConnectionStatus.ConnectionState = value;
                    if (this.ConnectionStateChanged != null)
                    {
                        this.ConnectionStateChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public InstallationAssistant InstallationAssistant { get; set; }

        /// <summary>
        /// サーバー接続状態を変更したとき発生する
        /// </summary>
        public event EventHandler ConnectionStateChanged;

        /// <summary>
        /// 操作状態を更新したとき発生する
        /// </summary>
        public event EventHandler CurrentStatusChanged;

        /// <summary>
        /// サーバへの接続エラーが発生したとき発生する。
        /// </summary>
        public event EventHandler ServerConnectionErrorOccurred;

        /// <summary>
        /// サーバーの場所状態。
        /// </summary>
        public ServerLocation ServerLocation { get; protected set; }

        /// <summary>
        /// PC状態
        /// </summary>
        public PcState PCState { get; protected set; }

        /// <summary>
        /// デバイスの画像
        /// </summary>
        public Image DeviceImage { get; set; }

        /// <summary>
        /// ソフトウェアが動作中かを取得する。
        /// </summary>
        public bool IsBusy { get; private set; }

        /// <summary>
        /// 操作に関するメッセージ
        /// </summary>
        public string ProgressMessage
        {
            get
            {
                return this.currentOperationStatus.ProgressMessage;
            }
        }

        /// <summary>
        /// 操作の進捗状態[%]
        /// </summary>
        public int ProgressPercentage
        {
            get
            {
                return this.currentOperationStatus.ProgressPercentage;
            }
        }

        /// <summary>
        /// サーバに対する通信状態を設定／取得します。
        /// </summary>
        public DataTransferringState ServerAccessState
        {
            get
            {
                return this.serverAccessState;
            }
            set
            {
                // An equal value raises nothing; ShiftToIdle writes the backing field directly and
                // so bypasses this setter.
                if (this.serverAccessState == value)
                {
                    return;
                }

                this.serverAccessState = value;
                this.OnCurrentStatusChanged();
            }
        }

        /// <summary>
        /// デバイスに対するアクセス状態を設定／取得します。
        /// </summary>
        public DataTransferringState DeviceAccessState
        {
            get
            {
                return this.deviceAccessState;
            }
            set
            {
                if (this.deviceAccessState == value)
                {
                    return;
                }

                this.deviceAccessState = value;
                this.OnCurrentStatusChanged();
            }
        }

        /// <summary>
        /// The timers are wired here but not started; polling starts on the first queued report,
        /// and Initialize clears the queue and moves to idle.
        /// </summary>
        public OperationStatusManager(OperationStatusPanel panel)
        {
            this.statusPanel = panel;
            this.ServerLocation = ServerLocation.General;
            this.PCState = PcState.Normal;
            this.DeviceImage = null;

            this.pollingQueueTimer.Interval = PollingQueueIntervalTime_ms;
            this.pollingQueueTimer.Elapsed += new ElapsedEventHandler(pollingQueueTimer_Elapsed);
            this.idleShiftTimer.Interval = IdleShiftIntervalTime_ms;
            this.idleShiftTimer.Elapsed += new ElapsedEventHandler(idleShiftTimer_Elapsed);

        }

        /// <summary>
        /// Calls to this method are compiled only into DEBUG builds; it enables the stack's
        /// DebugPrint output.
        /// </summary>
        [Conditional("DEBUG")]
        private void EnableTrace()
        {
            this.contentStatusStack.EanbleTrace = true;
        }

        private bool IsUpdateLatestInfoManagerBusy
        {

            get
            {
                // Any non-null latest-info status counts as busy, whatever its own IsBusy flag
                // says; that flag only decides when the field is cleared.
                if (this.updateLatestInfoStatus != null)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Runs on a pool thread every 100 ms while enabled and stops the timer once the queue is
        /// found empty after a tick.
        /// </summary>
        private void pollingQueueTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ContentStatusItem statusItem = null;

            // 最新情報更新中は、最新の状態のみを処理する
            if (this.IsUpdateLatestInfoManagerBusy)
            {
                // During a latest-info update the tick only copies that update's progress;
                // exceptions are swallowed so the timer keeps ticking, and the queue was already
                // cleared when the update began.
                try
                {
                    this.SetUpdateLatestInfoManagerStatus();
                }
                catch (Exception)
                {
                }
                return;
            }

            // The item is taken out under the lock but applied outside it, so SetStatus can keep
            // enqueuing while SetOperationStatus runs.
            lock (this.waitingContentStatusQueue)
            {
                // 処理待ちキューからアイテムを取り出す
                if (this.waitingContentStatusQueue.Count > 0)
                {
                    statusItem = this.waitingContentStatusQueue.Dequeue();
                }
            }

            if (statusItem != null)
            {
                this.SetOperationStatus(statusItem);
            }

            // Rechecked after applying: a report queued in the meantime keeps the timer running
            // and is taken on the next tick.
            lock (this.waitingContentStatusQueue)
            {
                // キューに何も詰まっていなければ、ポーリングタイマを止める
                if (this.waitingContentStatusQueue.Count == 0)
                {
                    this.pollingQueueTimer.Stop();
                }
            }
        }

        /// <summary>
        /// Stopping first makes each start fire only once; StartPollingQueueTimer also stops this
        /// timer, so a report arriving within the delay cancels the pending idle shift.
        /// </summary>
        private void idleShiftTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock(this.idleShiftTimer){
                this.idleShiftTimer.Stop();
            }

            this.ShiftToIdle();
        }

        /// <summary>
        /// Drops pending reports and moves to idle at once; ShiftToIdle also clears the stack.
        /// </summary>
        public void Initialize()
        {
            lock (this.waitingContentStatusQueue)
            {
                this.waitingContentStatusQueue.Clear();
            }

            this.ShiftToIdle();
        }

        public void Terminate()
        {
            this.idleShiftTimer.Stop();
            this.idleShiftTimer.Dispose();
        }

        /// <summary>
        /// Only whether the text is null or empty matters; the message itself is not kept.
        /// </summary>
        public void SetCautionMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                this._isCautionMessageEnabled = false;
            }
            else
            {
                this._isCautionMessageEnabled = true;
            }

            // 接続状態を更新する。
            this.UpdateConnectionStatus();
        }

        /// <summary>
        /// A null message, or one whose Messages list is empty, counts as no notice.
        /// </summary>
        public void SetNoticeMessage(GlobalMessages.GlobalMessage globalMessage)
        {
            if ((globalMessage != null) && (globalMessage.Messages.Count > 0))
            {
                this._isNoticeMessageEnabled = true;
            }
            else
            {
                this._isNoticeMessageEnabled = false;
            }

            // 接続状態を更新する。
            this.UpdateConnectionStatus();
        }

        /// <summary>
        /// Checks in priority order: no assistant or no installation id gives NoServer, no
        /// available network gives Offline, then a caution, a notice or any server Error entry
        /// gives ConnectionError, otherwise Online. Example: network up, no messages, one sender
        /// whose last server report is Error gives ConnectionError.
        /// </summary>
        public void UpdateConnectionStatus()
        {
            if ((this.InstallationAssistant == null) || (this.InstallationAssistant.HasInstallationId == false))
            {
                this.ConnectionState = ConnectionStatus.State.NoServer;
                return;
            }

            if (NetworkInterface.GetIsNetworkAvailable() == false)
            {
                this.ConnectionState = ConnectionStatus.State.Offline;
                return;
            }

            if ((this._isCautionMessageEnabled == true) || (this._isNoticeMessageEnabled == true) || (this.ServerAccessErrorList.Count > 0))
            {
                this.ConnectionState = ConnectionStatus.State.ConnectionError;
            }
            else
            {
                this.ConnectionState = ConnectionStatus.State.Online;
            }
        }

        /// <summary>
        /// Raised synchronously on the calling thread, which for queued and latest-info updates is
        /// a timer thread.
        /// </summary>
        private void OnCurrentStatusChanged()
        {
            if (this.CurrentStatusChanged != null)
            {
                this.CurrentStatusChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The first matching runtime type wins and each branch returns; a status of none of the
        /// four types is ignored.
        /// </summary>
        public void SetStatus(object sender, string contentId, ContentStatus status)
        {
            lock (this.setStatusLock)
            {
                // サーバーのLAN接続状態を更新する
                if (status is ConnectionStatus)
                {
                    this.ConnectionState = ((ConnectionStatus)status).ConnectionState;
                    return;
                }

                // 最新情報を更新する
                if (status is UpdateLatestInfoStatus)
                {
                    // Starting a latest-info update discards every pending and applied operation
                    // item, so only the update's own progress is shown, copied by each poll tick.
                    this.updateLatestInfoStatus = status as UpdateLatestInfoStatus;
                    lock (this.waitingContentStatusQueue)
                    {
                        this.waitingContentStatusQueue.Clear();
                    }
                    lock (this.contentStatusStack)
                    {
                        this.contentStatusStack.Clear();
                    }
                    this.StartPollingQueueTimer();
                    return;
                }

                // 操作状態を更新する
                if (status is OperationStatus)
                {
                    if (this.IsUpdateLatestInfoManagerBusy)
                    {
                        this.tracer.TraceInformation("SetStatus() 最新情報更新中なので処理しません：{0}{1}", sender.GetType().Name, (contentId != null) ? "(" + contentId + ")" : "");
                        return;
                    }

                    // The queued item holds the result of Clone rather than the sender's own
                    // status object.
                    ContentStatusItem statusItem = new ContentStatusItem(sender, contentId, (OperationStatus)status.Clone());
                    this.AddWaitingContentStatusQueue(statusItem);
                    this.StartPollingQueueTimer();
                    return;
                }

                // サーバへの通信状態を更新する
                if (status is AccessStatus)
                {
                    this.SetAccessStatus(sender, status as AccessStatus);
                    return;
                }
            }
        }

        private void SetAccessStatus(object sender, AccessStatus status)
        {
            // Reports whose Target is neither Server nor Device are ignored.
            if (status.Target == AccessStatus.TargetType.Server)
            {
                this.ServerAccessState = this.UpdateAccessStatus(sender, status, this.serverAccessStatusList, this.serverAccessState);

                // Fires on every server Error report, even when the server state is already Error,
                // once the report is in the list that the handlers read.
                if ((status.State == DataTransferringState.Error) && (this.ServerConnectionErrorOccurred != null))
                {
                    this.ServerConnectionErrorOccurred(this, EventArgs.Empty);
                }
            }
            else if (status.Target == AccessStatus.TargetType.Device)
            {
                this.DeviceAccessState = this.UpdateAccessStatus(sender, status, this.deviceAccessStatusList, this.deviceAccessState);
            }
        }

        /// <summary>
        /// Stores the sender's report, then folds every non-None entry into the previous aggregate.
        /// Because the fold starts from the previous value, an Error persists while any entry is
        /// active, and if every entry is None the result is None. Example: previous None, one
        /// sender Send and another Receive gives Send | Receive.
        /// </summary>
        private DataTransferringState UpdateAccessStatus(object sender, AccessStatus status, AccessStatusList accessStatusList, DataTransferringState transferringState)
        {
            lock (accessStatusList)
            {
                accessStatusList[sender] = status;
            }

            // データ送受状態を更新する処理
            bool isSenderFound = false;
            DataTransferringState currentState;
            lock (accessStatusList)
            {
                currentState = transferringState;

                foreach (var item in accessStatusList)
                {
                    if (item.Value.State != DataTransferringState.None)
                    {
                        isSenderFound = true;
                        currentState = this.MergeDataTransferringState(currentState, item.Value.State);
                    }
                }
            }

            // All senders at None reset the aggregate to None, even when it was Error.
            if (isSenderFound == false)
            {
                currentState = DataTransferringState.None;
            }

            return currentState;
        }

        /// <summary>
        /// ポーリングキュータイマを開始する。
        /// </summary>
        private void StartPollingQueueTimer()
        {
            // New work cancels a pending idle shift; polling is started only if it is not already
            // running.
            lock (this.idleShiftTimer)
            {
                this.idleShiftTimer.Stop();
            }

            lock (this.pollingQueueTimer)
            {
                if (this.pollingQueueTimer.Enabled == false)
                {
                    this.pollingQueueTimer.Start();
                }
            }
        }

        /// <summary>
        /// 最新情報更新に合わせて、操作中表示更新
        /// </summary>
        private void SetUpdateLatestInfoManagerStatus()
        {
            // Returns without effect when the field is already null, for example when it is
            // cleared between the busy check and this call.
            if (this.updateLatestInfoStatus == null) return;

            // 最新更新状態を現在の状態に設定
            if (this.updateLatestInfoStatus.IsBusy)
            {
                // IsBusy is only raised here and in SetOperationStatus; it returns to false only
                // in ShiftToIdle, 100 ms after work ends.
                this.IsBusy = true;
            }

            this.currentOperationStatus.IsBusy = this.updateLatestInfoStatus.IsBusy;
            this.currentOperationStatus.ProgressMessage = this.updateLatestInfoStatus.ProgressMessage;
            this.currentOperationStatus.ProgressPercentage = this.updateLatestInfoStatus.ProgressPercentage;
            
            // 最新情報更新が完了したら、
            if (!this.currentOperationStatus.IsBusy)
            {
                // Clearing the field lets the next tick return to processing the queue.
                this.updateLatestInfoStatus = null;
                tracer.TraceInformation("[ 遷移待ち開始 ] 最新情報更新完了：安定状態への遷移待ち開始");

                lock (this.idleShiftTimer)
                {
                    if (this.idleShiftTimer.Enabled == false)
                    {
                        this.idleShiftTimer.Start();
                    }
                }
            }

            this.OnCurrentStatusChanged();
        }

        // 操作状態を更新する
        private void SetOperationStatus(ContentStatusItem item)
        {
            // Applies one dequeued report: it updates the stack and averaged progress, starts the
            // idle timer when nothing remains busy, and always raises CurrentStatusChanged.
            tracer.TraceInformation("[ 操作状態 ] アイテム：{0}", item);

            if (item.Status.IsBusy)
            {
                this.IsBusy = true;
            }

            // 状態を更新する
            this.UpdateCurrentOperationStatus(item);

            // Writes output only when EanbleTrace is set.
            lock(this.contentStatusStack)
            {
                this.contentStatusStack.DebugPrint();
            }

            // 全ての動作が終わっていたら
            if (this.currentOperationStatus.IsBusy == false)
            {
                // 安定した状態に遷移開始する
                this.tracer.TraceInformation("[ 遷移待ち開始 ] 安定状態への遷移待ち開始");

                lock (this.idleShiftTimer)
                {
                    if (this.idleShiftTimer.Enabled == false)
                    {
                        this.idleShiftTimer.Start();
                    }
                }
            }
            this.OnCurrentStatusChanged();
        }

        // 操作状態を更新する際に、IDが被っていないか確認
        private void AddWaitingContentStatusQueue(ContentStatusItem newItem)
        {
            // Keeps at most one pending item per (Sender, ContentId): Sender is compared by
            // reference and ContentId by string value, with null matching null. A newer report
            // removes the older one and goes to the back of the queue.
            lock (this.waitingContentStatusQueue)
            {
                this.tracer.TraceInformation("[ 内容状態処理待ち更新 ] {0}{1}",
                    newItem.GetType().Name, (newItem.ContentId != null) ? "(" + newItem.ContentId + ")" : "");

                if (this.waitingContentStatusQueue.Count == 0)
                {
                    this.waitingContentStatusQueue.Enqueue(newItem);
                    return;
                }

                // キューに同じ内容のデータがないか検索
                var sameContentStatusItem = (from item in this.waitingContentStatusQueue
                                             where item.Sender == newItem.Sender
                                             where item.ContentId == newItem.ContentId
                                             select item).FirstOrDefault();

                // 同じ内容のデータがなければ、キューに追加する
                if (sameContentStatusItem == null)
                {
                    this.waitingContentStatusQueue.Enqueue(newItem);
                    return;
                }

                // 同じ内容のデータがあれば入れ替える。
                this.tracer.TraceInformation("  同じ内容のアイテムを更新しました。");
                this.waitingContentStatusQueue.Remove(sameContentStatusItem);
                this.waitingContentStatusQueue.Enqueue(newItem);
            }
        }

        /// <summary>
        /// Error access states survive the shift so a failure stays visible, while other states
        /// drop to None. The fields are written directly, so only the final CurrentStatusChanged
        /// reports the change.
        /// </summary>
        private void ShiftToIdle()
        {
            this.tracer.TraceInformation("[ 操作状態 ] 動作中→安定に遷移");
            // 接続状態を更新する。
            this.UpdateConnectionStatus();

            // コンテンツ状態スタックを初期化
            lock (this.contentStatusStack)
            {
                this.contentStatusStack.Clear();
            }

            this.IsBusy = false;

            // サーバー、デバイスに対するアクセス状態を「アイドル状態」にする。
            if(this.serverAccessState != DataTransferringState.Error){
                this.serverAccessState = DataTransferringState.None;
            }

            if(this.deviceAccessState != DataTransferringState.Error){
                this.deviceAccessState = DataTransferringState.None;
            }
            this.OnCurrentStatusChanged();
        }

        /// <summary>
        /// An empty stack ends the operation with progress and message left as they were; otherwise
        /// progress is recomputed under the same lock.
        /// </summary>
        private void UpdateCurrentOperationStatus(ContentStatusItem item)
        {
            lock (this.contentStatusStack)
            {

                // コンテンツ状態スタックを更新する
                this.UpdateCurrentOperationStatus_ContentStack(item);

                // スタックが空ならば、操作を終了させる。
                if (this.contentStatusStack.Count == 0)
                {
                    this.currentOperationStatus.IsBusy = false;
                    return;
                }

                // 進捗率を更新する
                this.UpdateCurrentOperationStatus_Progress();
            }
        }

        /// <summary>
        /// Moves the item's (Sender, ContentId) entry to the top by removing any older entry and
        /// pushing the new one, so the stack stays ordered by most recent report. A null item
        /// leaves the stack unchanged.
        /// </summary>
        private void UpdateCurrentOperationStatus_ContentStack(ContentStatusItem item)
        {
            if (item == null)
            {
                return;
            }

            ContentStatusItem existingItem = null;
            for (int index = 0; index < this.contentStatusStack.Count; index++)
            {
                ContentStatusItem sameContentItem = this.contentStatusStack[index];
                if ((sameContentItem.Sender == item.Sender) && (sameContentItem.ContentId == item.ContentId))
                {
                    existingItem = sameContentItem;
                    break;
                }
            }

            // 同じ内容のリストがあれば、削除する。
            if (existingItem != null)
            {
                this.contentStatusStack.Remove(existingItem);
            }

            this.contentStatusStack.Push(item);
        }

        /// <summary>
        /// Averages over every stacked item, idle ones included; the caller returns on an empty
        /// stack, so the count is never zero. Example: items at 50, 100 (idle) and 0 give 150 / 3 =
        /// 50. An empty message from the stack keeps the previous message, and with nothing busy
        /// progress becomes 100.
        /// </summary>
        private void UpdateCurrentOperationStatus_Progress()
        {
            bool isBusy = false;

            int numOfBusyItem;
            int sumOfProgressPercentage = 0;

            numOfBusyItem = this.contentStatusStack.Count;

            foreach (ContentStatusItem item in this.contentStatusStack)
            {
                // 1つでも動作中のステータスがあれば、
                if (item.Status.IsBusy)
                {
                    isBusy = true;
                }

                sumOfProgressPercentage += item.Status.ProgressPercentage;
            }

            // 現在の状態を「動作中」にする。
            this.currentOperationStatus.IsBusy = isBusy;

            if (isBusy)
            {
                // 進捗率を平均化する
                this.currentOperationStatus.ProgressPercentage = (int)((float)sumOfProgressPercentage / numOfBusyItem);

                // メッセージを更新する
                string peekedProgressMessage = this.contentStatusStack.CurrentProgressMessage;
                if (string.IsNullOrEmpty(peekedProgressMessage) == false)
                {
                    this.currentOperationStatus.ProgressMessage = peekedProgressMessage;
                }
            }
            else
            {
                // 進捗率を100%にする
                this.currentOperationStatus.ProgressPercentage = 100;
            }
        }

        /// <summary>
        /// Error absorbs everything, Send and Receive are OR'd into the current value, Both
        /// replaces it, and None or any other value leaves it unchanged. Example: current Send, new
        /// Receive gives Send | Receive.
        /// </summary>
        private DataTransferringState MergeDataTransferringState(DataTransferringState currentState, DataTransferringState newState)
        {
            if (currentState == DataTransferringState.Error)
            {
                return DataTransferringState.Error;
            }

            DataTransferringState result = currentState;
            switch (newState)
            {
                case DataTransferringState.Send:
                case DataTransferringState.Receive:
                    result =currentState | newState;
                    break;
                case DataTransferringState.Both:
                    result = DataTransferringState.Both;
                    break;
                case DataTransferringState.Error:
                    result = DataTransferringState.Error;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Asks each item implementing IOperationCancelRequest to cancel, then empties the list;
        /// other items are dropped without a call.
        /// </summary>
        private void CancelItems(List<ContentStatusItem> statusItemList)
        {
            foreach (var item in statusItemList)
            {
                if (item is IOperationCancelRequest)
                {
                    var request = (IOperationCancelRequest)item;
                    request.OperationCancelRequested();
                }
            }
            statusItemList.Clear();
        }
        
        /// <summary>
        /// Keyed by the reporting sender object, so each sender has exactly one entry.
        /// </summary>
        public class AccessStatusList : Dictionary<object, AccessStatus> { }

        public enum PcState { Normal }

        /// <summary>
        /// Sender and ContentId together identify an item in both the queue and the stack; Status
        /// can be replaced.
        /// </summary>
        class ContentStatusItem
        {
            public object Sender { get; private set; }

            public string ContentId { get; private set; }

            public OperationStatus Status { get; set; }

            public ContentStatusItem(object sender, string contentId, OperationStatus status)
            {
                this.Sender = sender;
                this.ContentId = contentId;
                this.Status = status;
            }

            public override string ToString()
            {
                return string.Format("{0} ( {1} )", this.Sender.GetType(), this.Status.IsBusy ? "動作" : "安定");
            }
        }

        /// <summary>
        /// First-in, first-out over a List; Dequeue returns null on an empty queue instead of
        /// throwing.
        /// </summary>
        class ContentStatusItemQueue : List<ContentStatusItem>
        {
            public void Enqueue(ContentStatusItem item)
            {
                this.Add(item);
            }

            public ContentStatusItem Dequeue()
            {
                if(this.Count>0)
                {
                    ContentStatusItem item = this[0];
                    this.Remove(item);
                    return item;
                }
                return null;
            }
        }

        /// <summary>
        /// Index 0 is the top: Push inserts there, and Pop and Peek read there, returning null when
        /// empty.
        /// </summary>
        class ContentStatusItemStack : List<ContentStatusItem>
        {
            public bool EanbleTrace { get; set; }

            public void Push(ContentStatusItem item)
            {
                this.Insert(0, item);
            }

            public ContentStatusItem Pop()
            {
                var item = this.Peek();
                if (item != null)
                {
                    this.RemoveAt(0);
                }
                return item;
            }

            public ContentStatusItem Peek()
            {
                if (this.Count > 0)
                {
                    return this[0];
                }
                return null;
            }

            /// <summary>
            /// Walks from bottom to top and overwrites on each busy item, so it returns the message
            /// of the busy item nearest the top, or an empty string if none is busy. Example: top A
            /// busy "x", then B idle, then C busy "y" gives "x".
            /// </summary>
            public string CurrentProgressMessage
            {
                get
                {
                    string message = "";

                    for (int index = this.Count - 1; index >= 0; index--)
                    {
                        ContentStatusItem item = this[index];
                        if (item.Status.IsBusy)
                        {
                            message = item.Status.ProgressMessage;
                        }
                    }
                    return message;
                }
            }

            public void DebugPrint()
            {
                DebugPrint("");
            }

            public void DebugPrint(string title)
            {
                if (this.EanbleTrace == false)
                {
                    return;
                }

                // Columns are the busy flag (width 4 fits "Busy" and "Idle"), the sender type name
                // and content id (both padded to 25), then the message.
                const string Format = @"    |{0,4}|{1,-25}|{2,-25}|{3}";

                if (string.IsNullOrEmpty(title) == false)
                {
                    Trace.WriteLine("  " + title);
                }

                for (int index = 0; index < this.Count; index++)
                {
                    ContentStatusItem item = this[index];

                    string busy = item.Status.IsBusy ? "Busy" : "Idle";
                    string sender = item.Sender.GetType().Name;
                    // Truncating to 25 characters keeps the padded columns aligned.
                    if (sender.Length >= 25)
                    {
                        sender = sender.Substring(0, 25);
                    }

                    string contentId = "";
                    if (item.ContentId != null)
                    {
                        contentId = item.ContentId.ToString();
                        if (contentId.Length >= 25)
                        {
                            contentId = contentId.Substring(0, 25);
                        }
                    }
                    Trace.WriteLine(string.Format(Format, busy, sender, contentId, item.Status.ProgressMessage));
                }
                Trace.WriteLine("");
            }

        }
    }
}
