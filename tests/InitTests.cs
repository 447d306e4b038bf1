using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// Starts BranoZaInit.exe as the README does, on the test's X display, over the data that a run
    /// of Welsalio BranoZa leaves, and answers its dialogs with xdotool. Each test has its own home
    /// folder. A message box's text is read as Mono's message box copies it on Ctrl+C.
    /// </summary>
    [Collection("X display")]
    public class InitTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(InitTests).Assembly.CodeBase).LocalPath), ".."));
        /// <summary>
        /// A fresh GUID per instance gives each test its own HOME, since xUnit creates an instance
        /// per test.
        /// </summary>
        readonly string home = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));
        readonly List<Process> processes = new List<Process>();

        /// <summary>
        /// Under the XDG_CONFIG_HOME that Run sets, so both programs find their data here.
        /// </summary>
        string DataFolder => Path.Combine(home, ".config", "Welsalio BranoZa");
        string SettingsFile => Path.Combine(DataFolder, "Welsalio BranoZa.settingsc");

        public InitTests()
        {
            Directory.CreateDirectory(DataFolder);
        }

        public void Dispose()
        {
            // Ends trayer and any program a failed assert left running before home is deleted.
            foreach (var process in processes.Where(p => !p.HasExited))
                process.Kill();
            Directory.Delete(home, true);
        }

        /// <summary>
        /// The settings file (in Japanese, the window moved), ServerResource.xml, a device's history
        /// and the History component's settings naming its Silverlight storage.
        /// </summary>
        void LeaveData()
        {
            // The storage lies outside the data folder. Initializing removes it all the same, as
            // the folder is named in Component.History.settings.
            string storage = Path.Combine(home, "IsolatedStorage", "History");
            Directory.CreateDirectory(storage);
            File.WriteAllText(Path.Combine(storage, "History.dat"), "history");
            File.WriteAllText(Path.Combine(DataFolder, "Component.History.settings"),
                "<HistoryComponent><HistoryPanelStatus><SilverlightStorageDirectory><Folder Name=\"History\">" + storage + "</Folder></SilverlightStorageDirectory></HistoryPanelStatus></HistoryComponent>");
            // Written outside the data folder and deleted once encoded, so only the encoded
            // settings file is left.
            string plain = Path.Combine(home, "Welsalio BranoZa.settings");
            // CultureInfo ja makes the init's messages Japanese. MainFormBounds must not come back
            // after init. The root attributes and the login Id must be kept.
            File.WriteAllText(plain, "<?xml version=\"1.0\" encoding=\"utf-8\"?><BranoZa Version=\"1.0.0.0\" Edition=\"EndUser\"><InstallPath>" + Bin + "</InstallPath>"
                + "<ApplicationStatus><MainFormBounds>150,120,960,640</MainFormBounds></ApplicationStatus>"
                + "<ApplicationSettings><WelsalioIdLoginSettings><Id>someone@example.com</Id><MemorizeId>True</MemorizeId></WelsalioIdLoginSettings></ApplicationSettings>"
                + "<Preference><LanguageSettings><CultureInfo>ja</CultureInfo></LanguageSettings></Preference></BranoZa>");
            using (Stream encoded = Rcf.Encode(plain))
            using (FileStream file = File.Create(SettingsFile))
                encoded.CopyTo(file);
            File.Delete(plain);
            File.WriteAllText(Path.Combine(DataFolder, "ServerResource.xml"), "<ServerResource />");
            Directory.CreateDirectory(Path.Combine(DataFolder, "DeviceHistory", "Printer_0001"));
            File.WriteAllText(Path.Combine(DataFolder, "DeviceHistory", "Printer_0001", "InkStatus.xml"), "<InkStatus />");
        }

        /// <summary>
        /// Path and Base64 content of every file under home, sorted by path. Two snapshots differ
        /// when a file is added, removed or changed, binary ones included.
        /// </summary>
        string[] DataFiles() => Directory.GetFiles(home, "*", SearchOption.AllDirectories).OrderBy(f => f)
            .Select(f => f + ":" + Convert.ToBase64String(File.ReadAllBytes(f))).ToArray();

        static string Decode(string file)
        {
            Rcf.Decode(file, out byte[] data, out string name);
            return Encoding.UTF8.GetString(data);
        }

        Process Run(string file, string args)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            // MONO_IOMAP=all lets Mono resolve paths regardless of letter case and backslashes.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            var process = Process.Start(info);
            processes.Add(process);
            return process;
        }

        static string Xdotool(string args)
        {
            using (var process = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output.Trim();
            }
        }

        /// <summary>The first window whose name matches the pattern and whose geometry has the given text, waiting up to 20 s.</summary>
        static string WaitForWindow(string namePattern, string geometry = "")
        {
            var watch = Stopwatch.StartNew();
            string window;
            // xdotool lists one window id per line and prints nothing when none matches. The
            // geometry text picks one among same-named windows. Contains("") is always true, so
            // the default takes the first visible match.
            while ((window = Xdotool("search --onlyvisible --name \"" + namePattern + "\"").Split('\n')
                .FirstOrDefault(w => w != "" && Xdotool("getwindowgeometry " + w).Contains(geometry))) == null && watch.ElapsedMilliseconds < 20000)
                Thread.Sleep(300);
            Assert.True(window != null, "a window named " + namePattern + " shows");
            return window;
        }

        static void Click(string window) => ServerRun.Click(window, 10, 10);

        /// <summary>The text of the message box with an OK button (caption, message and buttons).</summary>
        static string MessageText()
        {
            WaitForWindow("^OK$");
            string text = "";
            // Mono's copy puts "---" lines between caption, message and buttons. Text without them
            // means the copy has not landed yet. There are up to 20 tries, each with at least 600
            // ms of sleep.
            for (int i = 0; i < 20 && !text.Contains("---"); i++)
            {
                Thread.Sleep(300);
                Xdotool("windowfocus " + WaitForWindow("^BranoZaInit$"));
                Xdotool("key ctrl+c");
                Thread.Sleep(300);
                text = Clipboard.GetText();
            }
            return text;
        }

        /// <summary>Presses the message box's OK button; BranoZaInit then ends.</summary>
        static void CloseLastMessage(Process init)
        {
            Click(WaitForWindow("^OK$"));
            // The exit code is 0 after Yes, No and a failed initialization alike.
            Assert.True(init.WaitForExit(20000), "BranoZaInit ends");
            Assert.Equal(0, init.ExitCode);
        }

        [Fact]
        public void YesRemovesDataKeepsSettingsInItsLanguageThenWelsalioBranoZaStartsWithDefaultBounds()
        {
            LeaveData();
            Process init = Run("mono", "BranoZaInit.exe");
            Click(WaitForWindow("^Yes$"));
            Assert.Contains("Welsalio BranoZa を初期化しました。", MessageText());
            CloseLastMessage(init);

            // Only the encoded settings file remains in the data folder.
            Assert.Equal(new[] { SettingsFile }, Directory.GetFileSystemEntries(DataFolder));
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(home, "IsolatedStorage")));
            string xml = Decode(SettingsFile);
            Assert.Contains("<BranoZa Version=\"1.0.0.0\" Edition=\"EndUser\">", xml);
            Assert.Contains("<Id>someone@example.com</Id>", xml);
            Assert.DoesNotContain("ApplicationStatus", xml);
            Assert.DoesNotContain("Preference", xml);

            // A tray at the screen's top left, 200x24 px, where the program's icon shows for the
            // right click.
            Run("trayer", "--edge top --align left --widthtype pixel --width 200 --height 24 --transparent false");
            Thread.Sleep(1500);
            Process app = Run("mono", "\"Welsalio BranoZa.exe\"");
            Click(WaitForWindow("^Cancel$"));
            // Bounds were dropped, so the window opens at 100,100, not at the saved 150,120.
            Assert.Contains("Position: 100,100", Xdotool("getwindowgeometry " + WaitForWindow("^Welsalio BranoZa$", "Geometry: 9")));

            // Exit from the tray menu (its last item); the settings are saved again as read.
            Xdotool("mousemove 12 12 click 3");
            Thread.Sleep(800);
            Xdotool("mousemove 55 53 click 1");
            Assert.True(app.WaitForExit(20000), "Welsalio BranoZa ends");
            // Saving on exit keeps the Id the init left.
            Assert.Contains("<Id>someone@example.com</Id>", Decode(SettingsFile));
        }

        [Fact]
        public void NoChangesNothingAndShowsTheCancelMessage()
        {
            LeaveData();
            string[] before = DataFiles();
            Process init = Run("mono", "BranoZaInit.exe");
            Click(WaitForWindow("^No$"));
            Assert.Contains("初期化をキャンセルしました。", MessageText());
            CloseLastMessage(init);
            // No leaves every file unchanged, byte for byte.
            Assert.Equal(before, DataFiles());
        }

        [Fact]
        public void FileThatCannotBeDeletedShowsInitFailFormWithTheError()
        {
            string locked = Path.Combine(DataFolder, "ServerResource.xml");
            File.WriteAllText(locked, "<ServerResource />");
            // Setting the immutable flag needs root's capability. With it set, even the owner
            // cannot delete the file. No LeaveData here: this file is the only one in the data
            // folder.
            Process.Start("chattr", "+i \"" + locked + "\"").WaitForExit();
            try
            {
                Process init = Run("mono", "BranoZaInit.exe");
                Click(WaitForWindow("^Yes$"));
                WaitForWindow("^Welsalio BranoZa could not be initialized\\.$");
                // The error text shows as a window's name, so both the file name and "denied" must
                // appear in it.
                WaitForWindow("ServerResource\\.xml.* denied");
                CloseLastMessage(init);
                Assert.True(File.Exists(locked));
            }
            finally
            {
                // Clears the flag in finally so that Dispose's recursive delete can remove the
                // file even after a failed assert.
                Process.Start("chattr", "-i \"" + locked + "\"").WaitForExit();
            }
        }
    }
}
