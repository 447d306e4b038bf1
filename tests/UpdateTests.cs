using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using BranoZa.Common.ServerResources;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.DeviceSetting;
using BranoZa.Components.Update;
using Xunit;
using Button = System.Windows.Forms.Button;

namespace BranoZa.Tests
{
    /// <summary>
    /// The update panel (Components\BranoZa.Components.Update.dll), set up as UpdateComponent sets it
    /// up, against the server stand-in (its list written by the test, with this build's files at
    /// their real paths) or a slow server of the test's own; the self-update from the program's start.
    /// </summary>
    public class UpdateTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(UpdateTests).Assembly.CodeBase).LocalPath), ".."));
        readonly string home = Path.Combine(Path.GetTempPath(), "branoza-update-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> started = new List<Process>();
        readonly List<bool> menuStates = new List<bool>();
        readonly List<OperationStatus> statuses = new List<OperationStatus>();
        UpdatePanel panel;

        string ListFile => Path.Combine(home, "server", "Public", "ResourceUpdater", "UpdateResourceInfo.xml");

        public UpdateTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ListFile));
        }

        public void Dispose()
        {
            panel?.Dispose();
            foreach (var process in started.Where(p => !p.HasExited))
                process.Kill();
            Directory.Delete(home, true);
        }

        /// <summary>Starts the server stand-in on a free port with the test's data folder; gives its address.</summary>
        string StartServer()
        {
            var server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "stubs", "ServerStandIn.exe") + "\" --port 0 --data \"" + Path.Combine(home, "server") + "\"")
            { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            started.Add(server);
            string url = server.StandardOutput.ReadLine().Split(' ')[1];
            while (server.StandardOutput.ReadLine() != "ready") { }
            return url;
        }

        static string Resource(string node, string name, string latest, string updater, string type, string installPath) =>
            "<" + node + "><ResourceName Language=\"\">" + name + "</ResourceName><LatestVersion>" + latest + "</LatestVersion><UpdaterFilePath>" + updater +
            "</UpdaterFilePath><LatestFileInfoList><LatestFileInfo><ResourceFileType>" + type + "</ResourceFileType><InstallPath>" + installPath +
            "</InstallPath><LatestVersion>" + latest + "</LatestVersion></LatestFileInfo></LatestFileInfoList></" + node + ">";

        static readonly string Firmware = "<FirmwareResource><MibNameList>XX-9,SP-*</MibNameList><LatestVersion>1.30</LatestVersion><UpdaterFilePath>Firmware/SP.exe</UpdaterFilePath></FirmwareResource>";

        /// <summary>The panel as UpdateComponent.Initialize sets it up, with one registered SP-1 (firmware 1.20).</summary>
        UpdatePanel CreatePanel(string serverUrl)
        {
            panel = new UpdatePanel();
            panel.PanelStatus = new UpdatePanelStatus();
            panel.PanelController = new UpdatePanelController(panel) { Edition = BranoZaEdition.EndUser, DeviceSeriesDirectory = new DeviceSeriesDirectory() };
            panel.ApplicationDataPath = Path.Combine(home, "appdata");
            var serverResource = new ServerResource();
            serverResource.ResourceUpdater.DefaultServer = serverUrl;
            panel.ServerResource = serverResource;
            var devices = new CombinedDeviceInfoList();
            var document = new XmlDocument();
            document.LoadXml("<CombinedDeviceInfoList><CombinedDeviceInfo NickName=\"Office SP-1\" SeriesName=\"StandIn\"><ConnectionSetting VerifyingDeviceType=\"Ethernet\" PortType=\"Ethernet\" IpAddress=\"127.0.0.5\"/>" +
                "<ModelInfo MibModelName=\"SP-1\" SerialNumber=\"SI000123\" FirmwareVersion=\"1.20\"/></CombinedDeviceInfo></CombinedDeviceInfoList>");
            devices.Load(document.DocumentElement);
            panel.CombinedDeviceInfoList = devices;
            panel.LanguageSettings = new LanguageSettings { CultureInfo = new CultureInfo("en") };
            panel.SetMenuOperationEnableHandler = menuStates.Add;
            panel.ContentStatusChanged += (s, e) => { lock (statuses) statuses.Add((OperationStatus)e.ContentStatus); };
            return panel;
        }

        DataGridView Grid => panel.Controls.OfType<DataGridView>().Single();
        Button RunUpdate => panel.Controls.OfType<Button>().Single();

        string[][] Rows() => Grid.Rows.Cast<DataGridViewRow>().Where(r => r.Visible).Select(r => r.Cells.Cast<DataGridViewCell>().Take(3).Select(c => (string)c.Value).ToArray()).ToArray();

        /// <summary>Selects the row named so and tells whether Run Update is offered for it (a newer version).</summary>
        bool Offered(string name)
        {
            Grid.CurrentCell = Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == name).Cells[0];
            return RunUpdate.Enabled;
        }

        [Fact]
        public void ListsInstalledProgramsAndDeviceFirmwareWithVersionsMarksNewerAndRefreshes()
        {
            string library = Path.Combine(home, "DocumentLibrary.xml");
            File.WriteAllText(library, "<DocumentLibrary Version=\"2.0.0.0\"/>");
            string list = "<UpdateResourceList>" + Firmware +
                Resource("ApplicationResource", "Welsalio BranoZa", "1.1.0.0", "Application/BranoZa/BranoZa_Updater.exe", "Exe", Path.Combine(Bin, "Welsalio BranoZa.exe")) +
                Resource("ApplicationResource", "Document Library", "2.0.0.0", "Application/Lib/Setup.exe", "Xml", library) +
                Resource("DriverResource", "Driver", "3.0.0.0", "Driver/Setup.exe", "Dll", Path.Combine(home, "missing.dll")) + "</UpdateResourceList>";
            File.WriteAllText(ListFile, list);
            CreatePanel(StartServer());

            panel.OnUpdateLatestInformation();

            Assert.Equal(new[] {
                new[] { "Welsalio BranoZa", "1.0.0", "1.1.0" },
                new[] { "Document Library", "2.0.0", "2.0.0" },
                new[] { "Office SP-1", "1.20", "1.30" } }, Rows());
            Assert.True(Offered("Welsalio BranoZa"));
            Assert.False(Offered("Document Library"));
            Assert.True(Offered("Office SP-1"));

            // A newer list on the server is downloaded and shown at the next update.
            File.WriteAllText(ListFile, list.Replace("<LatestVersion>2.0.0.0</LatestVersion>", "<LatestVersion>2.1.0.0</LatestVersion>"));
            File.SetLastWriteTimeUtc(ListFile, DateTime.UtcNow.AddMinutes(1));
            panel.OnUpdateLatestInformation();
            Assert.Equal(new[] { "Document Library", "2.0.0", "2.1.0" }, Rows()[1]);
            Assert.True(Offered("Document Library"));
        }

        [Fact]
        public void CommandLineCarriesTheDeviceAddressAndTheRestartOnce()
        {
            CreatePanel("http://127.0.0.1:1");
            var resources = new UpdateResourceList();
            resources.Load(XElement.Parse("<UpdateResourceList>" + Firmware + "</UpdateResourceList>"), UpdateResource.ResourceLocation.BranoZa);
            var devices = (CombinedDeviceInfoList)panel.CombinedDeviceInfoList;
            var row = new DataGridViewRow { Tag = devices[0] };

            Assert.Equal(" -i 127.0.0.5", panel.PanelController.MakeCommandLineArgs(row, resources[0], out bool exit));
            Assert.False(exit);
            devices[0].DeviceInfo.VerifyingDeviceType = Jaltavel.Device.VerifyingDeviceType.Usb;
            devices[0].DeviceInfo.UsbPortName = "USB001";
            Assert.Equal(" -u USB001", panel.PanelController.MakeCommandLineArgs(row, resources[0], out exit));

            // The program itself as a device update: one restart, in the panel's language.
            var self = new DeviceResource(UpdateResource.ResourceType.Device) { ResourceName = "Welsalio BranoZa" };
            string args = panel.PanelController.MakeCommandLineArgs(new DataGridViewRow(), self, out exit);
            Assert.True(exit);
            Assert.Equal("-silent -bootFileName \"" + Application.ExecutablePath + "\" -language en", args);
        }

        [Fact]
        public void StopEndsTheDownloadAndGivesTheMenusBack()
        {
            var slow = new HttpListener();
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            slow.Prefixes.Add(url + "/");
            slow.Start();
            var release = new ManualResetEvent(false);
            string list = "<UpdateResourceList>" + Resource("ApplicationResource", "BranoZaInit", "2.0.0.0", "Application/Init/InitUpdater.exe", "Exe", Path.Combine(Bin, "BranoZaInit.exe")) + "</UpdateResourceList>";
            // The list as a whole; the updater: half of it, then nothing until the test ends.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var context = slow.GetContext();
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            byte[] data = context.Request.Url.AbsolutePath.EndsWith(".xml") ? Encoding.UTF8.GetBytes(list) : new byte[1 << 20];
                            context.Response.Headers[HttpResponseHeader.LastModified] = DateTime.UtcNow.ToString("r");
                            context.Response.ContentLength64 = data.Length;
                            if (context.Request.HttpMethod == "GET")
                            {
                                bool whole = context.Request.Url.AbsolutePath.EndsWith(".xml");
                                context.Response.OutputStream.Write(data, 0, whole ? data.Length : data.Length / 2);
                                context.Response.OutputStream.Flush();
                                if (!whole) release.WaitOne();
                            }
                            try { context.Response.Close(); } catch (Exception) { }
                        });
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
            try
            {
                CreatePanel(url);
                panel.OnUpdateLatestInformation();
                Assert.True(Offered("BranoZaInit"));

                RunUpdate.PerformClick();
                Assert.Equal(new[] { false }, menuStates);
                Pump(() => { lock (statuses) return statuses.Any(s => s.State == DataTransferringState.ServerToPC && s.ProgressPercentage > 0); });
                panel.OperationCancelRequested();

                Pump(() => menuStates.Count == 2);
                Assert.True(menuStates[1]);
                Assert.True(RunUpdate.Enabled);
                lock (statuses) Assert.False(statuses.Last().IsBusy);
                Assert.Empty(Directory.GetFiles(Path.Combine(home, "appdata", "ResourceUpdater", "Application", "Init")));
            }
            finally
            {
                release.Set();
                slow.Close();
            }
        }

        /// <summary>Runs the panel's messages until the condition holds (30 s at most).</summary>
        static void Pump(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < 30000, "waited in vain");
                Application.DoEvents();
                Thread.Sleep(50);
            }
        }
    }

    /// <summary>
    /// The self-update from the program's start: the server stand-in's list (Welsalio BranoZa newer,
    /// with this build's updater), the program run from a copy of bin/ whose settings name it as
    /// installed there.
    /// </summary>
    [Collection("X display")]
    public class SelfUpdateTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(SelfUpdateTests).Assembly.CodeBase).LocalPath), ".."));
        readonly ServerRun run = new ServerRun();
        string App => Path.Combine(run.Home, "app");
        string Downloaded => Path.Combine(run.AppData, "ResourceUpdater", "Application", "BranoZa", "BranoZa_Updater.exe");

        public SelfUpdateTests()
        {
            // Copies instead of links, so the updater writes into the test's folder only.
            foreach (string file in Directory.GetFiles(App, "*", SearchOption.AllDirectories).Where(f => !f.Contains("Welsalio BranoZa.exe")))
            {
                File.Delete(file);
                File.Copy(Path.Combine(Bin, file.Substring(App.Length + 1)), file);
            }
            Directory.CreateDirectory(run.AppData);
            File.WriteAllText(Path.Combine(run.AppData, "Welsalio BranoZa.settings"), "<BranoZa><InstallPath>" + App + "</InstallPath></BranoZa>");
            Directory.CreateDirectory(Path.Combine(App, "Help", "en"));
            File.WriteAllText(Path.Combine(App, "Help", "en", "Welsalio BranoZa.chm"), "old");
        }

        /// <summary>The processes of this test's home that run Welsalio BranoZa.exe (or the updater, which names it).</summary>
        Process[] Programs() => Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(id => id.All(char.IsDigit))
            .Where(id => { try { return File.ReadAllText("/proc/" + id + "/cmdline").Contains("Welsalio BranoZa.exe") && File.ReadAllText("/proc/" + id + "/environ").Contains(run.Home); } catch (Exception) { return false; } })
            .Select(id => Process.GetProcessById(int.Parse(id))).ToArray();

        public void Dispose()
        {
            foreach (Process process in Programs())
                process.Kill();
            // The updater's device folder is named with a backslash, which Mono's IO map hides.
            Process.Start("rm", "-rf \"" + run.Home + "\"").WaitForExit();
            Directory.CreateDirectory(run.Home);
            run.Dispose();
        }

        /// <summary>Opens the update panel, clicks Run Update (the selected first row, the program) and
        /// gives the OK of the question (OK / Cancel) that comes before the download.</summary>
        string RunUpdateAsks()
        {
            // The update panel's button in the stack panel (wherever its order puts it).
            for (int slot = 0; ServerRun.Windows("^Run Update$").Length == 0; slot++)
            {
                Assert.True(slot < 16, "no update panel");
                ServerRun.Click(run.MainWindow, 80, 56 + 40 * (slot % 8));   // each slot twice: a click can be lost
                Thread.Sleep(1000);
            }
            ServerRun.Click(ServerRun.Windows("^Run Update$").First(), 10, 10);
            string ok = ServerRun.Until(() => ServerRun.Windows("^OK$").FirstOrDefault());
            Assert.NotEmpty(ServerRun.Windows("^Cancel$"));
            return ok;
        }

        [Fact]
        public void KeptListIsListedAtStartWithoutTheServer()
        {
            // The list and the server resource an earlier run downloaded; no server runs.
            Directory.CreateDirectory(Path.Combine(run.AppData, "ResourceUpdater"));
            File.Copy(Path.Combine(Bin, "stubs", "Public", "ResourceUpdater", "UpdateResourceInfo.xml"), Path.Combine(run.AppData, "ResourceUpdater", "UpdateResourceInfo.xml"));
            XElement resource = XElement.Load(Path.Combine(Bin, "stubs", "ServerResource.xml"));
            resource.SetAttributeValue("DefaultServer", run.Url);
            resource.Save(Path.Combine(run.AppData, "ServerResource.xml"));
            run.StartApp();
            ServerRun.Click(RunUpdateAsks(), 10, 10);
            // The updater cannot be downloaded: the program stays, Run Update asks again and the menus work.
            ServerRun.Until(() => ServerRun.Windows("^OK$").Length == 0);
            RunUpdateAsks();
            ServerRun.Press("Cancel");
            run.Menu(125, 0);
            Assert.NotNull(ServerRun.Until(() => ServerRun.Windows("^Welsalio ID Login$").FirstOrDefault()));
            Assert.False(run.App.HasExited);
        }

        [Fact]
        public void UpdateAsksToExitRunsTheUpdaterAndTheRestartedProgramDeletesTheDownload()
        {
            run.StartServer();
            run.StartApp();
            // The list is in, with the release note of its first row, the program (selected).
            run.PressF5(() => File.Exists(Path.Combine(Path.GetDirectoryName(Downloaded), "ReleaseNote_en.txt")));
            Thread.Sleep(1000);
            string ok = RunUpdateAsks();
            Assert.False(File.Exists(Downloaded));
            ServerRun.Click(ok, 10, 10);

            Assert.True(run.App.WaitForExit(60000), "the program exits");
            Jaltavel.RcfCodec.Rcf.Decode(Path.Combine(run.AppData, "Component.Update.settingsc"), out byte[] status, out string name);
            Assert.Contains("<DeleteFileListAtStartUp>" + Downloaded + "</DeleteFileListAtStartUp>", Encoding.UTF8.GetString(status));
            // The updater replaced the files in place and started the program again, which deleted the download.
            ServerRun.Until(() => File.ReadAllText(Path.Combine(App, "Help", "en", "Welsalio BranoZa.chm")) == "");
            ServerRun.Until(() => Programs().Count(p => !File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("BranoZa_Updater")) == 1);
            ServerRun.Until(() => !File.Exists(Downloaded));
        }
    }
}
