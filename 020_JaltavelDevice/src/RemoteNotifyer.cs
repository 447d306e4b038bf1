/*
 * Device side of the link: it answers hub requests for one device, identified by model and serial
 * number, and pushes status updates to registered clients. Start attaches handlers for GetDevice,
 * GetStatus, RegisterDevice and UnRegisterDevice before the base Start opens the shared
 * connection. GetStatus replies go only to the requesting connection. RegisterDevice and
 * UnRegisterDevice maintain the list of connection IDs that Notify sends each status to. Notify
 * makes its hub call on a thread pool thread and returns at once.
 */
using System;
using Microsoft.AspNet.SignalR.Client;
using System.Collections.Generic;
using System.Threading;

namespace Jaltavel.Device
{
    /// <summary>
    /// デバイスとサーバーを動的に接続するクラスです。
    /// </summary>
    public class RemoteNotifyer : HubConnectionDevice, ITargetNotifyer
    {
        string modelName; // モデル名
        string serialNumber; // シリアル番号
        string machinename; // マシン名
        /// <summary>
        /// Connection IDs of clients that registered for this model and serial, each held at most
        /// once. The list is edited from hub callbacks and read by Notify's work items.
        /// </summary>
        List<string> connectedIds = new List<string>(); // 接続IDのリスト
        /// <summary>
        /// May be null; GetStatus replies then carry an empty string.
        /// </summary>
        Func<string> getStatus;// ステータスを取得するデリゲート

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="url">サーバーのURLを指定します。</param>
        /// <param name="modelname">モデル名を指定します。</param>
        /// <param name="serial">シリアル番号を指定します。</param>
        public RemoteNotifyer(string url, string modelname, string serial, string machinename, Func<string> getStatus) : base(url)
        {
            this.modelName = modelname;
            this.serialNumber = serial;
            this.machinename = machinename;
            this.getStatus = getStatus;
        }

        /// <summary>
        /// 開始します。
        /// </summary>
        public override void Start()
        {
            // Handlers are added only when a proxy exists. Their subscriptions are not stored, so
            // they stay attached, and calling Start again adds each handler again.
            if (Proxy != null)
            {
                // GetDeviceのイベントにコールバックを設定する
                Proxy.On<string>("GetDevice", connectionid =>
                {
                    // Every GetDevice request is answered regardless of model, with the reply
                    // addressed to the asking connection ID.
                    if (IsReady)
                        Proxy.Invoke("SetDevice", modelName, serialNumber, machinename, connectionid);
                });

                // GetStatusのイベントにコールバックを設定する
                Proxy.On<string, string, string>("GetStatus", (m, s, connectionid) =>
                {
                    // Only requests naming this model and serial are answered; all others are
                    // ignored.
                    if (m == modelName && s == serialNumber)
                    {
                        string st = string.Empty;
                        if (getStatus != null)
                            st = getStatus.Invoke();
                        // The requester's ID is sent as a one-element array, in the same parameter
                        // position where Notify passes the whole registration list.
                        if (IsReady)
                            Proxy.Invoke("SetStatus", m, s, st, new string[] { connectionid });
                    }
                });

                // RegisterDeviceのイベントにコールバックを設定する
                Proxy.On<string, string, string>("RegisterDevice", (m, s, connectionid) =>
                {
                    if (m == modelName && s == serialNumber)
                    {
                        // The Contains check stops a client that registers twice from being listed
                        // twice.
                        if (!connectedIds.Contains(connectionid))
                            connectedIds.Add(connectionid);
                    }
                });

                // UnRegisterDeviceのイベントにコールバックを設定する
                Proxy.On<string, string, string>("UnRegisterDevice", (m, s, connectionid) =>
                {
                    if (m == modelName && s == serialNumber)
                    {
                        if (connectedIds.Contains(connectionid))
                            connectedIds.Remove(connectionid);
                    }
                });

            }

            base.Start();
        }

        /// <summary>
        /// 通知します。
        /// </summary>
        public void Notify(object status)
        {
            // The status is handed to the work item as its state argument and turned into text
            // there.
            ThreadPool.QueueUserWorkItem(new WaitCallback(delegate(object state)
            {
                // Nothing is sent while disconnected or when no client has registered.
                if (IsReady && connectedIds.Count > 0)
                {
                    try
                    {
                        // A null status becomes an empty string; anything else is sent as its
                        // ToString text.
                        string st = (state == null) ? string.Empty : state.ToString();
                        Proxy.Invoke("SetStatus", modelName, serialNumber, st, connectedIds);
                    }
                    catch (Exception) { }
                }
            }), status);
        }
    }
}
