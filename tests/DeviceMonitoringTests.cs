using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using BranoZa.Components.Core;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using Jaltavel.Device;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// Device monitoring and history through the device setting's own classes, on devices loaded
    /// as the program loads DeviceList.xml, against the printer (and hub) stand-ins.
    /// </summary>
    public class DeviceMonitoringTests : IDisposable
    {
        /// <summary>
        /// The test assembly's CodeBase is a URI, so LocalPath turns it into a file path. Bin is
        /// the folder above it, and Language, Device and stubs are looked up under Bin.
        /// </summary>
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(DeviceMonitoringTests).Assembly.CodeBase).LocalPath), ".."));
        readonly List<Process> started = new List<Process>();
        /// <summary>
        /// Each test instance gets its own folder, so history files written by one test never show
        /// up in another.
        /// </summary>
        readonly string appData = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));
        Process printer;

        public DeviceMonitoringTests()
        {
            // xUnit creates a new instance for every test, so this runs once per test.
            ResourceService.InitializeService(Path.Combine(Bin, "Language"));
        }

        /// <summary>Starts the printer stand-in; gives its address.</summary>
        string StartPrinter()
        {
            return DeviceSettingTests.StartPrinter((file, args, input) => Run(file, args), out printer);
        }

        public void Dispose()
        {
            // Kill throws on a process that has already exited, so only running ones are killed.
            foreach (var process in started.Where(p => !p.HasExited))
                process.Kill();
            if (Directory.Exists(appData))
                Directory.Delete(appData, true);
        }

        Process Run(string file, string args)
        {
            // Standard input and output are redirected so commands can be written and replies
            // read. Bin is the working directory so the relative "stubs/..." path used for the hub
            // resolves.
            var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true, RedirectStandardInput = true });
            started.Add(process);
            return process;
        }

        void Printer(string command)
        {
            printer.StandardInput.WriteLine(command);
            Assert.Equal("ok", printer.StandardOutput.ReadLine());
        }

        /// <summary>The device as DeviceList.xml keeps it, loaded with the descriptions in bin/Device.</summary>
        internal static CombinedDeviceInfo LoadDevice(string portType, string ipAddress, bool remoteAccess = false)
        {
            var firmware = new FirmwareInfo();
            firmware.Read(Path.Combine(Bin, "Device", "StandIn", "PrinterStandIn.fmi"));
            var document = new XmlDocument();
            // RemoteAccess is written with bool.ToString, which gives "True" or "False".
            document.LoadXml("<CombinedDeviceInfoList><CombinedDeviceInfo NickName=\"Press\" SeriesName=\"StandIn\" WorkingFolderName=\"SP-1 SI000123\">"
                + "<ConnectionSetting VerifyingDeviceType=\"" + portType + "\" PortType=\"" + portType + "\" IpAddress=\"" + ipAddress + "\" RemoteAccess=\"" + remoteAccess + "\" />"
                + "<ModelInfo MibModelName=\"SP-1\" SerialNumber=\"SI000123\" FirmwareVersion=\"1.20\" FmiVersion=\"1.00\" /></CombinedDeviceInfo></CombinedDeviceInfoList>");
            // The list has the firmware descriptions before Load reads the device element.
            var list = new CombinedDeviceInfoList { FirmwareInfoList = new[] { firmware } };
            list.Load(document.DocumentElement);
            // Single throws unless exactly one device was loaded.
            return list.Single();
        }

        static DeviceStatusWatcher Watch(CombinedDeviceInfo info, BlockingCollection<string> statuses, string hubUrl = null)
        {
            // A null hub URL is used for devices followed directly.
            var watcher = new DeviceStatusWatcher { Interval = 500, DeviceHubUrl = hubUrl };
            // The handler runs on the watcher's side. The BlockingCollection hands statuses over
            // to the test thread.
            watcher.StatusChanged += (s, e) => statuses.Add(e.CombinedDeviceInfo.GetActiveStatusString());
            watcher.Register(info, info.DeviceInfo.FmiVersion);
            watcher.Start();
            return watcher;
        }

        /// <summary>Waits up to 20 s for the status text to be reported.</summary>
        static void WaitFor(BlockingCollection<string> statuses, string expected)
        {
            var watch = Stopwatch.StartNew();
            // A taken status ends the wait only if it matches. An empty second ends it only once
            // 20 s have passed.
            while (statuses.TryTake(out string status, 1000) ? status != expected : watch.ElapsedMilliseconds < 20000) { }
            // Only the elapsed time tells a match apart from running out of time.
            Assert.True(watch.ElapsedMilliseconds < 20000, "status " + expected);
        }

        [Fact]
        public void MonitoringFollowsThePrintersStateChanges()
        {
            CombinedDeviceInfo info = LoadDevice("Ethernet", StartPrinter());
            Assert.Equal("StandIn Printer SP-1", info.ModelInfo.LongModelName);
            var statuses = new BlockingCollection<string>();
            DeviceStatusWatcher watcher = Watch(info, statuses);
            try
            {
                WaitFor(statuses, "Ready to print");
                Assert.NotNull(info.CurrentDeviceStatusIconImage);
                Printer("printing on");
                WaitFor(statuses, "Printing");
                Printer("error 7");
                WaitFor(statuses, "Error");
                Assert.Equal(ActiveDeviceStatus.ActiveStatusKeyType.Error, info.ActiveStatusKeyType);
            }
            finally { watcher.Stop(); }
        }

        [Fact]
        public void RemoteDeviceIsFollowedThroughTheHub()
        {
            string address = StartPrinter();
            Process hub = Run("mono", "stubs/DeviceHubStandIn.exe --port 0");
            string url = null;
            // Everything before "ready" is read, so the hub is listening before either watcher
            // starts.
            for (string line; (line = hub.StandardOutput.ReadLine()) != "ready";)
                if (line.StartsWith("url ")) url = line.Substring(4);
            // The PC the printer is on shares it (remote access); another PC follows it as a remote device.
            var local = new BlockingCollection<string>();
            var remote = new BlockingCollection<string>();
            DeviceStatusWatcher sharing = Watch(LoadDevice("Ethernet", address, remoteAccess: true), local, url);
            // The remote device has no address of its own, so its status can only come through the
            // hub.
            DeviceStatusWatcher following = Watch(LoadDevice("Remote", "0.0.0.0"), remote, url);
            try
            {
                WaitFor(remote, "Ready to print");
            }
            finally { following.Stop(); sharing.Stop(); }
        }

        [Fact]
        public void PrinterEventsGoIntoTheHistoryAndBecomeMailEntries()
        {
            CombinedDeviceInfo info = LoadDevice("Ethernet", StartPrinter());
            var manager = new DeviceHistoryManager { ApplicationDataPath = appData };
            // A job start: data type, ink mode (CMYK), then name and media, 32 bytes each.
            string jobStart = "event 1A 00" + "0000000F" + Text("Poster") + Text("Vinyl");
            // The limit is static, so it is put back in finally for every other test.
            uint readAtOnce = DeviceHistoryCollector.DefaultMaxLimitedCollectSize;
            // With 2 read at a time, the 3 past events take two readings: 2, then 1. The first
            // check is therefore false and the second true.
            DeviceHistoryCollector.DefaultMaxLimitedCollectSize = 2;
            try
            {
                // The device's past, read over two readings, tells no mail.
                for (int i = 0; i < 3; i++)
                    Printer(jobStart);
                manager.UpdateDeviceHistory(info);
                Assert.False(manager.VerifyEventLogAccumulatingCompleted(info));
                manager.UpdateDeviceHistory(info);
                Assert.True(manager.VerifyEventLogAccumulatingCompleted(info));
                Assert.Empty(manager.GetPreMailEntryList(info));

                Printer(jobStart);
                Printer("event 1B");
                Printer("event 27");
                Printer("event 15 01");                                    // servo error
                Printer("event 0A 02");                                    // cancelled: media end
                Printer("event 0A 00");                                    // cancelled by the user
                // Six new events at 2 per reading need three readings.
                do
                    manager.UpdateDeviceHistory(info);
                while (!manager.VerifyEventLogAccumulatingCompleted(info));
            }
            finally { DeviceHistoryCollector.DefaultMaxLimitedCollectSize = readAtOnce; }
            List<PreMailEntry> entries = manager.GetPreMailEntryList(info);
            // The six events give only four entries. The user's cancel (0A 00) is not among them.
            Assert.Equal(4, entries.Count);
            Assert.Equal("Poster", Assert.IsType<JobStartMailEntry>(entries[0]).JobName);
            Assert.Equal("Poster", Assert.IsType<JobDoneMailEntry>(entries[1]).JobName);
            Assert.Equal(EventId.ServoError, Assert.IsType<EmergencyStopMailEntry>(entries[2]).EventId);
            Assert.Equal(Jaltavel.CancelStart_Reason.MediaEnd, Assert.IsType<EmergencyStopMailEntry>(entries[3]).CancelStart_Reason);
            Assert.All(entries, e => Assert.Equal("Press", e.NickName));

            // The history keeps every event, without the job's name and media.
            string history = File.ReadAllText(Path.Combine(appData, "DeviceHistory", "SP-1 SI000123", "DeviceHistory.dhf"));
            // Counts the "<EventLog " openings: 3 past job starts plus 6 new events gives 9.
            Assert.Equal(9, history.Split(new[] { "<EventLog " }, StringSplitOptions.None).Length - 1);
            Assert.DoesNotContain("Poster", history);
        }

        /// <summary>
        /// Pads to 32 characters with NUL and writes each as two hex digits. "Poster" becomes 6
        /// characters plus 26 NULs, 64 digits in all.
        /// </summary>
        static string Text(string text) => string.Concat(text.PadRight(32, '\0').Select(c => ((int)c).ToString("X2")));
    }
}
