using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// Starts the program as StartTests does (own home folder, trayer as the tray, xdotool), from a
    /// copy of bin/ whose .config points the installation-ID publish server at the server stand-in,
    /// which runs on a free port with its own data folder. Programs find the test's own tools
    /// (such as a stand-in for the desktop's opener) in the home folder's bin/ first.
    /// </summary>
    public class ServerRun : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(ServerRun).Assembly.CodeBase).LocalPath), ".."));
        public readonly string Home = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));
        public string AppData => Path.Combine(Home, ".config", "Welsalio BranoZa");
        public string Data => Path.Combine(Home, "server");
        public readonly int Port;
        public string Url => "http://127.0.0.1:" + Port;
        readonly List<Process> started = new List<Process>();
        public Process App;
        public string MainWindow;
        /// <summary>The requests the stand-in has had ("POST /path?query").</summary>
        public readonly List<string> Requests = new List<string>();

        [DllImport("libc")] static extern int symlink(string target, string link);

        public ServerRun()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The exe and its .config are copied (Mono finds the .config beside the exe's real
            // path); the rest is linked, the device descriptions (Device/<series>) as well.
            string app = Path.Combine(Home, "app");
            foreach (string dir in new[] { Bin, Path.Combine(Bin, "Language"), Path.Combine(Bin, "Components") }.Concat(Directory.GetDirectories(Path.Combine(Bin, "Device"))).Where(Directory.Exists))
            {
                string to = Path.Combine(app, dir.Substring(Bin.Length).TrimStart('/'));
                Directory.CreateDirectory(to);
                foreach (string file in Directory.GetFiles(dir).Where(f => !f.Contains("Welsalio BranoZa.exe")))
                    symlink(file, Path.Combine(to, Path.GetFileName(file)));
            }
            File.Copy(Path.Combine(Bin, "Welsalio BranoZa.exe"), Path.Combine(app, "Welsalio BranoZa.exe"));
            File.WriteAllText(Path.Combine(app, "Welsalio BranoZa.exe.config"), File.ReadAllText(Path.Combine(Bin, "Welsalio BranoZa.exe.config")).Replace("http://127.0.0.1:8780", Url));
            Directory.CreateDirectory(Data);
            Run("trayer", "--edge top --align left --widthtype pixel --width 200 --height 24 --transparent false", Bin);
            Thread.Sleep(1500);
        }

        public void Dispose()
        {
            foreach (var process in started.Where(p => !p.HasExited))
                process.Kill();
            Directory.Delete(Home, true);
        }

        Process Run(string file, string args, string folder, bool input = false)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = folder, RedirectStandardOutput = true, RedirectStandardInput = input };
            info.EnvironmentVariables["HOME"] = Home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(Home, ".config");
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            info.EnvironmentVariables["PATH"] = Path.Combine(Home, "bin") + ":" + Environment.GetEnvironmentVariable("PATH");
            var process = Process.Start(info);
            started.Add(process);
            return process;
        }

        /// <summary>Starts the server stand-in on the port the program's .config names.</summary>
        public void StartServer()
        {
            var server = Run("mono", "\"" + Path.Combine(Bin, "stubs", "ServerStandIn.exe") + "\" --port " + Port + " --data \"" + Data + "\"", Home, true);
            while (server.StandardOutput.ReadLine() != "ready") { }
            new Thread(() => { for (string line; (line = server.StandardOutput.ReadLine()) != null;) lock (Requests) Requests.Add(line); }) { IsBackground = true }.Start();
        }

        /// <summary>Starts the program and waits for its main window (the Silverlight dialog cancelled).</summary>
        public void StartApp(string cancel = "^Cancel$")
        {
            App = Run("mono", "\"Welsalio BranoZa.exe\"", Path.Combine(Home, "app"));
            Click(Until(() => Windows(cancel).FirstOrDefault()), 10, 10);
            MainWindow = Until(() => Windows("^Welsalio BranoZa$").FirstOrDefault(w => Xdotool("getwindowgeometry " + w).Contains("Geometry: 9")));
            Thread.Sleep(1500);
        }

        /// <summary>File menu, "Update Latest Information".</summary>
        public void UpdateFromMenu() => Menu(30, 0);

        /// <summary>Picks an item of the main menu whose title is at x (File 30, Tools 125; Tools' items are
        /// counted from Log In…, below Device Settings and its separator).</summary>
        public void Menu(int x, int item)
        {
            Click(MainWindow, x, 12);
            Thread.Sleep(1000);
            Click(MainWindow, x + 45, x == 30 ? 37 : 66 + 22 * item);
        }

        public int CountRequests(string path) { lock (Requests) return Requests.Count(r => r.Contains(path)); }

        /// <summary>Exits the program from the tray menu (its last item); tells whether it ended in time.</summary>
        public bool ExitFromTray()
        {
            Xdotool("mousemove 12 12 click 3");
            Thread.Sleep(800);
            Xdotool("mousemove 55 53 click 1");
            return App.WaitForExit(30000);
        }

        /// <summary>Clicks the shown window (a button, a link) with that name, the newest where several
        /// have it (a dialog's Log In over the status strip's).</summary>
        public static void Press(string name) => Click(Until(() => Windows("^" + name + "$").OrderBy(long.Parse).LastOrDefault()), 5, 5);

        /// <summary>Clicks into a text box at x, y of a window and types the text there, until the box (named by its text) shows it.</summary>
        public static void Type(string window, int x, int y, string text)
        {
            for (int attempt = 0; attempt < 3; attempt++)
            {
                Click(window, x, y);
                Xdotool("key ctrl+a BackSpace");
                Xdotool("type --delay 20 \"" + text + "\"");
                Thread.Sleep(300);
                if (text == "" || Windows("^" + System.Text.RegularExpressions.Regex.Escape(text) + "$").Length > 0)
                    return;
            }
        }

        /// <summary>Presses F5 until the update brings what it must (a key can come before the window
        /// takes it; the last wait fails as Until does).</summary>
        public void PressF5(Func<bool> done)
        {
            for (int i = 0; ; i++)
            {
                Click(MainWindow, 500, 300);
                Xdotool("key F5");
                if (i == 2)
                {
                    Until(done);
                    return;
                }
                if (SpinWait.SpinUntil(() => { try { return done(); } catch (Exception) { return false; } }, 30000))
                    return;
            }
        }

        /// <summary>Runs a program for its output. A window query (an xdotool search, xwininfo) that a
        /// closing window cut short (they end at the X error) is made again.</summary>
        public static string Output(string file, string args)
        {
            bool query = file == "xwininfo" || args.StartsWith("search");
            for (int attempt = 0; ; attempt++)
                using (var process = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, StandardOutputEncoding = Encoding.UTF8 }))
                {
                    var error = process.StandardError.ReadToEndAsync();
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    if (attempt == 4 || !query || !error.Result.Contains("X Error"))
                        return output.Trim();
                }
        }

        public static string Xdotool(string args) => Output("xdotool", args);

        public static string[] Windows(string namePattern) => Xdotool("search --onlyvisible --name \"" + namePattern + "\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

        /// <summary>Moves the pointer into the window, then clicks, then lets Mono move the focus (it takes what comes at once for the old place).</summary>
        public static void Click(string window, int x, int y)
        {
            Xdotool("mousemove --window " + window + " " + x + " " + y);
            Thread.Sleep(200);
            Xdotool("click 1");
            Thread.Sleep(300);
        }

        /// <summary>Waits up to 30 s for a value that is not null (or not false), and returns it.</summary>
        public static T Until<T>(Func<T> value, int timeoutMs = 30000)
        {
            var watch = Stopwatch.StartNew();
            for (; ; Thread.Sleep(300))
            {
                T result = default(T);
                try { result = value(); } catch (Exception) { }
                if (!EqualityComparer<T>.Default.Equals(result, default(T)) || watch.ElapsedMilliseconds > timeoutMs)
                {
                    Assert.False(EqualityComparer<T>.Default.Equals(result, default(T)), "waited in vain");
                    return result;
                }
            }
        }

        /// <summary>The program's saved settings (plain XML).</summary>
        public string Settings()
        {
            string file = Path.Combine(AppData, "Welsalio BranoZa.settingsc");
            if (!File.Exists(file))
                return "";
            Rcf.Decode(file, out byte[] data, out string name);
            return Encoding.UTF8.GetString(data);
        }
    }
}
