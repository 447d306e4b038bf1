/*
 * Adapts remote status queries to the StatusChecker interface. It owns a RemoteDevice and reads,
 * through the server, the status of one device identified by model and serial number. Each
 * GetStatus starts the shared connection if it is not ready, requests the status text and, when
 * text arrives, builds a DeviceStatus from it using the key tables and endianness given at
 * construction.
 */
using System;

namespace Jaltavel.Device
{
    /// <summary>
    /// リモート装置を操作するためのクラスです。
    /// </summary>
    public class RemoteStatusChecker : StatusChecker, IDisposable
    {
        public string ModelName { get; private set; }   // モデル名
        public string SerialNumber { get; private set; }// シリアル番号

        /// <summary>
        /// Default wait, in milliseconds, used by the parameterless GetStatus; it can be changed
        /// through Timeout.
        /// </summary>
        private uint timeout = 30000;   // タイムアウト時間
        private RemoteDevice device;    // サーバへの接続用リモートデバイスオブジェクト

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="serverUrl">サーバのURLを指定します。</param>
        /// <param name="model">モデル名を指定します。</param>
        /// <param name="serial">シリアル番号を指定します。</param>
        /// <param name="keytables">キーテーブルを指定します。</param>
        /// <param name="endian">エンディアンを指定します。</param>
        public RemoteStatusChecker(string serverUrl, string model, string serial, KeyTable[] keytables, EndianType endian)
        {
            // サーバへの接続のためのリモートデバイスオブジェクトを作成する
            device = new RemoteDevice(serverUrl);
            this.ModelName = model;
            this.SerialNumber = serial;
            this.keyTables = keytables;
            this.endian = endian;
        }

        /// <summary>
        /// 破棄します。
        /// </summary>
        public void Dispose()
        {
            // Stop only detaches the device's handlers, so the shared connection stays open.
            // Because device is null afterwards, GetStatus must not be called after Dispose.
            device.Stop();
            device = null;
        }

        /// <summary>
        /// 装置のステータス情報を取得します。
        /// </summary>
        /// <returns></returns>
        public override DeviceStatus GetStatus()
        {
            return GetStatus(this.timeout);
        }

        /// <summary>
        /// 装置のステータス情報を取得します。
        /// </summary>
        /// <param name="timeout">タイムアウト時間（ms）を設定します。</param>
        /// <returns></returns>
        public override DeviceStatus GetStatus(uint timeout)
        {
            // Connecting lazily here means a call may also wait up to 30 seconds for the
            // connection before the status request is sent.
            if (!device.IsReady)
                device.Start();
            // The cast is unchecked, so a value above int.MaxValue turns negative; for example,
            // uint.MaxValue becomes -1, which WaitOne treats as an infinite wait.
            var st = device.GetStatus(this.ModelName, this.SerialNumber, (int)timeout);
            // No reply within the timeout, or no proxy, is reported to the caller as null rather
            // than as an empty DeviceStatus.
            if (string.IsNullOrEmpty(st))
                return null;
            return new DeviceStatus(st, keyTables, endian);
        }

        /// <summary>
        /// タイムアウト時間（ms）を設定・取得します。
        /// </summary>
        public override uint Timeout { get { return timeout; } set { timeout = value; } }

        /// <summary>
        /// サーバへの接続を管理するリモートデバイスを取得します。
        /// </summary>
        public RemoteDevice Device { get { return device; } }
    }
}
