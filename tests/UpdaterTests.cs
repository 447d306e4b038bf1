using System;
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
    /// Runs the updater (bin/BranoZa_Updater.exe) as the README does, on the test's X display, and
    /// drives it with xdotool. Each test has its own home folder, which is also the working folder,
    /// and an install folder in it.
    /// </summary>
    [Collection("X display")]
    public class UpdaterTests : IDisposable
    {
        /// <summary>
        /// CodeBase is a URI, so LocalPath turns it into a file path; the binaries are one folder
        /// above the test assembly's folder.
        /// </summary>
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(UpdaterTests).Assembly.CodeBase).LocalPath), ".."));
        readonly string home = Path.Combine(Path.GetTempPath(), "branoza-updater-" + Guid.NewGuid().ToString("N"));
        readonly string install;
        Process updater, program;

        string InstalledExe => Path.Combine(install, "Welsalio BranoZa.exe");

        public UpdaterTests()
        {
            install = Path.Combine(home, "inst");
            Directory.CreateDirectory(install);
        }

        public void Dispose()
        {
            // The program the updater restarts is not a Process this class started, so it is found
            // through /proc as well, or it would outlive the test.
            foreach (Process process in StartedFromInstall().Concat(new[] { updater, program }).Where(p => p != null && !p.HasExited))
            {
                process.Kill();
                process.WaitForExit();
            }
            Output("rm", "-rf " + home); // the device folder is named with a backslash, which Mono's IO map hides
        }

        Process Run(string exe, string args, string language = "C")
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + args) { UseShellExecute = false, WorkingDirectory = home };
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            // Mono's IO map makes the updater's Windows-style paths (backslashes, any letter case)
            // resolve on this file system.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            // LC_ALL overrides LANG, so both are set or a language left in the environment could
            // win.
            info.EnvironmentVariables["LANG"] = info.EnvironmentVariables["LC_ALL"] = language;
            return Process.Start(info);
        }

        void StartUpdater(string args, string language = "C") => updater = Run(Path.Combine(Bin, "BranoZa_Updater.exe"), args, language);

        /// <summary>The processes running Welsalio BranoZa.exe from the install folder.</summary>
        Process[] StartedFromInstall() => Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(id => id.All(char.IsDigit))
            .Where(id => { try { return File.ReadAllText("/proc/" + id + "/cmdline").Contains(InstalledExe); } catch (IOException) { return false; } })
            .Select(id => Process.GetProcessById(int.Parse(id))).ToArray();

        static string Output(string file, string args) => ServerRun.Output(file, args);

        /// <summary>The shown windows whose name (read as UTF-8) matches, waiting up to 30 s for one.</summary>
        static string[] Windows(string namePattern, int timeoutMs = 30000)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                string[] shown = Output("xdotool", "search --onlyvisible --name .").Split('\n');
                // xwininfo gives ids in hex and xdotool in decimal, e.g. 0x1a00003 becomes
                // 27262979, so only windows xdotool sees as shown are kept.
                string[] windows = Regex.Matches(Output("xwininfo", "-root -tree"), "^\\s*0x([0-9a-f]+) \"([^\"]*)\"", RegexOptions.Multiline).Cast<Match>()
                    .Where(m => Regex.IsMatch(m.Groups[2].Value, namePattern))
                    .Select(m => Convert.ToInt64(m.Groups[1].Value, 16).ToString()).Where(shown.Contains).ToArray();
                // Gives an empty result at the timeout instead of throwing; a timeout of 0 makes a
                // single check.
                if (windows.Length > 0 || watch.ElapsedMilliseconds > timeoutMs)
                    return windows;
                Thread.Sleep(300);
            } while (true);
        }

        static void Click(string window, int x, int y) => ServerRun.Click(window, x, y);

        void AssertUpdaterEnds()
        {
            Assert.True(updater.WaitForExit(60000), "the updater ends");
            Assert.Equal(0, updater.ExitCode);
        }

        void AssertCarriedFilesIn(params string[] files)
        {
            foreach (string file in files)
                Assert.Equal(File.ReadAllBytes(Path.Combine(Bin, file)), File.ReadAllBytes(Path.Combine(install, file)));
        }

        [Fact]
        public void InteractiveUpdateInstallsIntoTheChosenFolderInTheSystemLanguage()
        {
            StartUpdater("", "ja_JP.UTF-8");
            string update = Windows("^更新$").First();

            // The folder dialog: expand Personal (the home folder), pick its one folder, OK.
            Click(Windows("^\\.\\.\\.$").First(), 10, 10);
            string dialog = Windows("^Browse For Folder$").First();
            // The pauses give the tree time to fill before the next click, whose coordinates
            // depend on the dialog's layout.
            Thread.Sleep(2000);
            Click(dialog, 45, 86);
            Thread.Sleep(2000);
            Click(dialog, 104, 102);
            Click(Windows("^OK$").First(), 10, 10);
            Thread.Sleep(1000);
            Click(update, 10, 10);

            Assert.NotEmpty(Windows("^更新中$"));
            AssertUpdaterEnds();
            AssertCarriedFilesIn("Welsalio BranoZa.exe", "BranoZa.Components.Core.dll", "Language/WelsalioBranoZa.ja.resources");
            Assert.True(File.Exists(Path.Combine(install, "Components", "BranoZa.Components.Update.dll")));
            Assert.True(File.Exists(Path.Combine(install, "Help", "en", "Welsalio BranoZa.chm")));

            program = Run(InstalledExe, "");
            Assert.NotEmpty(Windows("^Welsalio BranoZa$"));
        }

        [Fact]
        public void SilentUpdateReplacesTheFilesInPlaceAndStartsWelsalioBranoZaAgain()
        {
            File.WriteAllText(InstalledExe, "old");

            StartUpdater("-silent -bootFileName \"" + InstalledExe + "\" -language en");

            Assert.NotEmpty(Windows("^Progressing\\.\\.\\.$"));
            // Silent mode must never show the interactive window, so one immediate check is
            // enough.
            Assert.Empty(Windows("^Update$", 0));
            AssertUpdaterEnds();
            AssertCarriedFilesIn("Welsalio BranoZa.exe", "Jaltavel.dll");
            Assert.NotEmpty(Windows("^Welsalio BranoZa$"));
            Assert.NotEmpty(StartedFromInstall());
        }

        [Fact]
        public void SilentUpdateThatCannotWriteAFileSaysSoAndEndsWithAnError()
        {
            File.WriteAllText(InstalledExe, "old");
            // An immutable flag makes the write fail even for the file's owner.
            Process.Start("chattr", "+i \"" + InstalledExe + "\"").WaitForExit();
            try
            {
                StartUpdater("-silent -bootFileName \"" + InstalledExe + "\" -language en");

                // The locked file stops the copy: its message, then the end, and the old program is not started.
                string ok = Windows("^OK$").First();
                // The click is repeated every 3 s until the updater exits or 60 s pass.
                Assert.True(SpinWait.SpinUntil(() => { Click(ok, 10, 10); return updater.WaitForExit(3000); }, 60000), "the updater ends");
                Assert.Equal(1, updater.ExitCode);
                Assert.Empty(StartedFromInstall());
            }
            finally
            {
                // The flag has to be cleared, or Dispose could not remove the home folder.
                Process.Start("chattr", "-i \"" + InstalledExe + "\"").WaitForExit();
            }
        }

        [Fact]
        public void CancelLeavesTheFolderAsItWas()
        {
            File.WriteAllText(InstalledExe, "old");
            // The install folder as Welsalio BranoZa's settings name it, encoded as the program keeps them.
            string plain = Path.Combine(home, "Welsalio BranoZa.settings");
            File.WriteAllText(plain, "<BranoZa><InstallPath>" + install + "</InstallPath></BranoZa>");
            string settings = Path.Combine(home, ".config", "Welsalio BranoZa", "Welsalio BranoZa.settingsc");
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            using (Stream encoded = Rcf.Encode(plain))
            using (FileStream file = File.Create(settings))
                encoded.CopyTo(file);

            StartUpdater("");
            // The folder read from the settings shows up as a window name; escaping keeps dots and
            // other characters in the path literal.
            Assert.NotEmpty(Windows("^" + Regex.Escape(install) + "$"));
            Click(Windows("^Cancel$").First(), 10, 10);

            AssertUpdaterEnds();
            // Cancel must leave only the one file written before the start.
            Assert.Equal(new[] { InstalledExe }, Directory.GetFileSystemEntries(install));
            Assert.Equal("old", File.ReadAllText(InstalledExe));
        }
    }
}
