using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using BranoZa.Common.RemoteService;
using BranoZa.Common.ServerResources;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// The device-history upload against the server and printer stand-ins. The EndUser program never
    /// uploads (DeviceSetting.Initialize enables the cycle uploader in the Manager edition only, and
    /// the management dialog that uploads is the VersaWorks edition's), so the upload runs through
    /// the device setting's own classes as the Manager edition joins them: the remote information
    /// of "update latest information", then at a cycle the device's status and its history upload.
    /// </summary>
    public class DeviceHistoryUploadTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(DeviceHistoryUploadTests).Assembly.CodeBase).LocalPath), ".."));
        readonly string temp = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> started = new List<Process>();

        public void Dispose()
        {
            foreach (var process in started.Where(p => !p.HasExited))
                process.Kill();
            Directory.Delete(temp, true);
        }

        /// <summary>As the editions' installation assistants (EndUserInstallationAssistant only names
        /// its server); the program's own one stands in the exe, which this test does not load.</summary>
        class Assistant : InstallationAssistant3 { }

        Process Run(string file, string args, bool input = true)
        {
            var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true, RedirectStandardInput = input });
            started.Add(process);
            return process;
        }

        [Fact]
        public void UploadSendsTheEventsAfterTheServersLastAndKeepsItsNumber()
        {
            string data = Path.Combine(temp, "server");
            Directory.CreateDirectory(data);
            // The device is managed by this installation (ID 1) and the server holds none of its events.
            File.WriteAllText(Path.Combine(data, "RemoteInfo.xml"), "<RemoteInfoResponseList><RemoteInfoComponent><DeviceID MibName=\"SP-1\" SerialNumber=\"SI000123\" />"
                + "<RemoteManagementInfo WelsalioID=\"me@example.com\" InstallationID=\"1\" ComputerName=\"THIS-PC\" MaxEventSequenceNumber=\"0\" /></RemoteInfoComponent></RemoteInfoResponseList>");
            Process server = Run("mono", "stubs/ServerStandIn.exe --port 0 --data \"" + data + "\"");
            string line;
            while ((line = server.StandardOutput.ReadLine()) != "ready") { }
            string address = DeviceSettingTests.StartPrinter((file, args, input) => Run(file, args), out Process printer);
            Action<string> event_ = e => { printer.StandardInput.WriteLine("event " + e); Assert.Equal("ok", printer.StandardOutput.ReadLine()); };
            event_("15 01");
            event_("1B");

            ResourceService.InitializeService(Path.Combine(Bin, "Language"));
            CombinedDeviceInfo info = DeviceMonitoringTests.LoadDevice("Ethernet", address);
            var list = new CombinedDeviceInfoList { info };
            // The installation the server issued ID 1 to.
            var assistant = new Assistant { InstallationId = "1" };
            var remote = new RemoteInfoManager
            {
                ServerResource = ServerResource.Load(Path.Combine(data, "ServerResource.xml")).Device,
                InstallationAssistant = assistant,
                CombinedDeviceInfoList = list,
                UpdateStatus = status => { },
            };
            var history = new DeviceHistoryManager { Enabled = true, ApplicationDataPath = Path.Combine(temp, "app"), CombinedDeviceInfoList = list };

            Assert.True(DeviceManagedOperation.QueryAllRemoteInfo(remote, list));
            Assert.True(RemoteInfoManager.IsManagedByThisPC(info, assistant.InstallationId));
            history.UpdateDeviceHistory(info);
            Assert.True(history.AccumulateDhyStatus(info));
            Assert.Equal(UploadDeviceHistoryResult.OK, DeviceManagedOperation.UploadDeviceHistory(info, UploadDeviceHistoryUploadType.Normal, history, remote));
            Assert.Equal(0u, info.RemoteManagementInfo.MaxEventSequenceNumber);

            // The next cycle: the server now holds events 1 and 2, answers 2, and gets only event 3.
            event_("27");
            history.UpdateDeviceHistory(info);
            Assert.Equal(UploadDeviceHistoryResult.OK, DeviceManagedOperation.UploadDeviceHistory(info, UploadDeviceHistoryUploadType.Normal, history, remote));
            Assert.Equal(2u, info.RemoteManagementInfo.MaxEventSequenceNumber);
            Assert.NotEqual(BranoZa.Common.RemoteService.RemoteManagementInfo.InvalidDateTime, info.RemoteManagementInfo.LastUploadDateTime);

            string[] uploads = Directory.GetFiles(Path.Combine(data, "UploadedHistory", "SP-1 SI000123")).OrderBy(f => f).ToArray();
            Assert.Equal(2, uploads.Length);
            Func<string, string[]> numbers = file => XElement.Load(file).Descendants("EventLog").Select(e => (string)e.Attribute("Number")).ToArray();
            Assert.Equal(new[] { "00000001", "00000002" }, numbers(uploads[0]));
            Assert.Equal(new[] { "00000003" }, numbers(uploads[1]));
            Assert.Contains("<SystemStatus>", File.ReadAllText(uploads[0]));
        }
    }
}
