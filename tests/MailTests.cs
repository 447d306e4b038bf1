using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using System.Xml;
using Jaltavel.RcfCodec;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.DeviceSetting.Event;
using BranoZa.Components.EventMail;
using BranoZa.InkColors;
using Jaltavel;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>The SMTP stand-in (stubs/SmtpStandIn) on a free port, keeping each mail in a folder.</summary>
    sealed class SmtpRun : IDisposable
    {
        internal static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(SmtpRun).Assembly.CodeBase).LocalPath), ".."));
        public readonly string MailDir = Path.Combine(Path.GetTempPath(), "branoza-mail-" + Guid.NewGuid().ToString("N"));
        public readonly int Port;
        Process process;

        public SmtpRun()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Start();
        }

        public void Start()
        {
            process = Process.Start(new ProcessStartInfo("mono", "stubs/SmtpStandIn/SmtpStandIn.exe --port " + Port + " --mail-dir " + MailDir)
            { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true, RedirectStandardInput = true });
            while (process.StandardOutput.ReadLine() != "ready") { }
        }

        public void Stop()
        {
            process.Kill();
            process.WaitForExit();
        }

        /// <summary>The mails received so far, waiting up to the timeout for at least count of them.</summary>
        public string[] Mails(int count, int timeoutMs = 30000)
        {
            var watch = Stopwatch.StartNew();
            string[] files;
            while ((files = Directory.Exists(MailDir) ? Directory.GetFiles(MailDir, "*.txt") : new string[0]).Length < count && watch.ElapsedMilliseconds < timeoutMs)
                Thread.Sleep(300);
            return files.OrderBy(f => int.Parse(Path.GetFileNameWithoutExtension(f))).Select(File.ReadAllText).ToArray();
        }

        public void Dispose()
        {
            if (!process.HasExited) Stop();
            if (Directory.Exists(MailDir)) Directory.Delete(MailDir, true);
        }
    }

    /// <summary>
    /// Mails of a watched device, through the mail manager as EventMailComponent joins it: the mail
    /// settings, the devices' event mail information and the notification settings it is given, and
    /// the entries that DeviceSetting.PreMailEntryPublished hands it.
    /// </summary>
    public class MailManagerTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "branoza-history-" + Guid.NewGuid().ToString("N"));
        readonly SmtpRun smtp = new SmtpRun();

        public void Dispose()
        {
            smtp.Dispose();
            Directory.Delete(folder, true);
        }

        internal static string SettingXml(string name, string addresses) =>
            "<NotificationSetting><SettingName>" + name + "</SettingName><DestinationAddress>" + addresses + "</DestinationAddress><LowInkPercent>30</LowInkPercent>"
                + string.Concat(new[] { "Job started #Job", "Job finished #Job", "Low ink #Color", "Stopped: #Event" }.Select(title =>
                    "<EventMailContents><IsValid>True</IsValid><Title>[#Device] " + title + "</Title><Body>#Device #Date #Time " + title + "</Body></EventMailContents>"))
                + "<IsColor>True</IsColor></NotificationSetting>";

        static NotificationSetting Setting(string name, string addresses)
        {
            var document = new XmlDocument();
            document.LoadXml(SettingXml(name, addresses));
            var setting = new NotificationSetting();
            setting.Load(document.DocumentElement);
            return setting;
        }

        [Fact]
        public void WatchedDeviceMailsEachEventToBothAddressesAndMailsWaitWhileServerIsDown()
        {
            var settings = new MailSettings { UseBrivaVoServer = false, SenderMailAddress = "branoza@test.example", SmtpServer = "127.0.0.1", SmtpPort = smtp.Port, UseCertification = true, AccountName = "user", Password = "secret" };
            var device = new CombinedDeviceInfo("Printer A") { WorkingFolderName = "SP-1_SI000123", RemoteManagementInfo = new RemoteManagementInfo { ComputerName = "PC" } };
            var devices = new CombinedDeviceInfoList { device };
            Directory.CreateDirectory(Path.Combine(folder, device.WorkingFolderName));
            var infos = new EventMailInfoList(folder) { CombinedDeviceInfoList = devices };
            infos[device].AppliedSettingName = "Office";
            infos[device].WatchStatus = WatchStatus.Watching;
            var manager = new MailManager();
            manager.Initialize(settings, infos, new[] { Setting("Office", "a@test.example;b@test.example") }.ToList());
            manager.CombinedDeviceInfoList = devices;
            manager.Start();
            var time = new DateTime(2026, 3, 4, 5, 6, 0);
            Action<PreMailEntry> publish = entry => manager.PreMailEntryPublished(this, new PreMailEntryPublishedEventArgs(device, new[] { entry }));

            publish(new JobStartMailEntry(time, "Printer A", "poster.prn"));
            publish(new JobDoneMailEntry(time, "Printer A", "poster.prn"));
            publish(new EmergencyStopMailEntry(time, "Printer A", EventId.CancelStart, CancelStart_Reason.MediaEnd));
            publish(new InkRemainMailEntry(time, "Printer A", new[] { InkColor.Cyan, InkColor.Black }));
            string[] mails = smtp.Mails(4);
            Assert.Equal(4, mails.Length);
            Assert.All(mails, mail => Assert.Matches("To: .*a@test.example.*b@test.example", mail));
            Assert.All(mails, mail => Assert.Contains("Printer A " + time.ToShortDateString() + " " + time.ToShortTimeString(), mail));
            Assert.Contains("[Printer A] Job started poster.prn", mails[0]);
            Assert.Contains("[Printer A] Job finished poster.prn", mails[1]);
            Assert.Contains("[Printer A] Stopped: MediaEnd", mails[2]);
            Assert.Contains("[Printer A] Low ink Cyan, Black", mails[3]);

            // Not watched: nothing is queued.
            Assert.True(SpinWait.SpinUntil(() => manager.WaitingMailCount == 0, 10000));
            infos[device].WatchStatus = WatchStatus.Stop;
            publish(new JobStartMailEntry(time, "Printer A", "stopped.prn"));
            Assert.Equal(0, manager.WaitingMailCount);

            // The server is down: the mail for both addresses stays queued, and is kept with the
            // device's event mail information; it goes out once the server is back.
            infos[device].WatchStatus = WatchStatus.Watching;
            smtp.Stop();
            publish(new JobStartMailEntry(time, "Printer A", "queued.prn"));
            Thread.Sleep(6000);
            Assert.Equal(1, manager.WaitingMailCount);
            infos.SaveAll();
            Assert.Contains("[Printer A] Job started queued.prn", File.ReadAllText(Path.Combine(folder, device.WorkingFolderName, "EventMailInfo.xml")));
            smtp.Start();
            Assert.Contains("[Printer A] Job started queued.prn", smtp.Mails(5).Last());
            Assert.True(SpinWait.SpinUntil(() => manager.WaitingMailCount == 0, 10000));
            manager.Stop();

            // Stopped (as at exit): an event still queues its mail, but none is sent.
            publish(new JobStartMailEntry(time, "Printer A", "after-stop.prn"));
            Thread.Sleep(6000);
            Assert.Equal(5, smtp.Mails(6, 0).Length);
            Assert.Equal(1, manager.WaitingMailCount);
        }
    }
}

