// Stands in for the remote-device hub of the product's server ({DefaultServer}/RemoteControlServer,
// SignalR 2 hub "device"). It speaks the SignalR 2 protocol the Microsoft.AspNet.SignalR.Client
// package uses (negotiate, connect over server-sent events, start, send, abort; no WebSockets)
// on 127.0.0.1 and relays only the calls Jaltavel.Device.Remote makes:
//   GetDeviceList()                      -> all clients: GetDevice(caller)
//   SetDevice(model, serial, name, to)   -> client "to": SetDevice(model, serial, name, caller)
//   GetStatus(model, serial[, to])       -> all clients (or "to"): GetStatus(model, serial, caller)
//   SetStatus(model, serial, status, ids)-> each of ids: SetStatus(model, serial, status, caller)
//   RegisterDevice / UnRegisterDevice(model, serial) -> all clients, with the caller's ID.
//
//   mono DeviceHubStandIn.exe [--port N]   (0 picks a free port; prints "url http://127.0.0.1:N/RemoteControlServer")
//   It runs until stdin closes or reads "quit".
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeviceHubStandIn
{
    internal class Program
    {
        private const string HubName = "device";

        /// <summary>
        /// Open server-sent-event streams by connection ID.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Client> clients = new ConcurrentDictionary<string, Client>();
        private static int cursor;

        private class Client
        {
            public readonly object Sync = new object();
            public Stream Stream;
        }

        private static int Main(string[] args)
        {
            int port = 0;
            if (args.Length == 2 && args[0] == "--port")
                port = int.Parse(args[1]);
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
            listener.Start();
            Console.WriteLine("url http://127.0.0.1:{0}/RemoteControlServer", port);
            Console.WriteLine("ready");
            Console.Out.Flush();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ => Handle(context));
                }
            }) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
            }
            return 0;
        }

        private static void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            string path = request.Url.AbsolutePath.TrimEnd('/');
            string action = path.Substring(path.LastIndexOf('/') + 1);
            string id = request.QueryString["connectionToken"];
            try
            {
                switch (action)
                {
                    case "negotiate":
                        id = Guid.NewGuid().ToString();
                        Reply(response, new JObject
                        {
                            ["Url"] = path.Substring(0, path.Length - "/negotiate".Length),
                            ["ConnectionToken"] = id,
                            ["ConnectionId"] = id,
                            ["KeepAliveTimeout"] = null,
                            ["DisconnectTimeout"] = 30.0,
                            ["ConnectionTimeout"] = 110.0,
                            ["TryWebSockets"] = false,
                            ["ProtocolVersion"] = request.QueryString["clientProtocol"],
                            ["TransportConnectTimeout"] = 5.0,
                            ["LongPollDelay"] = 0.0,
                        });
                        break;
                    case "connect":
                    // Messages are not kept, so a reconnect gets only new ones. A SignalR 2 server
                    // replays messages from the messageId the client sends.
                    case "reconnect":
                        if (request.QueryString["transport"] != "serverSentEvents")
                        {
                            response.StatusCode = 400;
                            response.Close();
                            break;
                        }
                        Stream(context, id);
                        break;
                    case "start":
                        Reply(response, new JObject { ["Response"] = "started" });
                        break;
                    case "send":
                        string body;
                        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                            body = reader.ReadToEnd();
                        string data = Uri.UnescapeDataString(body.Substring(body.IndexOf('=') + 1).Replace('+', ' '));
                        var invocation = JObject.Parse(data);
                        Invoke(id, (string)invocation["M"], (JArray)invocation["A"] ?? new JArray());
                        // The reply holds only the invocation ID, never a result or an error for
                        // the hub method.
                        Reply(response, new JObject { ["I"] = invocation["I"] });
                        break;
                    case "abort":
                        Drop(id);
                        response.Close();
                        break;
                    default:
                        response.StatusCode = 404;
                        response.Close();
                        break;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("{0}: {1}", action, e.Message);
                try
                {
                    response.StatusCode = 500;
                    response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The server-sent-events stream of one connection: "initialized", then one data line
        /// per message, until the client goes away.
        /// </summary>
        private static void Stream(HttpListenerContext context, string id)
        {
            var response = context.Response;
            response.ContentType = "text/event-stream";
            response.SendChunked = true;
            var client = new Client { Stream = response.OutputStream };
            clients[id] = client;
            // "initialized" opens the stream; the S=1 message tells the client the connection is up.
            Write(client, "data: initialized\n\n");
            Write(client, "data: {\"C\":\"d-0\",\"S\":1,\"M\":[]}\n\n");
        }

        private static void Drop(string id)
        {
            Client client;
            if (id != null && clients.TryRemove(id, out client))
            {
                try { client.Stream.Close(); }
                catch (Exception) { }
            }
        }

        private static void Invoke(string caller, string method, JArray a)
        {
            switch (method)
            {
                case "GetDeviceList":
                    SendAll("GetDevice", caller);
                    break;
                case "SetDevice":
                    Send((string)a[3], "SetDevice", (string)a[0], (string)a[1], (string)a[2], caller);
                    break;
                case "GetStatus":
                    if (a.Count > 2 && !string.IsNullOrEmpty((string)a[2]))
                        Send((string)a[2], "GetStatus", (string)a[0], (string)a[1], caller);
                    else
                        SendAll("GetStatus", (string)a[0], (string)a[1], caller);
                    break;
                case "SetStatus":
                    foreach (var to in (JArray)a[3])
                        Send((string)to, "SetStatus", (string)a[0], (string)a[1], (string)a[2], caller);
                    break;
                case "RegisterDevice":
                case "UnRegisterDevice":
                    SendAll(method, (string)a[0], (string)a[1], caller);
                    break;
                default:
                    throw new InvalidOperationException("no hub method " + method);
            }
        }

        private static void SendAll(string method, params object[] args)
        {
            foreach (var id in clients.Keys.ToArray())
                Send(id, method, args);
        }

        private static void Send(string id, string method, params object[] args)
        {
            Client client;
            if (id == null || !clients.TryGetValue(id, out client))
                return;
            var message = new JObject
            {
                ["C"] = "d-" + Interlocked.Increment(ref cursor),
                ["M"] = new JArray(new JObject { ["H"] = HubName, ["M"] = method, ["A"] = new JArray(args) }),
            };
            if (!Write(client, "data: " + message.ToString(Formatting.None) + "\n\n"))
                Drop(id);
        }

        private static bool Write(Client client, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            try
            {
                lock (client.Sync)
                {
                    client.Stream.Write(bytes, 0, bytes.Length);
                    client.Stream.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static void Reply(HttpListenerResponse response, JObject json)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            response.ContentType = "application/json; charset=UTF-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }
    }
}
