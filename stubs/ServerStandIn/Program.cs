// Stands in for the product's server: the installation-ID publish server and the paths under
// ServerResource.DefaultServer, on 127.0.0.1. It keeps what it is sent in its data folder and
// answers from it:
//   /BranoZaServer/CustomerManagement/ClientRegistration.aspx
//       issues an installation ID (or confirms the known one in the InstallationId header), keeps
//       it in Installations.xml and answers InstallationInfoResponse XML with the server resource.
//   /BranoZaServer/GetServerResource.ashx[?LastModified=yyyyMMddHHmmss]
//       ServerResource.xml, or 304 when the client's copy (UTC time) is as new.
//   /BranoZaServer/GetGlobalMessage.ashx[?Action=GetLastModified]
//       GlobalMessage.xml (<GlobalMessage><Message><Title><en>…</en></Title><Content><en><TextLine>…
//       </TextLine><Link Url="…">…</Link></en></Content></Message></GlobalMessage>) or its time;
//       404 when there is none.
//   /BranoZaServer/Public/…  files of the data folder's Public/ subtree (PublicFiles.cs).
//   /BranoZaServer/DeviceManagement/…  remote information and device histories (DeviceManagement.cs).
// A new data folder gets the ServerResource.xml beside this program, with DefaultServer set to
// this stand-in's address.
//
//   mono ServerStandIn.exe [--port N] [--data DIR]
//   Port 8780 by default (0 picks a free one); data folder ServerStandInData in the current folder
//   by default. Prints "url http://127.0.0.1:N"; runs until stdin closes or reads "quit".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ServerStandIn
{
    internal partial class Program
    {
        private static string dataFolder;
        private static string url;
        private static readonly object sync = new object();

        /// <summary>The handlers by path (lower case).</summary>
        private static readonly Dictionary<string, Action<HttpListenerContext>> handlers = new Dictionary<string, Action<HttpListenerContext>>
        {
            ["/branozaserver/customermanagement/clientregistration.aspx"] = ClientRegistration,
            ["/branozaserver/getserverresource.ashx"] = GetServerResource,
            ["/branozaserver/getglobalmessage.ashx"] = GetGlobalMessage,
            ["/branozaserver/devicemanagement/queryremoteinfo.aspx"] = QueryRemoteInfo,
            ["/branozaserver/devicemanagement/setremotemanagementinfo.aspx"] = SetRemoteManagementInfo,
            ["/branozaserver/devicemanagement/uploaddevicehistory.aspx"] = UploadDeviceHistory,
        };

        private static string DataFile(string name) => Path.Combine(dataFolder, name);

        private static int Main(string[] args)
        {
            int port = 8780;
            dataFolder = "ServerStandInData";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                    port = int.Parse(args[i + 1]);
                else if (args[i] == "--data")
                    dataFolder = args[i + 1];
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            url = string.Format("http://127.0.0.1:{0}", port);
            Directory.CreateDirectory(dataFolder);
            if (!File.Exists(DataFile("ServerResource.xml")))
            {
                XElement resource = XElement.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ServerResource.xml"));
                resource.SetAttributeValue("DefaultServer", url);
                resource.Save(DataFile("ServerResource.xml"));
            }

            var listener = new HttpListener();
            listener.Prefixes.Add(url + "/");
            listener.Start();
            Console.WriteLine("url " + url);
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
            try
            {
                Console.WriteLine("{0} {1}", context.Request.HttpMethod, context.Request.Url.PathAndQuery);
                if (handlers.TryGetValue(context.Request.Url.AbsolutePath.ToLowerInvariant(), out Action<HttpListenerContext> handler) || PublicFile(context.Request.Url.AbsolutePath, out handler))
                    lock (sync)
                        handler(context);
                else
                    context.Response.StatusCode = 404;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                context.Response.StatusCode = 500;
            }
            finally
            {
                context.Response.Close();
            }
        }

        private static void Write(HttpListenerContext context, string text, string contentType = "text/xml; charset=utf-8")
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = data.Length;
            if (context.Request.HttpMethod != "HEAD")
                context.Response.OutputStream.Write(data, 0, data.Length);
        }

        /// <summary>A data file's time, to the second, as HTTP and the clients compare it.</summary>
        private static DateTime LastModifiedUtc(string file)
        {
            DateTime time = File.GetLastWriteTimeUtc(file);
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
        }

        /// <summary>Answers a data file with its Last-Modified time, or 404 when it is not there.</summary>
        private static void WriteFile(HttpListenerContext context, string file)
        {
            if (!File.Exists(file))
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.Headers[HttpResponseHeader.LastModified] = LastModifiedUtc(file).ToString("r");
            Write(context, File.ReadAllText(file));
        }

        private static void ClientRegistration(HttpListenerContext context)
        {
            string file = DataFile("Installations.xml");
            XElement installations = File.Exists(file) ? XElement.Load(file) : new XElement("Installations");
            string known = context.Request.Headers["InstallationId"];
            XElement installation = installations.Elements("Installation").FirstOrDefault(e => (string)e.Attribute("ID") == known);
            if (installation == null)
            {
                uint id = installations.Elements("Installation").Select(e => (uint)e.Attribute("ID")).DefaultIfEmpty(0u).Max() + 1;
                installation = new XElement("Installation", new XAttribute("ID", id),
                    new XAttribute("GeographicID", context.Request.Headers["GeographicID"] ?? ""),
                    new XAttribute("Registered", DateTime.UtcNow.ToString("o")));
                installations.Add(installation);
                installations.Save(file);
            }
            Write(context, new XElement("InstallationInfoResponse",
                new XElement("InstallationID", (string)installation.Attribute("ID")),
                XElement.Load(DataFile("ServerResource.xml"))).ToString());
        }

        private static void GetServerResource(HttpListenerContext context)
        {
            string file = DataFile("ServerResource.xml");
            string since = context.Request.QueryString["LastModified"];
            if (since != null && DateTime.TryParseExact(since, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out DateTime clientTime)
                && clientTime >= LastModifiedUtc(file))
            {
                context.Response.StatusCode = 304;
                return;
            }
            WriteFile(context, file);
        }

        private static void GetGlobalMessage(HttpListenerContext context)
        {
            string file = DataFile("GlobalMessage.xml");
            if (context.Request.QueryString["Action"] == "GetLastModified" && File.Exists(file))
                Write(context, LastModifiedUtc(file).ToString("o"), "text/plain; charset=utf-8");
            else
                WriteFile(context, file);
        }
    }
}