namespace BranoZa.Tests
{
    /// <summary>Event mail's screens from the program's start, driven as the other start tests are.</summary>
    public partial class StartTests
    {
        /// <summary>Shows the Event Mail panel by its button in the panel list (wherever its order puts it).</summary>
        internal static void ShowEventMailPanel(string main)
        {
            for (int slot = 0; WaitForWindows("^Event Mail$", true, 0).Length == 0; slot++)
            {
                Assert.True(slot < 16, "no event mail panel");
                Click(main, 80, 56 + 40 * (slot % 8));                // each slot twice: a click can be lost
                Thread.Sleep(1000);
            }
        }

        static void Type(string text) => Xdotool("key ctrl+a type --delay 40 '" + text + "'");

        /// <summary>The window of that name whose geometry is not the given one (a button of the same name).</summary>
        static string Dialog(string namePattern, string notGeometry) =>
            Enumerable.Range(0, 60).Select(i => { Thread.Sleep(i == 0 ? 0 : 300); return WaitForWindows(namePattern).FirstOrDefault(w => !Xdotool("getwindowgeometry " + w).Contains(notGeometry)); })
            .FirstOrDefault(w => w != null);

        [Fact]
        public void MailPreferencesSaveACustomServerWhoseConnectionChecks()
        {
            using (var smtp = new SmtpRun())
            {
                StartApp();
                CancelSilverlightDialog();
                string main = MainWindow();
                Thread.Sleep(2000);
                Click(main, 75, 12);
                Thread.Sleep(800);
                Click(main, 100, 38);
                string preferences = WaitForWindows("^Preferences$").First();
                Thread.Sleep(1500);
                Click(preferences, 138, 10);
                Thread.Sleep(1000);
                Click(preferences, 21, 62);
                Thread.Sleep(500);
                Click(preferences, 326, 92);
                Type("branoza@test.example");
                Xdotool("key Tab");
                Type("127.0.0.1");
                Xdotool("key Tab");
                Type(smtp.Port.ToString());
                Xdotool("key Tab Tab space Tab");
                Type("user");
                Xdotool("key Tab");
                Type("secret");
                Click(WaitForWindows("^OK$").First(), 10, 10);
                Thread.Sleep(3000);
                Assert.Empty(WaitForWindows("^Preferences$", true, 0));

                Rcf.Decode(SettingsFile, out byte[] data, out string name);
                var document = new XmlDocument();
                document.Load(new MemoryStream(data));
                XmlNode node = document.SelectSingleNode("//Preference/MailSettings");
                Assert.DoesNotContain("secret", node.OuterXml);
                var settings = new MailSettings();
                settings.Load(node);
                Assert.False(settings.UseBrivaVoServer);
                Assert.Equal(new object[] { "branoza@test.example", "127.0.0.1", smtp.Port, true, "user", "secret" },
                    new object[] { settings.SenderMailAddress, settings.SmtpServer, settings.SmtpPort, settings.UseCertification, settings.AccountName, settings.Password });

                // The page's connection check (greeting, EHLO, AUTH, MAIL FROM, QUIT) with what it saved.
                Assert.Equal(SmtpInspector.ResultCode.OK, SmtpInspector.InspectMailSettings(settings));
                smtp.Stop();
                Assert.Equal(SmtpInspector.ResultCode.CannotConnectSmtpServer, SmtpInspector.InspectMailSettings(settings));
                ExitFromTray();
            }
        }

