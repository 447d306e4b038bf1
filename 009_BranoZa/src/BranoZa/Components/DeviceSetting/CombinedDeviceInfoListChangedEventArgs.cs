using System;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// デバイスリスト変化イベントハンドラ
    /// </summary>
    /// <param name="sender">送信元</param>
    /// <param name="e">イベント情報</param>
    public delegate void CombinedDeviceInfoListChangedEventHandler(Object sender, CombinedDeviceInfoListChangedEventArgs e);

    /// <summary>
    /// デバイスリスト変化イベントクラス
    /// </summary>
    public class CombinedDeviceInfoListChangedEventArgs : EventArgs
    {
        /// <summary>
        /// デバイス情報リスト
        /// </summary>
        public CombinedDeviceInfoList CombinedDeviceInfoList { get; private set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="list">デバイス情報リスト</param>
        public CombinedDeviceInfoListChangedEventArgs(CombinedDeviceInfoList list)
        {
            // The list is stored as given, not copied, so handlers see later changes made to the
            // same instance.
            CombinedDeviceInfoList = list;
        }
    }
}
