/*
 * Client side of device queries: sends hub calls to the server and turns its callback messages
 * into results. GetDeviceList registers a handler for "SetDevice" messages that forwards each
 * device entry to the caller's delegate, then asks the server for the list. The GetStatus
 * overloads register a "SetStatus" handler, send a status request, and block until the first reply
 * sets an event or the timeout expires, returning null if nothing arrived. Handlers kept in fields
 * are removed by Stop or replaced by the next call of the same method.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Threading;

namespace Jaltavel.Device
{
	/// <summary>
	/// リモートデバイスクラスです。
	/// </summary>
	public class RemoteDevice : HubConnectionDevice, IDisposable
	{
        /// <summary>
        /// Subscription handle returned by Proxy.On; disposing it detaches the "SetDevice" handler.
        /// </summary>
        IDisposable getDeviceList = null;
        /// <summary>
        /// Subscription handle for the "SetStatus" handler of the three-argument GetStatus; it is
        /// kept until the next such call or Stop.
        /// </summary>
        IDisposable getStatus1 = null;
        
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="url"></param>
        public RemoteDevice(string url) : base(url)
        {
        }

        /// <summary>
        /// 開始します。
        /// </summary>
        public override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// 終了します。
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            // base.Stop does nothing in the base class. The work here is dropping the
            // subscriptions so that later server messages no longer reach earlier callbacks.
            if (getDeviceList != null)
            {
                getDeviceList.Dispose();
                getDeviceList = null;
            }
            if (getStatus1 != null)
            {
                getStatus1.Dispose();
                getStatus1 = null;
            }
        }

        /// <summary>
        /// 接続する全デバイスのリスト情報を取得します。
        /// </summary>
        /// <param name="SetDevice"></param>
        public void GetDeviceList(Action<string, string, string, string> SetDevice)
        {
            // The previous handler is removed first so that each "SetDevice" message reaches only
            // the latest delegate.
            if (getDeviceList != null)
            {
                getDeviceList.Dispose();
                getDeviceList = null;
            }
            if (Proxy != null)
            {
                // デバイスリストを取得するのろのコールバックを作成する
                getDeviceList = Proxy.On<string, string, string, string>("SetDevice", (model, serial, machinename, connectionid) =>
                {
                    // This is called once per device the server reports, possibly after
                    // GetDeviceList has returned, because the handler stays registered until it is
                    // replaced or Stop runs.
                    SetDevice.Invoke(model, serial, machinename, connectionid);
                });

                // Wait() with no timeout blocks until the invocation completes. Errors, including
                // a failed connection, are swallowed, so the delegate may simply never be called.
                try
                {
                    // デバイスリストの取得命令をサーバーに要求する
                    Proxy.Invoke("GetDeviceList").Wait();
                }
                catch (System.Exception) { }
            }
        }

        /// <summary>
        /// リモートデバイスのステータスを取得します。
        /// </summary>
        /// <param name="model">モデル名を指定します。</param>
        /// <param name="serial">シリアル番号を指定します。</param>
        /// <param name="connectionid">接続IDを指定します。</param>
        /// <param name="timeout">タイムアウト時間（ms）を指定します。</param>
        /// <returns>ステータス情報を返します。</returns>
        public string GetStatus(string model, string serial, string connectionid, int timeout)
        {
            // The same replace-first pattern as GetDeviceList keeps at most one "SetStatus"
            // handler of this overload attached.
            if (getStatus1 != null)
            {
                getStatus1.Dispose();
                getStatus1 = null;
            }
            string status = null;
            if (Proxy != null)
            {
                // The handler signals this event when a reply arrives, so the caller can stop
                // waiting early. A signal set before WaitOne is reached stays set, so an early
                // reply is not lost.
                AutoResetEvent ae = new AutoResetEvent(false);

                // ステータス受信のコールバックを作成する
                getStatus1 = Proxy.On<string, string, string, string>("SetStatus", (m, s, st, c) =>
                {
                    // Any "SetStatus" message is accepted without comparing its model or serial,
                    // so the first reply received is the one returned.
                    status = st; // ステータスを保存
                    ae.Set();
                });

                try
                {
                    // ステータスの取得命令をサーバーに要求する
                    Proxy.Invoke("GetStatus", model, serial, connectionid).Wait(10000);

                    // The total wait can reach 10 seconds for the invocation plus timeout
                    // milliseconds for the reply; for example, a timeout of 30000 can block for up
                    // to 40 seconds.
                    ae.WaitOne(timeout);
                }
                catch (System.Exception) { }
            }
            // null means no reply came within the wait or there was no proxy.
            return status;
        }

        /// <summary>
        /// リモートデバイスのステータス情報を取得します。
        /// </summary>
        /// <param name="model">モデル名を指定します。</param>
        /// <param name="serial">シリアル番号を指定します。</param>
        /// <param name="timeout">タイムアウト時間（ms）を指定します。</param>
        /// <returns>ステータス情報を返します。</returns>
        public string GetStatus(string model, string serial, int timeout)
        {
            string status = null;
            if (Proxy != null)
            {
                AutoResetEvent ae = new AutoResetEvent(false);

                // ステータス受信のコールバックを作成する
                var callback = Proxy.On<string, string, string, string>("SetStatus", (m, s, st, c) =>
                {
                    status = st; // ステータスを保存
                    ae.Set();
                });

                // This requests the status without a connection ID and follows the same waiting
                // rules as the other overload.
                try
                {
                    // ステータスの取得命令をサーバーに要求する
                    Proxy.Invoke("GetStatus", model, serial).Wait(10000);

                    ae.WaitOne(timeout);
                }
                catch (System.Exception) { }

                // The handler lives only for this call, unlike the three-argument overload, which
                // keeps it in getStatus1.
                callback.Dispose();
            }
            return status;
        }
	}
}
