using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// Starts "Welsalio BranoZa.exe" as the README does, on the test's X display with a tray
    /// (trayer) at the top left, and drives it with xdotool. Each test has its own home folder.
    /// </summary>
    [Collection("X display")]
    public partial class StartTests : IDisposable
    {
        static readonly string Bin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(StartTests).Assembly.CodeBase).LocalPath), ".."));
        readonly string home = Path.Combine(Path.GetTempPath(), "branoza-" + Guid.NewGuid().ToString("N"));
        readonly Process tray;
        Process app;

        string SettingsFile => Path.Combine(home, ".config", "Welsalio BranoZa", "Welsalio BranoZa.settingsc");

        public StartTests()
        {
            Directory.CreateDirectory(home);
            // The tray sits at the top left, 200 by 24 pixels, so the icon lies near 12,12.
            tray = Run("trayer", "--edge top --align left --widthtype pixel --width 200 --height 24 --transparent false");
            Thread.Sleep(1500);
        }

        public void Dispose()
        {
            // The processes are stopped before the home folder is deleted.
            foreach (var process in new[] { app, tray }.Where(p => p != null && !p.HasExited))
                process.Kill();
            Directory.Delete(home, true);
        }

        Process Run(string file, string args)
        {
            var info = new ProcessStartInfo(file, args) { UseShellExecute = false, WorkingDirectory = Bin, RedirectStandardOutput = true };
            // HOME and XDG_CONFIG_HOME point into the test's own folder, which is where
            // SettingsFile is looked for.
            info.EnvironmentVariables["HOME"] = home;
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
            // Lets Mono match Windows-style paths regardless of case and backslashes.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(info);
        }

        void StartApp(string args = "")
        {
            app = Run("mono", "\"Welsalio BranoZa.exe\" " + args);
        }

        /// <summary>Waits until the main window exists, shown or not, and the tray icon is docked.</summary>
        void WaitUntilStarted()
        {
            // Hidden windows count, since a minimized start shows none.
            Assert.NotEmpty(WaitForWindows("^Welsalio BranoZa$", false));
            Thread.Sleep(3000);
        }

        static string Xdotool(string args) => ServerRun.Xdotool(args);

        static string Output(string file, string args) => ServerRun.Output(file, args);

        /// <summary>The (visible) windows whose name matches the pattern, waiting up to 20 s for one.</summary>
        static string[] WaitForWindows(string namePattern, bool visible = true, int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            do
            {
                // xwininfo gives the names as UTF-8; xdotool tells which windows are mapped.
                string[] shown = Xdotool("search --onlyvisible --name .").Split('\n');
                // xwininfo lists ids in hex. They are turned into decimal to match xdotool's ids.
                string[] windows = Regex.Matches(Output("xwininfo", "-root -tree"), "^\\s*0x([0-9a-f]+) \"([^\"]*)\"", RegexOptions.Multiline).Cast<Match>()
                    .Where(m => Regex.IsMatch(m.Groups[2].Value, namePattern))
                    .Select(m => Convert.ToInt64(m.Groups[1].Value, 16).ToString())
                    .Where(id => !visible || shown.Contains(id)).ToArray();
                // A timeout of 0 makes a single pass.
                if (windows.Length > 0 || watch.ElapsedMilliseconds > timeoutMs)
                    return windows;
                Thread.Sleep(300);
            } while (true);
        }

        /// <summary>The main window, waiting up to the timeout for it (it has its name before its size).</summary>
        static string MainWindow(int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            for (; ; Thread.Sleep(300))
            {
                // The splash has the same name at 400x240. Only a window whose geometry starts
                // with 9 is taken as the main window.
                string main = WaitForWindows("^Welsalio BranoZa$", true, 0).FirstOrDefault(w => Xdotool("getwindowgeometry " + w).Contains("Geometry: 9"));
                if (main != null || watch.ElapsedMilliseconds > timeoutMs)
                    return main;
            }
        }

        static void Click(string window, int x, int y) => ServerRun.Click(window, x, y);

        /// <summary>Right-clicks the tray icon and picks Open (first item) or Exit (last item).</summary>
        static void TrayMenu(bool exit)
        {
            Xdotool("mousemove 12 12 click 3");
            // Gives the menu time to appear before the item is clicked.
            Thread.Sleep(800);
            Xdotool("mousemove " + (exit ? "55 53" : "55 23") + " click 1");
        }

        void CancelSilverlightDialog()
        {
            string cancel = WaitForWindows("^Cancel$|^キャンセル$").First();
            Click(cancel, 10, 10);
        }

        /// <summary>Exits from the tray; with closingMessage, a window shows over the shown main window meanwhile.</summary>
        void ExitFromTray(bool closingMessage = false)
        {
            Match m = Regex.Match(closingMessage ? Xdotool("getwindowgeometry " + MainWindow(0)) : "", "Position: (\\d+),(\\d+).*Geometry: (\\d+)x(\\d+)", RegexOptions.Singleline);
            // Without closingMessage the regex fails on the empty text and all four values are 0.
            // The check below then passes on the flag alone.
            int[] main = Enumerable.Range(1, 4).Select(i => m.Success ? int.Parse(m.Groups[i].Value) : 0).ToArray();
            // The watch starts before the menu is used, so no window mapped during exit goes
            // unseen.
            IntPtr display = X11.WatchMaps();
            TrayMenu(exit: true);
            Rectangle[] shown = X11.MappedBounds(display, () => !app.HasExited);
            Assert.True(!closingMessage || shown.Any(new Rectangle(main[0], main[1], main[2], main[3]).Contains), "the closing message shows over the main window");
            Assert.True(app.WaitForExit(20000), "the program ends");
            Assert.Equal(0, app.ExitCode);
        }

        [Fact]
        public void StartShowsSplashThenSilverlightDialogThenMainWindow()
        {
            StartApp();

            string cancel = WaitForWindows("^Cancel$").First();
            Assert.Contains(WaitForWindows("^Welsalio BranoZa$"), w => Xdotool("getwindowgeometry " + w).Contains("Geometry: 400x240"));
            // While the dialog is up, only the splash carries the main window's name.
            Assert.Null(MainWindow(0));
            Click(cancel, 10, 10);

            Assert.NotNull(MainWindow());
            ExitFromTray();
        }

        [Fact]
        public void MinimizedStartsInTrayAndTrayOpensHidesAndExits()
        {
            StartApp("-minimized");
            WaitUntilStarted();
            // A minimized start shows neither the main window nor the dialog.
            Assert.Empty(WaitForWindows("^Welsalio BranoZa$|^Cancel$", true, 0));

            TrayMenu(exit: false);
            string main = MainWindow();
            Assert.NotNull(main);

            X11.Close(main);
            Thread.Sleep(2000);
            Assert.Null(MainWindow(0));
            // The window was asked to close as a window manager would.
            Assert.False(app.HasExited, "closing the window keeps the program in the tray");

            ExitFromTray();
        }

        [Fact]
        public void ExitSavesEncodedSettingsAndNextStartRestoresBounds()
        {
            StartApp("-minimized");
            WaitUntilStarted();
            TrayMenu(exit: false);
            Xdotool("windowmove " + MainWindow() + " 150 120");
            Thread.Sleep(1000);
            ExitFromTray(closingMessage: true);

            Rcf.Decode(SettingsFile, out byte[] data, out string name);
            string xml = Encoding.UTF8.GetString(data);
            // The saved bounds begin with the moved position.
            Assert.Contains("<MainFormBounds>150,120,", xml);

            StartApp();
            CancelSilverlightDialog();
            Assert.Contains("Position: 150,120", Xdotool("getwindowgeometry " + MainWindow()));
            ExitFromTray();
        }

        [Fact]
        public void StartsInTheSavedLanguage()
        {
            string plain = Path.Combine(home, "Welsalio BranoZa.settings");
            File.WriteAllText(plain, "<BranoZa Edition=\"EndUser\"><Preference><LanguageSettings><CultureInfo>ja</CultureInfo></LanguageSettings></Preference></BranoZa>");
            Directory.CreateDirectory(Path.GetDirectoryName(SettingsFile));
            using (Stream encoded = Rcf.Encode(plain))
            using (FileStream file = File.Create(SettingsFile))
                encoded.CopyTo(file);

            StartApp();

            // The Cancel button carries the saved language's text.
            Assert.NotEmpty(WaitForWindows("^キャンセル$"));
            CancelSilverlightDialog();
            Assert.NotNull(MainWindow());
            ExitFromTray();
        }

        /// <summary>Asks a window to close as a window manager does (WM_DELETE_WINDOW).</summary>
        static class X11
        {
            /// <summary>
            /// 192 bytes is the size of an XEvent on 64-bit Xlib. XSendEvent reads a whole event.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Size = 192)]
            struct XClientMessageEvent
            {
                public int type;
                public IntPtr serial;
                public int send_event;
                public IntPtr display;
                public IntPtr window;
                public IntPtr message_type;
                /// <summary>
                /// 32 means the data items are longs.
                /// </summary>
                public int format;
                public IntPtr data0, data1, data2, data3, data4;
            }

            [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
            [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
            [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent e);
            [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
            [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
            [DllImport("libX11.so.6")] static extern int XSelectInput(IntPtr display, IntPtr window, IntPtr mask);
            [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, bool discard);
            [DllImport("libX11.so.6")] static extern int XPending(IntPtr display);
            [DllImport("libX11.so.6")] static extern int XNextEvent(IntPtr display, byte[] e);

            /// <summary>A connection that is told of every window mapped from now on.</summary>
            public static IntPtr WatchMaps()
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                XSelectInput(display, XDefaultRootWindow(display), (IntPtr)(1 << 19)); // SubstructureNotifyMask
                XSync(display, false);
                return display;
            }

            /// <summary>
            /// The bounds (x, y, width, height) of the windows mapped until the condition fails, read
            /// from the events alone: a window may be gone by the time they are read.
            /// </summary>
            public static Rectangle[] MappedBounds(IntPtr display, Func<bool> running)
            {
                var bounds = new System.Collections.Generic.Dictionary<long, Rectangle>();
                var mapped = new System.Collections.Generic.List<long>();
                // Room for one whole XEvent.
                var e = new byte[192];
                for (bool more = true; more; Thread.Sleep(1))
                {
                    more = running();
                    if (!more)
                        XSync(display, false); // the events of all that happened before are in
                    while (XPending(display) > 0)
                    {
                        XNextEvent(display, e);
                        int type = BitConverter.ToInt32(e, 0);
                        // These offsets follow the 64-bit Xlib layout: window at 40, then x, y,
                        // width and height from 48 as ints.
                        long window = BitConverter.ToInt64(e, 40);
                        if (type == 16 || type == 22) // CreateNotify, ConfigureNotify
                            bounds[window] = new Rectangle(BitConverter.ToInt32(e, 48), BitConverter.ToInt32(e, 52), BitConverter.ToInt32(e, 56), BitConverter.ToInt32(e, 60));
                        else if (type == 19) // MapNotify
                            mapped.Add(window);
                    }
                }
                XCloseDisplay(display);
                // Only windows that were mapped and had known bounds are returned.
                return mapped.Where(bounds.ContainsKey).Select(w => bounds[w]).ToArray();
            }

            public static void Close(string window)
            {
                IntPtr display = XOpenDisplay(IntPtr.Zero);
                var e = new XClientMessageEvent
                {
                    type = 33, // ClientMessage
                    display = display,
                    window = (IntPtr)long.Parse(window),
                    message_type = XInternAtom(display, "WM_PROTOCOLS", false),
                    format = 32,
                    data0 = XInternAtom(display, "WM_DELETE_WINDOW", false),
                };
                // With no mask and no propagation, the event goes to the client that owns the
                // window.
                XSendEvent(display, e.window, false, IntPtr.Zero, ref e);
                XCloseDisplay(display);
            }
        }
    }
}
