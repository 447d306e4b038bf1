using System;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// CombinedDeviceInfoListに関する例外
    /// </summary>
    public class CombinedDeviceInfoListException : Exception
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CombinedDeviceInfoListException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラー情報</param>
        public CombinedDeviceInfoListException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// すでにデバイス情報が登録されている場合に発生する例外
    /// </summary>
    public class CombinedDeviceInfoListAlreadyExistsException : CombinedDeviceInfoListException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CombinedDeviceInfoListAlreadyExistsException()
        {
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="message">エラー情報</param>
        public CombinedDeviceInfoListAlreadyExistsException(string message) : base(message)
        {
        }
    }
}
