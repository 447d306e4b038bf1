using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// The device setting dialog from the program's start (Tools > Device Settings), with the
    /// printer stand-in on a loopback address of its own (127.0.0.N, the ports the code and its
    /// .fmi name); driven with xdotool as StartTests drives the program. Each test has its own home.
    /// </summary>
    [Collection("X display")]
    public class DeviceSettingTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(DeviceSettingTests).Assembly.CodeBase).LocalPath), ".."));
        readonly string home = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> started = new List<Process>();
        Process app;

        string DeviceListFile => Path.Combine(home, ".config", "Welsalio BranoZa", "DeviceList.xmlc");

        public DeviceSettingTests()
        {
            Directory.CreateDirectory(home);
            Run("trayer", "--edge top --align left --widthtype pixel --width 200 --height 24 --transparent false");
            Thread.Sleep(1500);
        }

        public void Dispose()
        {
            foreach (var process in started.Where(p => !p.HasExited))
                process.Kill();
            Directory.Delete(home, true);
        }

        Process Run(string file, string args, bool input = false)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true, RedirectStandardInput = input };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            var process = Process.Start(info);
            started.Add(process);
            return process;
        }

        /// <summary>Starts the printer stand-in on a free loopback address and gives that address.</summary>
        internal static string StartPrinter(Func<string, string, bool, Process> run, out Process printer)
        {
            var random = new Random();
            while (true)
            {
                string address = "127.0." + random.Next(1, 255) + "." + random.Next(2, 255);
                printer = run("mono", "stubs/PrinterStandIn.exe --address " + address, true);
                string line;
                while ((line = printer.StandardOutput.ReadLine()) != null && line != "ready") { }
                if (line == "ready")
                    return address;
            }
        }

        void StartApp()
        {
            app = Run("mono", "\"Welsalio BranoZa.exe\"");
            Click(WaitForWindow("^Cancel$"), 10, 10);
        }

        static string Xdotool(string args) => ServerRun.Xdotool(args);

        static string Output(string file, string args) => ServerRun.Output(file, args);

        /// <summary>The names and ids of the shown windows, in the order of the window tree.</summary>
        static (string id, string name)[] Windows()
        {
            string[] shown = Xdotool("search --onlyvisible --name .").Split('\n');
            return Regex.Matches(Output("xwininfo", "-root -tree"), "^\\s*0x([0-9a-f]+) \"([^\"]*)\"", RegexOptions.Multiline).Cast<Match>()
                .Select(m => (Convert.ToInt64(m.Groups[1].Value, 16).ToString(), m.Groups[2].Value))
                .Where(w => shown.Contains(w.Item1)).ToArray();
        }

        static string WaitForWindow(string namePattern, int timeoutMs = 30000)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                string id = Windows().Where(w => Regex.IsMatch(w.name, namePattern)).Select(w => w.id).LastOrDefault();
                if (id != null || watch.ElapsedMilliseconds > timeoutMs)
                    return id;
                Thread.Sleep(300);
            }
        }

        static void Click(string window, int x, int y) => ServerRun.Click(window, x, y);

        /// <summary>Tools > Device Settings in the main window.</summary>
        static void OpenDeviceSettings()
        {
            string main = WaitForWindow("^Welsalio BranoZa$");
            for (int tries = 0; tries < 3 && WaitForWindow("^Device Settings$", 0) == null; tries++)
            {
                Thread.Sleep(1000);
                Click(main, 139, 12);
                Thread.Sleep(1500);
                Click(main, 199, 38);
                WaitForWindow("^Device Settings$", 15000);
            }
            Assert.NotNull(WaitForWindow("^Device Settings$", 0));
            Thread.Sleep(1500);
        }

        /// <summary>The four fields of the IP address, left to right.</summary>
        static string[] IpFields() => Windows().Where(w => Regex.IsMatch(w.name, "^\\d{1,3}$"))
            .OrderBy(w => int.Parse(Regex.Match(Xdotool("getwindowgeometry " + w.id), "Position: (\\d+)").Groups[1].Value)).Select(w => w.id).ToArray();

        static void EnterAddress(string address)
        {
            string[] fields = IpFields();
            string[] parts = address.Split('.');
            for (int i = 0; i < 4; i++)
                Xdotool("mousemove --window " + fields[i] + " 10 10 click --repeat 2 1 key ctrl+a type " + parts[i]);
        }

        /// <summary>Selects a row of the device list (the first click only activates the dialog).</summary>
        static void SelectRow(string dialog, int row)
        {
            for (int i = 0; i < 2; i++, Thread.Sleep(800))
                Click(dialog, 40, 71 + 17 * row);
        }

        static void Press(string button) => Click(WaitForWindow("^" + button + "$"), 10, 10);

        static string DeviceListXml(string file)
        {
            Rcf.Decode(file, out byte[] data, out string name);
            return Encoding.UTF8.GetString(data);
        }

        /// <summary>The saved device list once it meets the condition, read only when the program has
        /// written all of it; null when it does not in time.</summary>
        string SavedDeviceList(Func<string, bool> condition, int timeoutMs)
        {
            string xml = null;
            return SpinWait.SpinUntil(() => { try { xml = DeviceListXml(DeviceListFile); return condition(xml); } catch (Exception) { return false; } }, timeoutMs) ? xml : null;
        }

        /// <summary>A DeviceList.xml as the program writes it (the program turns it into DeviceList.xmlc).</summary>
        void WriteDeviceList(params (string nickName, string address, string serial)[] devices)
        {
            string list = string.Concat(devices.Select(d =>
                "<CombinedDeviceInfo NickName=\"" + d.nickName + "\" SeriesName=\"StandIn\" WorkingFolderName=\"SP-1 " + d.serial + "\" Guid=\"" + Guid.NewGuid() + "\">"
                + "<ConnectionSetting VerifyingDeviceType=\"Ethernet\" PortType=\"Ethernet\" IpAddress=\"" + d.address + "\" PortName=\"\" RemoteAccess=\"False\" />"
                + "<ModelInfo LongModelName=\"StandIn Printer SP-1\" MibModelName=\"SP-1\" SerialNumber=\"" + d.serial + "\" FirmwareVersion=\"1.20\" FmiVersion=\"1.00\"><Summary /></ModelInfo>"
                + "</CombinedDeviceInfo>"));
            Directory.CreateDirectory(Path.GetDirectoryName(DeviceListFile));
            File.WriteAllText(Path.ChangeExtension(DeviceListFile, ".xml"), "<DeviceList Version=\"0.0.0.0\" Edition=\"EndUser\"><CombinedDeviceInfoList>" + list + "</CombinedDeviceInfoList></DeviceList>");
        }

        static string[] NickNames(string xml) => Regex.Matches(xml, "<CombinedDeviceInfo NickName=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public void AddedTcpIpDeviceIsVerifiedSavedAndBackAfterRestart()
        {
            string address = StartPrinter(Run, out Process printer);
            StartApp();
            OpenDeviceSettings();

            EnterAddress(address);
            Press("Check Connection");
            // The stand-in's model, firmware and serial, matched to its .fmi (its status: ready).
            Assert.NotNull(WaitForWindow("^SI000123$"));
            string[] names = Windows().Select(w => w.name).ToArray();
            Assert.Contains("SP-1", names);
            Assert.Contains("1.20", names);
            Assert.Contains("Ready to print", names);
            Press("OK");

            string xml = SavedDeviceList(saved => true, 30000);
            Assert.NotNull(xml);
            Assert.Contains("IpAddress=\"" + address + "\"", xml);
            Assert.Contains("LongModelName=\"StandIn Printer SP-1\"", xml);
            Assert.Contains("SerialNumber=\"SI000123\"", xml);
            // Monitoring of the new device starts: its history begins.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(Path.Combine(home, ".config", "Welsalio BranoZa", "DeviceHistory", "SP-1 SI000123", "DeviceHistory.dhf")), 30000));

            app.Kill();
            app.WaitForExit();
            StartApp();
            OpenDeviceSettings();
            // The saved device is listed again (its first row); checking it reaches the stand-in.
            SelectRow(WaitForWindow("^Device Settings$"), 0);
            Press("Check Connection");
            Assert.NotNull(WaitForWindow("^SI000123$"));

            // The same printer added again is refused when it is checked.
            Press("Add");
            Thread.Sleep(1000);
            EnterAddress(address);
            Press("Check Connection");
            Assert.True(SpinWait.SpinUntil(() => Windows().Count(w => w.name == "OK") == 2, 30000), "the same device is refused");
            Xdotool("key Return");
            Thread.Sleep(1000);
            Assert.NotNull(WaitForWindow("^Device Settings$", 0));
        }

        [Fact]
        public void CheckWithoutAnswerShowsNotFoundAndCancelKeepsTheList()
        {
            StartApp();
            OpenDeviceSettings();
            // The EndUser edition shows none of the other editions' parts.
            string[] shown = Windows().Select(w => w.name).ToArray();
            Assert.Empty(shown.Intersect(new[] { "Remote", "License", "Export...", "Refresh", "Upload History" }));

            EnterAddress("127.255.255.254");
            Press("Check Connection");
            // The not-found message box comes with an OK button of its own.
            Assert.True(SpinWait.SpinUntil(() => Windows().Count(w => w.name == "OK") == 2, 30000), "the device was not found");
            Xdotool("key Return");
            Thread.Sleep(1000);
            Press("Cancel");
            Thread.Sleep(3000);

            Assert.Null(WaitForWindow("^Device Settings$", 0));
            Assert.False(File.Exists(DeviceListFile), "Cancel saves nothing");
        }

        [Fact]
        public void NicknameTypedBeforeTheCheckIsKept()
        {
            string address = StartPrinter(Run, out Process printer);
            StartApp();
            OpenDeviceSettings();

            Xdotool("mousemove --window " + WaitForWindow("^Device Settings$") + " 276 239 click --repeat 3 1 key ctrl+a type Office");
            EnterAddress(address);
            Press("Check Connection");
            Assert.NotNull(WaitForWindow("^SI000123$"));
            Press("OK");

            Assert.NotNull(SavedDeviceList(saved => NickNames(saved).SequenceEqual(new[] { "Office" }), 30000));
        }

        [Fact]
        public void DevicesAreReorderedRenamedAndDeletedOnOk()
        {
            WriteDeviceList(("Alpha", "127.255.255.251", "SI000001"), ("Beta", "127.255.255.252", "SI000002"), ("Gamma", "127.255.255.253", "SI000003"));
            StartApp();
            OpenDeviceSettings();
            string dialog = WaitForWindow("^Device Settings$");

            SelectRow(dialog, 1);                               // Beta goes up
            Press("Up");
            Thread.Sleep(1000);
            SelectRow(dialog, 2);                               // Gamma is deleted
            Press("Delete");
            Thread.Sleep(1500);
            Xdotool("key Return");
            Thread.Sleep(1000);
            SelectRow(dialog, 0);                               // Beta is renamed, first to nothing:
            Xdotool("mousemove --window " + dialog + " 276 239 click --repeat 3 1 key ctrl+a BackSpace");
            Press("OK");                                        // refused, the dialog stays with its edits
            Assert.True(SpinWait.SpinUntil(() => Windows().Count(w => w.name == "OK") == 2, 30000), "an empty nickname is refused");
            Xdotool("key Return");
            Thread.Sleep(1500);
            Assert.NotNull(WaitForWindow("^Device Settings$", 0));
            Xdotool("mousemove --window " + dialog + " 276 239 click --repeat 3 1 key ctrl+a type Delta");
            Press("OK");

            // The devices that do not answer are asked for their status first, then the list is saved.
            Assert.NotNull(SavedDeviceList(saved => NickNames(saved).SequenceEqual(new[] { "Delta", "Alpha" }), 60000));
        }

        [Fact]
        public void PrinterEventsReachTheDeviceHistoryFromTheStart()
        {
            string address = StartPrinter(Run, out Process printer);
            WriteDeviceList(("Press", address, "SI000123"));
            app = Run("mono", "\"Welsalio BranoZa.exe\" -minimized");
            string history = Path.Combine(home, ".config", "Welsalio BranoZa", "DeviceHistory", "SP-1 SI000123", "DeviceHistory.dhf");
            Assert.True(SpinWait.SpinUntil(() => File.Exists(history), 60000), "the history starts with the monitoring");

            // A servo error comes with the error status, whose change makes the program read the event log.
            printer.StandardInput.WriteLine("event 15 01");
            printer.StandardInput.WriteLine("error 7");
            Assert.True(SpinWait.SpinUntil(() => { try { return File.ReadAllText(history).Contains("EventId=\"0015\""); } catch (IOException) { return false; } }, 60000));
        }

        [Fact]
        public void DeviceWithUnknownDescriptionVersionRaisesTheBalloon()
        {
            string address = StartPrinter((file, args, input) => Run(file, args + " --fmi 2.00", input), out Process printer);
            WriteDeviceList(("Press", address, "SI000123"));
            StartApp();
            Assert.NotNull(WaitForWindow("^Press.*not supported", 60000));
            Assert.True(SpinWait.SpinUntil(() => WaitForWindow("not supported", 0) == null, 30000), "the balloon closes");

            // A device added in the run gets its balloon as well, once it reports an unknown version.
            string added = StartPrinter((file, args, input) => Run(file, args + " --serial SI000456", input), out Process other);
            OpenDeviceSettings();
            Press("Add");
            Thread.Sleep(1000);
            EnterAddress(added);
            Press("Check Connection");
            Assert.NotNull(WaitForWindow("^SI000456$"));
            Press("OK");
            Assert.NotNull(SavedDeviceList(saved => saved.Contains("SI000456"), 30000));
            other.StandardInput.WriteLine("quit");
            other.WaitForExit();
            StartPrinter((file, args, input) => Run(file, "stubs/PrinterStandIn.exe --address " + added + " --serial SI000456 --fmi 9.99", input), out other);
            Assert.NotNull(WaitForWindow("^SP-1.*not supported", 90000));
            Assert.True(SpinWait.SpinUntil(() => WaitForWindow("not supported", 0) == null, 30000), "the balloon closes");
        }
    }
}
