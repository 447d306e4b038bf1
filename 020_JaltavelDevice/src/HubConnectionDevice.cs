/*
 * Holds one SignalR hub connection and its proxy to the "device" hub in static state, so every
 * derived device in the process shares them. The first constructor call creates both, and later
 * constructions reuse them whatever URL they pass. Start opens the connection, waiting up to 30
 * seconds, unless it is already connected, connecting or reconnecting. Dispose stops an active
 * connection, disposes it and clears both fields, after which the next new instance creates a
 * fresh connection. IsReady tells subclasses whether the proxy can be used for calls.
 */
using Microsoft.AspNet.SignalR.Client;

namespace Jaltavel.Device
{
    /// <summary>
    /// リモートデバイス基底クラスです。
    /// </summary>
    public abstract class HubConnectionDevice : System.IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance of every subclass; null means no connection
        /// has been created yet or it has been disposed.
        /// </summary>
        private static HubConnection connection = null;         // サーバー接続に使用する HubConnection
        public static IHubProxy Proxy { get; private set; }       // サーバー接続に使用する IHubProxy

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="url">サーバーのURLを指定します。</param>
        protected HubConnectionDevice(string url)
        {
            // サーバーへの接続に必要な connection と proxy を取得する
            if (connection == null)
            {
                // Only the first URL takes effect until Dispose clears the connection; for
                // example, a second device built with a different URL still talks to the first
                // server.
                connection = new HubConnection(url);
                Proxy = connection.CreateHubProxy("device");
            }
        }
        
        /// <summary>
        /// リソースの明示的なクリーンアップを実行します。
        /// </summary>
        public virtual void Dispose()
        {
            // Errors from Stop are swallowed so that disposal always goes on to release the
            // connection.
            try
            {
                // サーバーから切断する
                if (connection != null)
                {
                    if (connection.State == Microsoft.AspNet.SignalR.Client.ConnectionState.Connected
                        || connection.State == Microsoft.AspNet.SignalR.Client.ConnectionState.Connecting
                        || connection.State == Microsoft.AspNet.SignalR.Client.ConnectionState.Reconnecting)
                        connection.Stop();
                }
            }
            catch (System.Exception) { }
           
            // This runs whatever the outcome of Stop. Because the state is static, disposing any
            // one instance disconnects all instances that share it.
            if (connection != null)
                connection.Dispose();
            // connection を null 参照に設定する
            connection = null;

            // proxy を null 参照に設定する
            Proxy = null;
        }

        /// <summary>
        /// 開始します。
        /// </summary>
        public virtual void Start()
        {
            // Start is skipped while a connection is active or pending, so repeated calls do not
            // restart it. Wait(30000) returns after at most 30 seconds even if connecting has not
            // finished, and failures are swallowed, so callers should check IsReady afterwards.
            try
            {
                // サーバーへ接続する
                if (connection != null)
                {
                    if (connection.State != Microsoft.AspNet.SignalR.Client.ConnectionState.Connected
                        && connection.State != Microsoft.AspNet.SignalR.Client.ConnectionState.Connecting
                        && connection.State != Microsoft.AspNet.SignalR.Client.ConnectionState.Reconnecting)
                        connection.Start().Wait(30000);
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// 終了します。
        /// </summary>
        public virtual void Stop()
        {
        }

        /// <summary>
        /// サーバー接続可能か判定する結果を取得する。
        /// </summary>
        public virtual bool IsReady { get { return connection != null && Proxy != null && connection.State == ConnectionState.Connected; } }
    }
}