        [Fact]
        public void NotificationSettingsKeepAProfileWithTwoAddressesAndRefuseAnInvalidAddress()
        {
            StartApp();
            CancelSilverlightDialog();
            string main = MainWindow();
            Thread.Sleep(2000);
            ShowEventMailPanel(main);
            Click(main, 655, 45);
            string dialog = Dialog("^Manage Notification Settings$", "180x24");
            Thread.Sleep(1500);
            Click(dialog, 204, 171);
            Thread.Sleep(1000);
            Click(dialog, 592, 34);
            Type("Office");
            Click(dialog, 592, 90);
            Type("not-an-address");
            Click(dialog, 654, 391);
            Type("30");
            Click(dialog, 250, 283);
            Type("[#Device] #Job started #Date #Time");
            Click(dialog, 654, 584);

            string message = Dialog("^Welsalio BranoZa$", "Geometry: 9");
            Xdotool("windowfocus " + message);
            Xdotool("key ctrl+c");
            Thread.Sleep(500);
            Assert.Contains("Office: No mail address is entered.", System.Windows.Forms.Clipboard.GetText());
            Xdotool("key Return");
            Thread.Sleep(1000);
            Click(dialog, 592, 90);
            Type("a@test.example;b@test.example");
            Click(dialog, 654, 584);
            Thread.Sleep(2000);
            Assert.DoesNotContain(dialog, WaitForWindows("^Manage Notification Settings$", true, 0));
            ExitFromTray();

            string file = Directory.GetFiles(Path.Combine(home, ".config", "Welsalio BranoZa"), "*EventMail*").Single();
            Rcf.Decode(file, out byte[] data, out string name);
            var document = new XmlDocument();
            document.Load(new MemoryStream(data));
            var setting = new NotificationSetting();
            setting.Load(document.SelectSingleNode("//EventMailPanelSettings/NotificationSetting"));
            Assert.Equal(new object[] { "Office", "a@test.example;b@test.example", 30 }, new object[] { setting.SettingName, setting.DestinationAddress, setting.LowInkPercent });
            Assert.All(Enum.GetValues(typeof(EventMailType)).Cast<EventMailType>(), type => Assert.True(setting.GetEventMailContent(type).IsValid));
            Assert.Equal("[#Device] #Job started #Date #Time", setting.GetEventMailContent(EventMailType.JobStart).Title);
            Assert.Contains("#Event", setting.GetEventMailContent(EventMailType.EmergencyStop).Body);
            Assert.Contains("#Color", setting.GetEventMailContent(EventMailType.LowRemainingInk).Body);
        }
    }
}

namespace BranoZa.Tests
{
    /// <summary>
    /// The Event Mail panel and the mails of its watched printers, from the program's start against the server
    /// stand-in (whose remote information makes a device managed, as Update Latest Information gets it).
    /// </summary>
    [Collection("X display")]
    public class MailTests : IDisposable
    {
        readonly ServerRun run = new ServerRun();

