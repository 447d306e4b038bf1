using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Cryptography;
using BranoZa.Components.Core.Status;
using BranoZa.Components.ProductInfo;
using BranoZa.Components.ProductInfo.Controllers;
using BranoZa.Components.ProductInfo.Views;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// The product information panel from the program's start against the server stand-in, with
    /// the printer stand-in's model registered; the desktop's opener is a script that notes what
    /// it is handed.
    /// </summary>
    [Collection("X display")]
    public class ProductInfoTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ProductInfoTests).Assembly.CodeBase).LocalPath), ".."));
        static readonly Color LinkColor = Color.FromArgb(0, 97, 174);
        readonly ServerRun run = new ServerRun();
        string App => Path.Combine(run.Home, "app");
        string Opened => Path.Combine(run.Home, "opened.txt");
        string Served(string file) => Path.Combine(run.Data, "Public", "ProductInfo", "DocumentLibrary", "Device", "StandIn", file);
        string Kept(string file) => Path.Combine(App, "Device", "StandIn", file);

        public ProductInfoTests()
        {
            Directory.CreateDirectory(Path.Combine(run.Home, "bin"));
            string opener = Path.Combine(run.Home, "bin", "xdg-open");
            File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" >> \"$HOME/opened.txt\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + opener + "\"").WaitForExit();
            Directory.CreateDirectory(run.AppData);
            File.WriteAllText(Path.Combine(run.AppData, "DeviceList.xml"), "<DeviceList><CombinedDeviceInfoList><CombinedDeviceInfo NickName=\"SP\" SeriesName=\"StandIn\"><ModelInfo LongModelName=\"StandIn Printer SP-1\" MibModelName=\"SP-1\" /></CombinedDeviceInfo></CombinedDeviceInfoList></DeviceList>");
        }

        public void Dispose() => run.Dispose();

        /// <summary>Starts the server and the program, updates the latest information and waits for the library's links.</summary>
        void Start(string cancel = "^Cancel$")
        {
            run.StartServer();
            run.StartApp(cancel);
            run.PressF5(() => LinkRows().Length > 0);
        }

        /// <summary>The main window's pixels.</summary>
        Bitmap Shot(out Point origin)
        {
            Match m = Regex.Match(ServerRun.Xdotool("getwindowgeometry " + run.MainWindow), "Position: (\\d+),(\\d+).*Geometry: (\\d+)x(\\d+)", RegexOptions.Singleline);
            origin = new Point(int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
            var shot = new Bitmap(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value));
            using (Graphics g = Graphics.FromImage(shot))
                g.CopyFromScreen(origin, Point.Empty, shot.Size);
            return shot;
        }

        /// <summary>Where the document links are (in the main window), top to bottom.</summary>
        Point[] LinkRows()
        {
            var points = new List<Point>();
            using (Bitmap shot = Shot(out Point origin))
                for (int y = 0; y < shot.Height; y++)
                    for (int x = 300; x < shot.Width; x++) // right of the panel buttons
                        if (shot.GetPixel(x, y).ToArgb() == LinkColor.ToArgb())
                        {
                            if (points.Count == 0 || y > points.Last().Y + 12)
                                points.Add(new Point(x, y));
                            break;
                        }
            return points.ToArray();
        }

        void ClickLink(int row) => ServerRun.Click(run.MainWindow, LinkRows()[row].X + 3, LinkRows()[row].Y + 2);

        string[] OpenedFiles() => File.Exists(Opened) ? File.ReadAllLines(Opened) : new string[0];

        /// <summary>The documents kept as new and unread (the "new" mark) in the panel's saved status.</summary>
        string[] NewDocuments()
        {
            XmlDocument settings = RcfCodecFile.LoadRcfOrPlain(Path.Combine(run.AppData, "Component.ProductInfo.settings"));
            return settings == null ? new string[0] : settings.SelectNodes("//UpdateTranslationInfo").Cast<XmlElement>()
                .Select(e => e.GetAttribute("Document") + "/" + e.GetAttribute("Language")).ToArray();
        }

        [Fact]
        public void PanelShowsTheLibraryInTheLanguageNarrowsToRegisteredDevicesAndMarksNewDocuments()
        {
            string plain = Path.Combine(run.Home, "settings.xml");
            File.WriteAllText(plain, "<BranoZa Edition=\"EndUser\"><Preference><LanguageSettings><CultureInfo>ja</CultureInfo></LanguageSettings></Preference></BranoZa>");
            using (Stream encoded = Rcf.Encode(plain))
            using (FileStream file = File.Create(Path.Combine(run.AppData, "Welsalio BranoZa.settingsc")))
                encoded.CopyTo(file);
            // The saved library has the manual at revision 9 and the help as served; the server's
            // manual is at revision 10, and the software tab is new.
            string library = File.ReadAllText(Path.Combine(Bin, "stubs", "Public", "ProductInfo", "DocumentLibrary", "DocumentLibrary.xml"));
            File.WriteAllText(Path.Combine(App, "DocumentLibrary.xml"), Regex.Replace(library, "<Tab>\\s*<TabNameList>\\s*<TabName Language=\"en\">Software.*</Tab>", "", RegexOptions.Singleline).Replace("<Revision>10</Revision>", "<Revision>9</Revision>"));
            File.SetLastWriteTime(Path.Combine(App, "DocumentLibrary.xml"), new DateTime(2014, 6, 15));

            // xdotool matches the name Mono gives X as WM_NAME: the UTF-8 bytes of "キャンセル" read as Latin-1.
            Start("^" + Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.UTF8.GetBytes("キャンセル")) + "$");

            // The panel redraws its links as the update ends: wait until all three show.
            ServerRun.Until(() => LinkRows().Length == 3);
            ServerRun.Until(() => NewDocuments().Contains("Welsalio BranoZa Guide/ja"));
            Assert.Contains("SP-1 User's Manual/ja", NewDocuments());
            Assert.DoesNotContain("SP-1 Help/ja", NewDocuments());

            // A click can be lost here: each is made again where nothing came of it.
            ServerRun.Click(run.MainWindow, 181, 39); // 登録機器のみ
            if (!SpinWait.SpinUntil(() => LinkRows().Length == 2, 15000))
                ServerRun.Click(run.MainWindow, 181, 39);
            ServerRun.Until(() => LinkRows().Length == 2);
            ClickLink(0);
            if (!SpinWait.SpinUntil(() => OpenedFiles().Length > 0, 15000))
                ClickLink(0);
            Assert.Equal(Kept("SP-1_Manual_ja.pdf"), ServerRun.Until(() => OpenedFiles().FirstOrDefault()));
            ServerRun.Until(() => !NewDocuments().Contains("SP-1 User's Manual/ja"));
        }

        [Fact]
        public void OpeningADocumentDownloadsItWhenNewerKeepsItAndOpensIt()
        {
            File.WriteAllText(Kept("SP-1_Manual_en.pdf"), "old");
            File.SetLastWriteTime(Kept("SP-1_Manual_en.pdf"), new DateTime(2014, 6, 15));
            Start();

            ClickLink(1);
            ServerRun.Until(() => OpenedFiles().Length == 1);
            Assert.Equal(Kept("SP-1_Manual_en.pdf"), OpenedFiles()[0]);
            Assert.Equal(File.ReadAllText(Served("SP-1_Manual_en.pdf")), File.ReadAllText(Kept("SP-1_Manual_en.pdf")));
            Assert.Equal(File.GetLastWriteTimeUtc(Served("SP-1_Manual_en.pdf")).ToString("s"), File.GetLastWriteTimeUtc(Kept("SP-1_Manual_en.pdf")).ToString("s"));

            // As new as the server's: kept as it is.
            File.WriteAllText(Kept("SP-1_Manual_en.pdf"), "kept");
            File.SetLastWriteTimeUtc(Kept("SP-1_Manual_en.pdf"), File.GetLastWriteTimeUtc(Served("SP-1_Manual_en.pdf")));
            ClickLink(1);
            ServerRun.Until(() => OpenedFiles().Length == 2);
            Assert.Equal("kept", File.ReadAllText(Kept("SP-1_Manual_en.pdf")));

            // A newer one on the server replaces it.
            File.WriteAllText(Served("SP-1_Manual_en.pdf"), "%PDF-1.4 revised");
            File.SetLastWriteTimeUtc(Served("SP-1_Manual_en.pdf"), DateTime.UtcNow.AddMinutes(1));
            ClickLink(1);
            ServerRun.Until(() => OpenedFiles().Length == 3);
            Assert.Equal("%PDF-1.4 revised", File.ReadAllText(Kept("SP-1_Manual_en.pdf")));

            // Compiled help goes to the opener too.
            ClickLink(2);
            Assert.Equal(Kept("SP-1_Help_en.chm"), ServerRun.Until(() => OpenedFiles().ElementAtOrDefault(3)));
        }

        [Fact]
        public void ADocumentTheServerLacksShowsNoContentAndLeavesTheSavedCopy()
        {
            File.WriteAllText(Kept("SP-1_Manual_en.pdf"), "saved");
            File.SetLastWriteTime(Kept("SP-1_Manual_en.pdf"), new DateTime(2014, 6, 15));
            Start();
            File.Delete(Served("SP-1_Manual_en.pdf"));
            File.Delete(Served("SP-1_Help_en.chm"));

            ClickLink(1);
            ServerRun.Until(() => OpenedFiles().Length == 1);
            Assert.Equal("saved", File.ReadAllText(Kept("SP-1_Manual_en.pdf")));

            // Nothing saved: the panel turns to the document view with its "no content" page.
            ClickLink(2);
            ServerRun.Until(() => LinkRows().Length == 0);
            Assert.False(File.Exists(Kept("SP-1_Help_en.chm")) || File.Exists(Kept("SP-1_Help_en.chm.download")));
            Assert.Single(OpenedFiles());
            ServerRun.Press("Back to the list");
            ServerRun.Until(() => LinkRows().Length == 3);
        }
    }

    /// <summary>The library's "new" rule as the panel joins it to the program's language.</summary>
    public class ProductInfoLibraryTests
    {
        [Fact]
        public void ATabHasNewDocumentsOnlyInTheCurrentLanguage()
        {
            string bin = Path.Combine(Path.GetDirectoryName(new Uri(typeof(ProductInfoLibraryTests).Assembly.CodeBase).LocalPath), "..");
            var library = new DocumentLibrary(Path.Combine(bin, "stubs", "Public", "ProductInfo", "DocumentLibrary", "DocumentLibrary.xml"));
            new ProductInfoPanelStatus().Apply(library, new[] { library.FindTranslation("Manuals", "StandIn", "DocLib StandIn.png", "SP-1 User's Manual", "ja") });
            string saved = ResourceService.CurrentLanguage;
            try
            {
                ResourceService.LoadLanguageResources("en");
                Assert.False(library.TabList[0].HasNewDocument);
                ResourceService.LoadLanguageResources("ja");
                Assert.True(library.TabList[0].HasNewDocument);
            }
            finally
            {
                ResourceService.LoadLanguageResources(saved);
            }
        }
    }

    /// <summary>The download rules the document jobs rest on, through the program's own classes.</summary>
    public class ProductInfoDownloadTests : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly string url;
        readonly string folder = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));

        public ProductInfoDownloadTests()
        {
            int port = new Random().Next(20000, 40000);
            url = "http://127.0.0.1:" + port + "/doc.pdf";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            listener.Close();
            Directory.Delete(folder, true);
        }

        HttpListenerContext Next()
        {
            try { return listener.GetContext(); }
            catch (HttpListenerException) { return null; } // closed
        }

        /// <summary>Answers each request with the document (padded to the length), the first one after the delay, with no Last-Modified.</summary>
        void Serve(int firstDelayMs, int length = 8)
        {
            new Thread(() =>
            {
                for (HttpListenerContext context; (context = Next()) != null;)
                {
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            Thread.Sleep(Interlocked.Exchange(ref firstDelayMs, 0));
                            byte[] data = Encoding.ASCII.GetBytes("%PDF-1.4".PadRight(length));
                            context.Response.ContentLength64 = data.Length;
                            for (int sent = 0; sent < data.Length; sent += 8192, Thread.Sleep(10))
                                context.Response.OutputStream.Write(data, sent, Math.Min(8192, data.Length - sent));
                            context.Response.Close();
                        }
                        catch (Exception) { } // the client went away
                    });
                }
            }) { IsBackground = true }.Start();
        }

        [Fact]
        public void DownloadIfModifiedKeepsTheFileWhenTheServerSendsNoLastModified()
        {
            Serve(0);
            string local = Path.Combine(folder, "doc.pdf");
            using (var client = new WebClientEx())
                Assert.True(client.DownloadFileIfModified(url, local));
            Assert.Equal("%PDF-1.4", File.ReadAllText(local));
        }

        [Fact]
        public void AFileAddressWithASpaceIsComparedByTheFilesTime()
        {
            string served = Path.Combine(folder, "served doc.pdf"), local = Path.Combine(folder, "doc.pdf");
            File.WriteAllText(served, "new");
            File.WriteAllText(local, "old");
            File.SetLastWriteTime(local, DateTime.Now.AddDays(-1));
            Assert.Equal(1, WebClientEx.CompareTime(new Uri(served).AbsoluteUri, local));
        }

        /// <summary>Runs the thread's messages (the completions come through the panel's thread, as on the program's UI thread) until the condition holds.</summary>
        static void Pump(Func<bool> until, int timeoutMs)
        {
            for (var watch = System.Diagnostics.Stopwatch.StartNew(); !until() && watch.ElapsedMilliseconds < timeoutMs; Thread.Sleep(50))
                System.Windows.Forms.Application.DoEvents();
        }

        [Fact]
        public void StopEndsADownloadAndTheNextOneRunsReportingItsProgress()
        {
            Serve(8000, 256 * 1024);
            string local = Path.Combine(folder, "doc.pdf");
            var panel = new ProductInfoPanel();
            var statuses = new List<OperationStatus>();
            panel.ContentStatusChanged += (s, e) => { lock (statuses) statuses.Add((OperationStatus)e.ContentStatus); };
            var controller = new ProductInfoPanelController { View = panel };
            controller.Initialize();

            // Stop (the panel hands it to its controller): the wait ends before the server answers,
            // and the download leaves no file.
            bool done = false;
            var watch = System.Diagnostics.Stopwatch.StartNew();
            controller.DownloadDocumentAsync(url, local, e => done = true);
            Thread.Sleep(500);
            controller.CancelDownloadDocumentAsync();
            Pump(() => done, 6000);
            Assert.True(done && watch.ElapsedMilliseconds < 8000, "Stop ends the wait");
            Pump(() => watch.ElapsedMilliseconds > 9500, 10000);
            Assert.False(File.Exists(local));

            done = false;
            controller.DownloadDocumentAsync(url, local, e => done = File.Exists(local));
            Pump(() => done, 20000);
            Assert.True(done, "the next download runs to its end");
            lock (statuses)
            {
                Assert.Contains(statuses, status => status.IsBusy && status.State == DataTransferringState.ServerToPC && status.ProgressPercentage > 0);
                Assert.False(statuses.Last().IsBusy);
            }
            Assert.Equal(-1, OperationStatus.BusyServerToPC.ProgressPercentage);
        }
    }
}
