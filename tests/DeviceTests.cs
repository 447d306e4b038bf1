using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Jaltavel;
using Jaltavel.Device;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// Device library jobs against the printer and hub stand-ins (stubs/), called as 009 calls them.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        static readonly string Stubs = Path.Combine(Path.GetDirectoryName(new Uri(typeof(DeviceTests).Assembly.CodeBase).LocalPath), "..", "stubs");
        readonly List<Process> started = new List<Process>();
        readonly Process printer;
        readonly FirmwareVersionInfo fmi;
        readonly ConnectionSetting connection = new ConnectionSetting(ConnectionType.Ethernet) { IpAddress = IPAddress.Loopback };

        public DeviceTests()
        {
            var lines = Start("PrinterStandIn.exe", "--snmp-port 0 --tcp-port 0", out printer);
            var info = new FirmwareInfo();
            info.Read(Path.Combine(Stubs, "PrinterStandIn.fmi"));
            fmi = info.FirmwareVersionInfoList.LatestVerisonInfo;
            // The stand-in runs on free ports; the ports the .fmi names are pointed at them.
            ((SnmpPortInfo)fmi.ServicePortInfoList.Find(ServiceType.Summary).PortInfo).PortNumber = int.Parse(lines["snmp"]);
            foreach (ServicePortInfo port in fmi.ServicePortInfoList)
                if (port.PortInfo is TcpPortInfo tcp) tcp.PortNumber = int.Parse(lines["tcp"]);
        }

        public void Dispose()
        {
            foreach (var p in started) { try { p.Kill(); } catch (InvalidOperationException) { } p.Dispose(); }
        }

        Dictionary<string, string> Start(string exe, string args, out Process process)
        {
            process = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Stubs, exe) + "\" " + args)
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            started.Add(process);
            var lines = new Dictionary<string, string>();
            for (string line; (line = process.StandardOutput.ReadLine()) != "ready";)
                lines[line.Split(' ')[0]] = line.Split(' ')[1];
            return lines;
        }

        void Printer(string command)
        {
            printer.StandardInput.WriteLine(command);
            Assert.Equal("ok", printer.StandardOutput.ReadLine());
        }

        static object Value(DeviceStatus status, string table, string key)
        {
            var t = status.GetTable(table);
            return t.Table.First(kv => kv.Key.Name == key).Value;
        }

        [Fact]
        public void ReadsTcpIpDeviceStatusBySummaryOid()
        {
            Printer("printing on");
            Printer("ink M 42");
            var status = StatusNotifyer.GetStatus(connection, fmi.ServicePortInfoList.Find(ServiceType.Summary), 3000);

            Assert.Equal("SP-1", status.ModelName);
            Assert.Equal("1.20", status.FirmwareVersion);
            Assert.Equal("SI000123", status.SerialNumber);
            Assert.Equal("1.00", status.FmiVersion);
            Assert.Equal(true, Value(status, "STATUS", "Printing"));
            Assert.Equal(false, Value(status, "STATUS", "Error"));
            Assert.Equal((byte)42, Value(status, "INK", "M"));
            Assert.Equal((byte)100, Value(status, "INK", "K"));
        }

        [Fact]
        public void NotifyerRaisesStatusChangedWhenPrinterStateChanges()
        {
            var notifyer = new StatusNotifyer(connection, fmi.ServicePortInfoList.Find(ServiceType.SystemStatus)) { Interval_ms = 100 };
            var seen = new List<DeviceStatus>();
            var changed = new AutoResetEvent(false);
            notifyer.StatusChanged += (s, e) => { lock (seen) seen.Add(e.DeviceStatus); changed.Set(); };
            notifyer.Start();
            try
            {
                Assert.True(changed.WaitOne(5000));
                Thread.Sleep(300);
                Assert.Single(seen);                    // polls without a change raise nothing
                Printer("error 7");
                Assert.True(changed.WaitOne(5000));
                lock (seen)
                {
                    Assert.Equal(false, Value(seen[0], "STATUS", "Error"));
                    Assert.Equal(true, Value(seen[1], "STATUS", "Error"));
                    Assert.Equal((byte)7, Value(seen[1], "STATUS", "ErrorCode"));
                }
            }
            finally { notifyer.Stop(); }
        }

        [Fact]
        public void ReadsEventLogThroughServicePort()
        {
            Printer("event 43 00000102");
            Printer("event 99 " + string.Concat(Enumerable.Repeat("AB", 200)));
            using (var port = new ServiceCommunicator(connection, fmi.ServicePortInfoList.Find(ServiceType.EventLog), 3000))
            {
                port.Open();
                var last = port.Request(new[] { (byte)ServiceType.EventLogNumber }, 3000);
                Assert.False(last.Invalid);
                var command = new byte[] { (byte)ServiceType.EventLog, 0, 0, 0, 1 }.Concat(last.Data).ToArray();
                var log = port.Request(command, 3000);

                var list = new EventLogList(log.Data, DataLengthType.FixedLength, EndianType.BigEndian, Encoding.ASCII);
                Assert.Equal(new uint[] { 1, 2 }, list.Select(e => e.Number));
                Assert.Equal(258u, ((MaintenanceSequence)list[0].Event).Parameter);
                Assert.Equal(12 + 200, list[1].Event.RawData.Length);
            }
        }

        [Fact]
        public void ReadsRemoteDeviceStatusThroughHub()
        {
            Process hub;
            string url = Start("DeviceHubStandIn.exe", "--port 0", out hub)["url"];
            // The hub connection is one per process (HubConnectionDevice): one that another test left is dropped first.
            new RemoteNotifyer(url, "", "", "", null).Dispose();
            var summary = fmi.ServicePortInfoList.Find(ServiceType.Summary);
            Printer("ink Y 9");
            var publisher = new RemoteNotifyer(url, "SP-1", "SI000123", "host", () => StatusNotifyer.GetStatus(connection, summary, 3000).RawDataString);
            var checker = new RemoteStatusChecker(url, "SP-1", "SI000123", summary.KeyTableList, summary.PresentationControlInfo.EndianType);
            try
            {
                publisher.Start();
                var status = new StatusNotifyer(new ConnectionSetting(ConnectionType.Remote), summary, checker).GetStatus(10000);

                Assert.Equal("SI000123", status.SerialNumber);
                Assert.Equal((byte)9, Value(status, "INK", "Y"));
            }
            finally { checker.Dispose(); publisher.Dispose(); }
        }
    }

    /// <summary>
    /// Rules the device jobs rest on.
    /// </summary>
    public class DeviceRuleTests
    {
        [Fact]
        public void EventLengthTakesTwoBytesWhenFirstHasHighBit()
        {
            // Record 1 has a 5-byte payload written in the two-byte form 0x80 0x05 (headers big-endian).
            byte[] data = { 0, 0, 0, 1, 0, 0, 0, 0, 0, 0x99, 0x80, 0x05, 1, 2, 3, 4, 5,
                            0, 0, 0, 2, 0, 0, 0, 0, 0, 0x99, 0x00 };
            var list = new EventLogList(data, DataLengthType.FixedLength, EndianType.BigEndian, Encoding.ASCII);
            Assert.Equal(new uint[] { 1, 2 }, list.Select(e => e.Number));
        }

        [Fact]
        public void DevicesParsedAtOnceKeepTheirOwnKeys()
        {
            var a = new KeyTable("A") { EncodeType = EncodeType.HexString };
            a.Add(new BasicTypeKey { Name = "V", Type = "Byte", Position = "0" });
            var b = new KeyTable("B") { EncodeType = EncodeType.HexString };
            b.Add(new BasicTypeKey { Name = "V", Type = "Byte", Position = "0" });
            var tables = new[] { a, b };
            Parallel.For(0, 4000, i =>
            {
                var s = i % 2 == 0 ? new DeviceStatus("MDL:X;A:01;", tables, EndianType.BigEndian)
                                   : new DeviceStatus("MDL:Y;B:02;", tables, EndianType.BigEndian);
                Assert.Equal(i % 2 == 0 ? "A" : "B", Assert.Single(s.StatusTables).Name);
            });
        }

        [Fact]
        public void FloatingPointKeysReadTheirIeeeValue()
        {
            var table = new KeyTable("A") { EncodeType = EncodeType.HexString };
            table.Add(new BasicTypeKey { Name = "S", Type = "Single", Position = "0:0" });
            table.Add(new BasicTypeKey { Name = "D", Type = "Double", Position = "4:0" });
            var values = new DeviceStatus("MDL:X;A:3FC00000BFF8000000000000;", new[] { table }, EndianType.BigEndian).GetTable("A").Table;
            Assert.Equal(1.5f, values.First(kv => kv.Key.Name == "S").Value);
            Assert.Equal(-1.5, values.First(kv => kv.Key.Name == "D").Value);
        }

        [Fact]
        public void MarkModeFindsRecordInLastBytesOfFrame()
        {
            // A frame as the service port sends it: channel, length (2 bytes), the text, checksum.
            byte[] Frame(string text)
            {
                var frame = new List<byte> { 0x21, 0, (byte)text.Length };
                frame.AddRange(Encoding.ASCII.GetBytes(text));
                frame.Add((byte)(0xFF - frame.Sum(x => x)));
                return frame.ToArray();
            }
            var factory = new ServicePortDataFactory { HasMark = true };
            factory.CollectMaterials(Frame("{abc};{};"));

            var records = factory.Product();
            Assert.Equal(new[] { "abc", "" }, records.Select(r => Encoding.ASCII.GetString(r.Data)));
            Assert.False(records[0].Invalid);

            // Two frames buffered at once: a record left open in the first does not run into the second.
            factory.CollectMaterials(Frame("{ab"));
            factory.CollectMaterials(Frame("{cd};"));
            Assert.Equal(new[] { "cd" }, factory.Product().Select(r => Encoding.ASCII.GetString(r.Data)));
        }

        [Fact]
        public void DllNameIsResolvedAgainstLibraryFolder()
        {
            const string xml = "<FirmwareInfo><FirmwareVersionInfoList><FirmwareVersionInfo><VersionNumber>1</VersionNumber><ServicePortInfoList>"
                + "<ServicePortInfo><ServiceType>Summary</ServiceType><PortInfo><PortType>Dll</PortType><DllName>p.dll</DllName>"
                + "<InterfaceType>Type1</InterfaceType></PortInfo></ServicePortInfo></ServicePortInfoList></FirmwareVersionInfo></FirmwareVersionInfoList></FirmwareInfo>";
            var info = new FirmwareInfo { ExtLibraryBasePath = "lib" };
            info.Read(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
            var port = (DllPortInfo)info.FirmwareVersionInfoList[0].ServicePortInfoList[ServiceType.Summary].PortInfo;
            Assert.Equal(Path.Combine("lib", "p.dll"), port.DllName);
        }
    }
}
