/*
 * Event data carrying one device's info and the array of ink colours found below the low-ink
 * level.
 */
using BranoZa.Components.DeviceSetting;
using BranoZa.InkColors;
using System;

namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// インク残量が少なくなったことを検知し通知するイベント
    /// </summary>
    public class InkLowerDetectedEventArgs : EventArgs
    {
        public CombinedDeviceInfo CombinedDeviceInfo { get; private set; }
        /// <summary>
        /// Assigned only by the constructor. The array reference is stored as passed, so it is not
        /// copied.
        /// </summary>
        public InkColor[] LowerInkColorList { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public InkLowerDetectedEventArgs(CombinedDeviceInfo deviceInfo, InkColor[] lowerColorList)
        {
            this.CombinedDeviceInfo = deviceInfo;
            this.LowerInkColorList = lowerColorList;
        }
    }
}
