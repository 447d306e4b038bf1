using BranoZa.Components.EventMail.StateMachine;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using System.Net.Mail;
using BranoZa.Common;
using Jaltavel;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// EventMail 稼動状態
    /// </summary>
    public enum WatchStatus
    {
        /// <summary> 停止 </summary>
        Stop,
        /// <summary> 監視中 </summary>
        Watching,
    };


    /// <summary>
    /// EventMail種別
    /// </summary>
    public enum EventMailType
    {
        /// <summary> 作業開始メール </summary>
        JobStart,
        /// <summary> 作業終了メール </summary>
        JobEnd,
        /// <summary> インク残量警告メール </summary>
        LowRemainingInk,
        /// <summary> 緊急停止メール </summary>
        EmergencyStop
    }
}
