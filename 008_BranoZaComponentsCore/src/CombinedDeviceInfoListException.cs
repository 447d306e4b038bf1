using System;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// 統合デバイス情報リスト操作クラスの例外
    /// </summary>
    public class CombinedDeviceInfoListException : Exception
    {
        /// <summary>
        ///　<see cref="BranoZa.Components.Core.CombinedDeviceInfoListException"/> クラスの新しいインスタンスを初期化する
        /// </summary>
        public CombinedDeviceInfoListException() {}

        /// <summary>
        ///　<see cref="BranoZa.Components.Core.CombinedDeviceInfoListException"/> クラスの新しいインスタンスを初期化する
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        public CombinedDeviceInfoListException(string message) : base(message) {}
    }

    /// <summary>
    /// 統合デバイス情報リスト既存の例外
    /// </summary>
    public class CombinedDeviceInfoListAlreadyExistsException : CombinedDeviceInfoListException
    {
        /// <summary>
        ///　<see cref="BranoZa.Components.Core.CombinedDeviceInfoListAlreadyExistsException"/> クラスの新しいインスタンスを初期化する
        /// </summary>
        public CombinedDeviceInfoListAlreadyExistsException() {}
 
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">例外メッセージ</param>
        public CombinedDeviceInfoListAlreadyExistsException(string message) : base(message) {}
    }
}