        public void Dispose() => run.Dispose();

        static string Device(string name, string series, string model, string address) => "<CombinedDeviceInfo NickName=\"" + name + "\" SeriesName=\"" + series
            + "\" WorkingFolderName=\"" + model + " SI000123\" Guid=\"" + Guid.NewGuid() + "\"><ConnectionSetting VerifyingDeviceType=\"Ethernet\" PortType=\"Ethernet\" IpAddress=\""
            + address + "\" PortName=\"\" RemoteAccess=\"False\" /><ModelInfo LongModelName=\"" + series + " " + model + "\" MibModelName=\"" + model
            + "\" SerialNumber=\"SI000123\" FirmwareVersion=\"1.20\" FmiVersion=\"1.00\"><Summary /></ModelInfo></CombinedDeviceInfo>";

        [Fact]
        public void WatchedPrinterMailsItsJobsEmergencyStopAndLowInkUntilTheWatchStops()
        {
            var processes = new System.Collections.Generic.List<Process>();
            string model = " --model SP-2";
            Func<string, string, bool, Process> start = (file, args, input) =>
            {
                processes.Add(Process.Start(new ProcessStartInfo(file, args + model) { UseShellExecute = false, WorkingDirectory = SmtpRun.Bin, RedirectStandardOutput = true, RedirectStandardInput = input }));
                return processes.Last();
            };
            using (var smtp = new SmtpRun())
            try
            {
                // An ink printer (the stand-in as model SP-2) and a printer whose states have texts (SP-1), neither managed
                // yet, with their descriptions beside the program; the custom mail server and a notification profile, as the
                // program keeps them.
                string address = DeviceSettingTests.StartPrinter(start, out Process printer);
                model = "";
                string plotterAddress = DeviceSettingTests.StartPrinter(start, out Process plotter);
                Directory.CreateDirectory(run.AppData);
                File.WriteAllText(Path.Combine(run.AppData, "DeviceList.xml"), "<DeviceList Version=\"0.0.0.0\" Edition=\"EndUser\"><CombinedDeviceInfoList>"
                    + Device("Press", "StandInInk", "SP-2", address) + Device("Plotter", "StandIn", "SP-1", plotterAddress) + "</CombinedDeviceInfoList></DeviceList>");
                string plain = Path.Combine(run.Home, "settings.xml");
                File.WriteAllText(plain, "<BranoZa Edition=\"EndUser\"><Preference><MailSettings><UseBrivaVoServer>False</UseBrivaVoServer><SenderMailAddress>branoza@test.example</SenderMailAddress>"
                    + "<SmtpServer>127.0.0.1</SmtpServer><SmtpPort>" + smtp.Port + "</SmtpPort></MailSettings></Preference></BranoZa>");
                using (Stream encoded = Rcf.Encode(plain))
                using (Stream file = File.Create(Path.Combine(run.AppData, "Welsalio BranoZa.settingsc")))
                    encoded.CopyTo(file);
                File.WriteAllText(Path.Combine(run.AppData, "Component.EventMail.settings"), "<EventMailComponent Version=\"1.0.0.0\" Edition=\"EndUser\"><EventMailPanelSettings>"
                    + MailManagerTests.SettingXml("Office", "a@test.example;b@test.example") + "</EventMailPanelSettings></EventMailComponent>");

                run.StartServer();
                run.StartApp();
                string main = run.MainWindow;
                StartTests.ShowEventMailPanel(main);

                // Not managed: each row's status shows the management-setting link, which opens Device Settings.
                // (The links' x, y, width and height on the screen, the press's row first.)
                int[][] links = ServerRun.Until(() => ServerRun.Windows("^Management setting required$") is var shown && shown.Length == 2 ? shown : null)
                    .Select(link => new[] { "Absolute upper-left X", "Absolute upper-left Y", "Width", "Height" }.Select(key =>
                        int.Parse(System.Text.RegularExpressions.Regex.Match(ServerRun.Output("xwininfo", "-id " + link), key + ":\\s+(\\d+)").Groups[1].Value)).ToArray())
                    .OrderBy(link => link[1]).ToArray();
                int[] cell = links[1];
                ServerRun.Xdotool("mousemove " + (links[0][0] + 10) + " " + (links[0][1] + 5) + " click 1");
                ServerRun.Until(() => ServerRun.Windows("^Device Settings$").FirstOrDefault());
                ServerRun.Press("Cancel");
                Assert.True(SpinWait.SpinUntil(() => ServerRun.Windows("^Device Settings$").Length == 0, 10000));

                // The server's remote information makes both managed (Update Latest Information): the status cells show
                // the state; the plotter's (its row's cell, where the link stood) follows the printer.
                File.WriteAllText(Path.Combine(run.Data, "RemoteInfo.xml"), "<RemoteInfoResponseList>" + string.Concat(new[] { "SP-1", "SP-2" }.Select(m =>
                    "<RemoteInfoComponent><DeviceID MibName=\"" + m + "\" SerialNumber=\"SI000123\" /><RemoteManagementInfo ComputerName=\"PC\" InstallationID=\"1\" /></RemoteInfoComponent>"))
                    + "</RemoteInfoResponseList>");
                run.UpdateFromMenu();
                ServerRun.Until(() => ServerRun.Windows("^Management setting required$").Length == 0, 60000);
                Func<string> plotterStatus = () => ServerRun.Output("bash", "-c \"import -window root png:- | convert png:- -crop " + cell[2] + "x" + cell[3] + "+" + cell[0] + "+" + cell[1]
                    + " +repage -colorspace gray -threshold 50% -format '%[fx:round(w*h*(1-mean))] %#' info:\"");
                string ready = ServerRun.Until(() => plotterStatus() is var s && !s.StartsWith("0 ") ? s : null);
                plotter.StandardInput.WriteLine("printing on");
                string printing = ServerRun.Until(() => plotterStatus() is var s && !s.StartsWith("0 ") && s != ready ? s : null);
                plotter.StandardInput.WriteLine("printing off");                // ready again: what the update showed
                ServerRun.Until(() => plotterStatus() == ready);
                plotter.StandardInput.WriteLine("error 5");
                ServerRun.Until(() => plotterStatus() is var s && !s.StartsWith("0 ") && s != ready && s != printing ? s : null);

                string history = Path.Combine(run.AppData, "DeviceHistory", "SP-2 SI000123", "DeviceHistory.dhf");
                Assert.True(SpinWait.SpinUntil(() => File.Exists(history), 60000), "the monitoring reads the printer");
                string mailInfo = Path.Combine(Path.GetDirectoryName(history), "EventMailInfo.xml");
                Func<string, bool> watch = status => SpinWait.SpinUntil(() => { try { return File.ReadAllText(mailInfo).Contains(">" + status + "<"); } catch (IOException) { return false; } }, 4000);
                for (int i = 0; i < 3 && !watch("Watching"); i++)
                    ServerRun.Click(main, 402, 47);                     // Start Watching, with Office, for Press (the first click may only activate the window)
                Assert.True(watch("Watching"));
                Action<string> printerSays = line => printer.StandardInput.WriteLine(line);

                // A job start: data type, ink mode, then name and media, 32 bytes of text each.
                Func<string, string> text = value => string.Concat(Encoding.ASCII.GetBytes(value.PadRight(32, '\0')).Select(b => b.ToString("X2")));
                printerSays("event 1A 00" + "0000000F" + text("Poster") + text("Vinyl"));
                printerSays("printing on");
                Assert.Contains("Subject: [Press] Job started Poster", smtp.Mails(1, 60000).Last());
                printerSays("event 1B");
                printerSays("printing off");
                Assert.Contains("Subject: [Press] Job finished Poster", smtp.Mails(2, 60000).Last());
                printerSays("event 15 01");                             // servo error
                printerSays("error 5");
                Assert.Matches("Subject: \\[Press\\] Stopped: \\S+", smtp.Mails(3, 60000).Last());
                printerSays("ink C 10");                                // below the profile's 30 %
                Assert.Contains("Subject: [Press] Low ink Cyan", smtp.Mails(4, 60000).Last());
                printerSays("ink Y 10");
                string[] mails = smtp.Mails(5, 60000);
                Assert.Contains("Subject: [Press] Low ink Yellow", mails.Last());
                Assert.All(mails, mail => Assert.Matches("To: .*a@test.example.*b@test.example", mail));

                for (int i = 0; i < 3 && !watch("Stop"); i++)
                    ServerRun.Click(main, 510, 47);                     // Stop Watching
                Assert.True(watch("Stop"));
                printerSays("error 0");
                printerSays("event 1A 00" + "0000000F" + text("Banner") + text("Vinyl"));
                printerSays("printing on");
                printerSays("ink M 5");
                Assert.Equal(5, smtp.Mails(6, 15000).Length);
                Assert.True(run.ExitFromTray(), "the program ends");
            }
            finally
            {
                foreach (var process in processes.Where(p => !p.HasExited))
                    process.Kill();
            }
        }
    }
}
