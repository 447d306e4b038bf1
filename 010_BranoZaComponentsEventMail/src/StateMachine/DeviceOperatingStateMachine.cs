/*
 * Turns the device's reported active status into one of four operating states and raises
 * TransitionOccurredEvent with a mail type on selected transitions. Each Dispatch maps the status
 * through ConvertToState and then branches on the current state. The first Dispatch leaves Unknown
 * without any event. Idle to JobExecuting reports JobStart. JobExecuting to Idle and EmergencyStop
 * to Idle report JobEnd. Idle or JobExecuting to EmergencyStop reports EmergencyStop.
 * EmergencyStop to JobExecuting shifts silently. The event is raised before the shift, so handlers
 * still see the old CurrentState.
 */
using System;
using BranoZa.Components.DeviceSetting;
using ActiveStatusType = BranoZa.Components.DeviceSetting.ActiveDeviceStatus.ActiveStatusKeyType;

namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// デバイス稼動状態の状態機械
    /// </summary>
    internal class DeviceOperatingStateMachine : StateMachine<DeviceOperatingState>
    {
        #region [Fields]  Field

        /// <summary>
        /// Captured once in the constructor. It supplies the nickname for ToString and the device
        /// info placed in every event argument. The argument passed to Dispatch only supplies the
        /// status type.
        /// </summary>
        CombinedDeviceInfo combinedDeviceInfo;

        #endregion


        #region [Event]  Event

        /// <summary>
        /// Raised synchronously from inside Dispatch, before CurrentState changes. With no
        /// subscriber, the transition still happens and nothing is reported.
        /// </summary>
        public event TransitionOccurredEventHandler TransitionOccurredEvent;

        #endregion

        #region [Event]  オンイベント

        #endregion

        #region [Constractor]  コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DeviceOperatingStateMachine(CombinedDeviceInfo combinedDeviceInfo)
        {
            // はじめは状態不明
            this.Shift(DeviceOperatingState.Unknown);

            // On a fresh instance CurrentState already holds its default, Unknown, so the Shift
            // call above returns early inside the override. This means nothing reads this field
            // before it is set.
            this.combinedDeviceInfo = combinedDeviceInfo;
        }

        #endregion


        #region [Public Property]  公開プロパティ

        /// <summary>
        /// Only stores and returns whatever is assigned. Setting it does not change CurrentState.
        /// </summary>
        public override IStateMachineContext MachineContext
        {
            get;
            set;
        }

        #endregion


        #region [Public Method]  公開メソッド

        public override string ToString()
        {
            return String.Format("{0}: {1}",
                this.combinedDeviceInfo.NickName, this.CurrentState.ToString());
        }

        /// <summary>
        /// Dispatch() メソッド
        /// </summary>
        /// <param name="activeDevice"></param>
        public override void Dispatch(CombinedDeviceInfo combinedDeviceInfo)
        {
            // Only the status type of the argument is used. The device info reported in events
            // stays the one given to the constructor.
            this.Dispatch(combinedDeviceInfo.ActiveStatusKeyType);
        }

        /// <summary>
        /// Dispatch() メソッド
        /// </summary>
        /// <param name="activeStatusKeyType"></param>
        public void Dispatch(ActiveStatusType type)
        {
            this.TracePrint("Dispatch() State: {0}, ActiveStatus: {1}",
                this.CurrentState, type);

            // Each branch converts the status itself, so each state decides which targets it
            // reacts to. Any state value outside these four does nothing.
            switch (this.CurrentState)
            {
                case DeviceOperatingState.Unknown:
                    this.Dispatch_Unknown(type);
                    break;
                case DeviceOperatingState.Idle:
                    this.Dispatch_Idle(type);
                    break;
                case DeviceOperatingState.JobExecuting:
                    this.Dispatch_JobExecuting(type);
                    break;
                case DeviceOperatingState.EmargencyStop:
                    this.Dispatch_EmargencyStop(type);
                    break;
            }
        }

        #endregion


        #region [Private Method]  非公開メソッド

        /// <summary>
        /// 状態遷移
        /// </summary>
        /// <param name="activeState"></param>
        private void Shift(ActiveStatusType type)
        {
            // Calls base.Shift directly and skips the override's same-state check. For example, in
            // Unknown with an unlisted status, the trace still prints "Unknown -> Unknown".
            var state = this.ConvertToState(type);
            base.Shift(state);
        }

        /// <summary>
        /// 状態遷移
        /// </summary>
        /// <param name="state"></param>
        public override void Shift(DeviceOperatingState state)
        {
            // 同じ状態だったら、終了
            if (this.CurrentState == state)
            {
                // A repeated state neither traces nor assigns.
                return;
            }

            base.Shift(state);
        }

        /// <summary>
        /// 状態別分岐処理（状態不明）
        /// </summary>
        /// <param name="activeState"></param>
        private void Dispatch_Unknown(ActiveStatusType type)
        {
            // メール発信なしでシフトするだけ
            this.Shift(type);
        }

        /// <summary>
        /// 状態別分岐処理（アイドル）
        /// </summary>
        /// <param name="activeState"></param>
        private void Dispatch_Idle(ActiveStatusType type)
        {
            // Statuses that map to Idle or Unknown fall into default, so the machine stays Idle
            // with no event.
            var state = this.ConvertToState(type);

            // state ベースに分岐
            switch (state)
            {
                // Idle → JobExecuting: 作業開始メールを発信して状態遷移
                case DeviceOperatingState.JobExecuting:
                    // The event goes out before Shift, so a handler reading CurrentState still
                    // sees Idle.
                    this.OnTransitionOccurredEvent(EventMailType.JobStart);
                    this.Shift(state);
                    break;
                // Idle → EmargencyStop: 緊急停止メールを発信して状態遷移
                case DeviceOperatingState.EmargencyStop:
                    this.OnTransitionOccurredEvent(EventMailType.EmergencyStop);
                    this.Shift(state);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 状態別分岐処理（インク出力中）
        /// </summary>
        /// <param name="activeState"></param>
        private void Dispatch_JobExecuting(ActiveStatusType type)
        {
            var state = this.ConvertToState(type);

            switch (state)
            {
                // JobExecuting → Idle: 作業終了メールを発信して状態遷移
                case DeviceOperatingState.Idle:
                    // A normal job finish sends JobEnd. A status that maps to Unknown keeps
                    // JobExecuting.
                    this.OnTransitionOccurredEvent(EventMailType.JobEnd);
                    this.Shift(state);
                    break;
                // JobExecuting → EmargencyStop: 緊急停止メールを発信して状態遷移
                case DeviceOperatingState.EmargencyStop:
                    this.OnTransitionOccurredEvent(EventMailType.EmergencyStop);
                    this.Shift(state);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 状態別分岐処理（緊急停止→稼動再開）
        /// </summary>
        /// <param name="activeState"></param>
        private void Dispatch_EmargencyStop(ActiveStatusType type)
        {
            var state = this.ConvertToState(type);

            // EmargencyStop → Idle: 作業終了メールを発信して状態遷移
            if (state == DeviceOperatingState.Idle)
            {
                // Recovery from an emergency stop to Idle sends the same JobEnd mail type as a
                // normal finish.
                this.OnTransitionOccurredEvent(EventMailType.JobEnd);
                this.Shift(state);
            }
            // EmargencyStop → JobExecuting: メール発信なしで状態遷移
            else if (state == DeviceOperatingState.JobExecuting)
            {
                // A silent resume: the later move from JobExecuting to Idle still sends JobEnd,
                // but no JobStart is sent for this job.
                this.Shift(state);
            }
        }


        /// <summary>
        /// ActiveStatusState から　OperatingState への変換
        /// </summary>
        /// <param name="activeStatusState"></param>
        /// <returns></returns>
        public DeviceOperatingState ConvertToState(ActiveStatusType type)
        {
            // The three status lists share no values, so the order of checks does not change the
            // result. Any unlisted status maps to Unknown, which every handler except
            // Dispatch_Unknown ignores.
            if (this.IsIdleType(type))
            {
                return DeviceOperatingState.Idle;
            }

            if (this.IsJobExecutingType(type))
            {
                return DeviceOperatingState.JobExecuting;
            }

            if (this.IsEmargencyStopType(type))
            {
                return DeviceOperatingState.EmargencyStop;
            }

            return DeviceOperatingState.Unknown;
        }

        public bool IsIdleType(ActiveStatusType type)
        {
            // Scene clearing and scene changing count as idle, so a device going from a job to
            // SceneChanging sends JobEnd.
            if ((type == ActiveStatusType.Idle) ||
               (type == ActiveStatusType.SceneClear) ||
               (type == ActiveStatusType.SceneChanging))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// IsJobExecutingType() ジョブ実行中状態判定のメソッド
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsJobExecutingType(ActiveStatusType type)
        {
            if ((type == ActiveStatusType.AutoOpData) ||
                (type == ActiveStatusType.AutoOpPause) ||
                (type == ActiveStatusType.AutoOpNozzleCheck))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// IsEmargencyStopType() メソッド
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool IsEmargencyStopType(ActiveStatusType type)
        {
            // Initializing and Cleaning are grouped with error stops, so a job moving into
            // Cleaning sends an EmergencyStop mail.
            if ((type == ActiveStatusType.PrinterInitializing) ||
                (type == ActiveStatusType.ErrorStop) ||
                (type == ActiveStatusType.IllegalOpError) ||
                (type == ActiveStatusType.InterlockStop) ||
                (type == ActiveStatusType.Cleaning) ||
                (type == ActiveStatusType.SceneConvertingError) ||
                (type == ActiveStatusType.SceneConvertingStop))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 値が変化したことを通知するイベントを発生させます。
        /// </summary>
        private void OnTransitionOccurredEvent(EventMailType type)
        {
            // The event arguments pair the device info captured at construction with the mail type
            // chosen by the handler that called this method.
            if (this.TransitionOccurredEvent != null)
            {
                var e = new TransitionOccurredEventArgs(this.combinedDeviceInfo, type);
                this.TransitionOccurredEvent(this, e);
            }
        }
        #endregion
    }
}
