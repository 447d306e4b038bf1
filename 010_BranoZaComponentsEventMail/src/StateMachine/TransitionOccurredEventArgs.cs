using BranoZa.Components.DeviceSetting;
using System;

namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// 状態が遷移したイベント
    /// </summary>
    public class TransitionOccurredEventArgs : EventArgs
    {
        /// <summary>
        /// 結合デバイス情報を取得します。
        /// </summary>
        public CombinedDeviceInfo CombinedDeviceInfo { get; protected set; }

        /// <summary>
        /// 取得・設定します。
        /// </summary>
        public EventMailType Type { get; protected set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="combinedDeviceInfo">結合デバイス情報</param>
        /// <param name="type">メール種別</param>
        public TransitionOccurredEventArgs(CombinedDeviceInfo combinedDeviceInfo, EventMailType type)
        {
            // The device info is held by reference, so handlers see whatever state it has when
            // they run, not a snapshot.
            CombinedDeviceInfo = combinedDeviceInfo;
            Type = type;
        }
    }
}
