// Part of the server stand-in: the product server's device management. It keeps, in the data
// folder's RemoteInfo.xml (<RemoteInfoResponseList> of <RemoteInfoComponent> with <DeviceID
// MibName SerialNumber CurrentFirmwareVersion/> and <RemoteManagementInfo .../>, the form the
// answers take), the devices it was asked about and who manages them; entries can be put there by
// hand (a device managed by another PC). Uploaded histories go to UploadedHistory/<MibName> <Serial>/.
//   /BranoZaServer/DeviceManagement/QueryRemoteInfo.aspx  (POST DeviceIDList)
//       keeps the devices; answers RemoteInfoResponseList, each with its kept management info.
//   /BranoZaServer/DeviceManagement/SetRemoteManagementInfo.aspx[?ResponseType=1]  (POST RemoteInfoComponent)
//       "OK" when the device is unmanaged or managed by the same installation (the info is kept),
//       else the kept RemoteManagementInfo (who manages it).
//   /BranoZaServer/DeviceManagement/UploadDeviceHistory.aspx  (headers InstallationId,
//       OperationType Request|Upload, UploadType, MibName, Serial, MaxEventSequenceNumber)
//       UploadDeviceHistoryResponse: UnregisteredDevice, InvalidManagedPC (managed by another
//       installation) or OK with the last event number the server holds; an upload (the history
//       file, multipart) is kept and moves that number to the file's last event.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace ServerStandIn
{
    internal partial class Program
    {
        private static XElement LoadRemoteInfo()
        {
            string file = DataFile("RemoteInfo.xml");
            return File.Exists(file) ? XElement.Load(file) : new XElement("RemoteInfoResponseList");
        }

        /// <summary>The kept entry of a device (MibName and SerialNumber), added when it is not there.</summary>
        private static XElement RemoteInfoOf(XElement list, string mibName, string serial)
        {
            XElement entry = list.Elements("RemoteInfoComponent").FirstOrDefault(e =>
                (string)e.Element("DeviceID")?.Attribute("MibName") == mibName && (string)e.Element("DeviceID").Attribute("SerialNumber") == serial);
            if (entry == null)
                list.Add(entry = new XElement("RemoteInfoComponent", new XElement("DeviceID", new XAttribute("MibName", mibName), new XAttribute("SerialNumber", serial))));
            return entry;
        }

        private static string ManagingInstallation(XElement entry)
        {
            XElement info = entry?.Element("RemoteManagementInfo");
            return string.IsNullOrEmpty((string)info?.Attribute("ComputerName")) ? null : (string)info.Attribute("InstallationID");
        }

        private static void QueryRemoteInfo(HttpListenerContext context)
        {
            XElement list = LoadRemoteInfo();
            var answer = new XElement("RemoteInfoResponseList");
            foreach (XElement id in XElement.Parse(ReadBody(context)).Elements("DeviceID"))
            {
                XElement entry = RemoteInfoOf(list, (string)id.Attribute("MibName"), (string)id.Attribute("SerialNumber"));
                entry.Element("DeviceID").ReplaceWith(id);
                answer.Add(entry);
            }
            list.Save(DataFile("RemoteInfo.xml"));
            Write(context, answer.ToString());
        }

        private static void SetRemoteManagementInfo(HttpListenerContext context)
        {
            XElement request = XElement.Parse(ReadBody(context));
            XElement id = request.Element("DeviceID");
            XElement list = LoadRemoteInfo();
            XElement entry = RemoteInfoOf(list, (string)id.Attribute("MibName"), (string)id.Attribute("SerialNumber"));
            string managing = ManagingInstallation(entry);
            if (managing != null && !string.Equals(managing, (string)request.Element("RemoteManagementInfo").Attribute("InstallationID"), StringComparison.OrdinalIgnoreCase))
            {
                Write(context, entry.Element("RemoteManagementInfo").ToString());
                return;
            }
            entry.Element("RemoteManagementInfo")?.Remove();
            entry.Add(request.Element("RemoteManagementInfo"));
            list.Save(DataFile("RemoteInfo.xml"));
            Write(context, "OK", "text/plain; charset=utf-8");
        }

        private static void UploadDeviceHistory(HttpListenerContext context)
        {
            var headers = context.Request.Headers;
            XElement list = LoadRemoteInfo();
            XElement entry = list.Elements("RemoteInfoComponent").FirstOrDefault(e =>
                (string)e.Element("DeviceID").Attribute("MibName") == headers["MibName"] && (string)e.Element("DeviceID").Attribute("SerialNumber") == headers["Serial"]);
            string managing = ManagingInstallation(entry);
            string result = "OK";
            if (managing == null)
                result = "UnregisteredDevice";
            else if (!string.Equals(managing, headers["InstallationId"], StringComparison.OrdinalIgnoreCase))
                result = "InvalidManagedPC";
            var answer = new XElement("UploadDeviceHistoryResponse", new XAttribute("Version", "1.1.0.0"), new XAttribute("Result", result));
            if (result == "OK")
            {
                XElement info = entry.Element("RemoteManagementInfo");
                uint max = (uint?)info.Attribute("MaxEventSequenceNumber") ?? 0;
                if (headers["OperationType"] == "Upload")
                {
                    string history = UploadedFile(context);
                    string folder = DataFile(Path.Combine("UploadedHistory", headers["MibName"] + " " + headers["Serial"]));
                    Directory.CreateDirectory(folder);
                    File.WriteAllText(Path.Combine(folder, DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "_" + headers["UploadType"] + ".dhy"), history);
                    max = XElement.Parse(history).Descendants("EventLog").Select(e => uint.Parse((string)e.Attribute("Number"), NumberStyles.HexNumber)).DefaultIfEmpty(max).Max();
                    info.SetAttributeValue("MaxEventSequenceNumber", max);
                    info.SetAttributeValue("LastUploadDateTime", DateTime.UtcNow.ToString("u"));
                    list.Save(DataFile("RemoteInfo.xml"));
                }
                answer.SetAttributeValue("MaxEventSequenceNumber", max);
            }
            Write(context, answer.ToString());
        }

        /// <summary>The content of the file part of a multipart/form-data body (WebClient.UploadFile).</summary>
        private static string UploadedFile(HttpListenerContext context)
        {
            string body = ReadBody(context);
            string boundary = "--" + context.Request.ContentType.Split(new[] { "boundary=" }, StringSplitOptions.None)[1].Trim('"');
            int start = body.IndexOf("\r\n\r\n", body.IndexOf(boundary, StringComparison.Ordinal), StringComparison.Ordinal) + 4;
            return body.Substring(start, body.IndexOf("\r\n" + boundary, start, StringComparison.Ordinal) - start).TrimStart('\uFEFF');
        }
    }
}
