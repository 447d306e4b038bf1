using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    public partial class StartTests
    {
        /// <summary>
        /// Edit → Preferences of the started program, driven as StartTests drives it. The program's
        /// trace (Mono's MONO_TRACE_LISTENER) tells what its code did.
        /// </summary>
        [Collection("X display")]
        public class PreferenceTests : IDisposable
        {
            const string UpdateEnd = "■インストール作業終了処理[ 終了 ]";
            readonly StartTests program = new StartTests();
            readonly StringBuilder trace = new StringBuilder();
            string main;

            public void Dispose() => program.Dispose();

            /// <summary>Starts the program with its trace on stdout and closes the Silverlight dialog.</summary>
            void Start(string exe = "Welsalio BranoZa.exe")
            {
                Environment.SetEnvironmentVariable("MONO_TRACE_LISTENER", "Console.Out");
                program.app = program.Run("mono", "\"" + exe + "\"");
                Environment.SetEnvironmentVariable("MONO_TRACE_LISTENER", null);
                program.app.OutputDataReceived += (sender, e) => { lock (trace) trace.AppendLine(e.Data); };
                program.app.BeginOutputReadLine();
                program.CancelSilverlightDialog();
                main = MainWindow();
                Assert.NotNull(main);
                Thread.Sleep(1000);
            }

            /// <summary>Waits until the trace holds the text count times.</summary>
            void WaitForTrace(string text, int count = 1)
            {
                for (int i = 0; i < 100 && Regex.Matches(Trace, Regex.Escape(text)).Count < count; i++)
                    Thread.Sleep(300);
                Assert.True(Regex.Matches(Trace, Regex.Escape(text)).Count >= count, "the trace shows " + text);
            }

            string Trace { get { lock (trace) return trace.ToString(); } }

            /// <summary>Edit → Preferences (English menus).</summary>
            void OpenPreferences()
            {
                Click(main, 76, 13);
                Thread.Sleep(800);
                Click(main, 142, 44);
                Assert.NotEmpty(WaitForWindows("^Preferences$"));
            }

            static void Press(string button) => Click(WaitForWindows("^" + button + "$").First(), 10, 10);

            /// <summary>Picks Japanese from the language list, which lists the language files in their folder's order.</summary>
            void ChooseJapanese()
            {
                string list = WaitForWindows("^English$").First();
                int index = Array.FindIndex(Directory.GetFiles(Path.Combine(Bin, "Language")), file => file.EndsWith(".ja.resources"));
                Click(list, 100, 10);
                Thread.Sleep(800);
                Click(list, 100, 29 + 15 * index);
                Thread.Sleep(500);
            }

            /// <summary>The menu bar, the Edit menu (File, then Right) and the tray menu as they are drawn.</summary>
            Bitmap MenuShot()
            {
                Match m = Regex.Match(Xdotool("getwindowgeometry " + main), "Position: (\\d+),(\\d+)");
                int x = int.Parse(m.Groups[1].Value), y = int.Parse(m.Groups[2].Value);
                var shot = new Bitmap(400, 140);
                using (Graphics g = Graphics.FromImage(shot))
                {
                    Xdotool("mousemove 1000 900");
                    Thread.Sleep(500);
                    g.CopyFromScreen(x, y, 0, 0, new Size(400, 24));
                    Click(main, 29, 13);
                    Thread.Sleep(800);
                    Xdotool("key Right mousemove 1000 900");
                    Thread.Sleep(1000);
                    g.CopyFromScreen(x, y + 24, 0, 24, new Size(400, 36));
                    Xdotool("key Escape Escape mousemove 12 12 click 3");
                    Thread.Sleep(1000);
                    g.CopyFromScreen(0, 0, 0, 60, new Size(200, 80));
                    Xdotool("key Escape mousemove 1000 900");
                    Thread.Sleep(500);
                }
                return shot;
            }

            static bool Same(Bitmap a, Bitmap b) => Enumerable.Range(0, a.Width * a.Height).All(i => a.GetPixel(i % a.Width, i / a.Width) == b.GetPixel(i % a.Width, i / a.Width));

            [Fact]
            public void JapaneseRelocalizesTheOpenWindowAtOnceAndTheNextStartCancelChangesNothing()
            {
                Start();
                Bitmap english = MenuShot();

                OpenPreferences();
                ChooseJapanese();
                Press("Cancel");
                Assert.True(Same(english, MenuShot()), "Cancel changes nothing");

                OpenPreferences();
                ChooseJapanese();
                Press("OK");
                WaitForTrace(UpdateEnd);
                Bitmap japanese = MenuShot();
                Assert.False(Same(english, japanese), "OK relocalizes the open window");
                program.ExitFromTray();

                Start();
                Assert.True(Same(japanese, MenuShot()), "the next start is in Japanese, as the window was at once");
                program.ExitFromTray();
            }

            [Fact]
            public void MailPageShowsWholeWithItsPasswordBoxInsideTheDialog()
            {
                Start();
                OpenPreferences();
                string preferences = WaitForWindows("^Preferences$").First();
                Click(preferences, 138, 10);
                Thread.Sleep(1500);
                // The bottoms (screen y + height) of the Mail page and of the windows within it (xwininfo's
                // tree, indented under it), the password box the lowest of its controls.
                string[] lines = Output("xwininfo", "-tree -id " + preferences).Split('\n');
                int page = Array.FindIndex(lines, line => line.Contains("\"Mail\"")), indent = lines[page].IndexOf('0');
                int[] bottoms = lines.Skip(page).TakeWhile((line, i) => i == 0 || line.Length - line.TrimStart().Length > indent)
                    .Select(line => Regex.Match(line, "x(\\d+)[+-]-?\\d+[+-]-?\\d+\\s+\\+-?\\d+\\+(-?\\d+)")).Where(m => m.Success)
                    .Select(m => int.Parse(m.Groups[1].Value) + int.Parse(m.Groups[2].Value)).ToArray();
                Assert.True(bottoms.Length > 20 && bottoms.Skip(1).All(bottom => bottom <= bottoms[0]), "the page's controls lie inside it");
            }

            [Fact]
            public void StartAutomaticallyTakesTheProgramsErrorPathWithoutComAndTheProgramEndsWithItsMessage()
            {
                Start();
                OpenPreferences();
                Click(WaitForWindows("^Start automatically when Windows starts$").First(), 5, 9);
                Press("OK");

                // No COM here: creating the WSH shell fails inside the page's SyncSetting, and the
                // program's handler of thread exceptions takes it: its message (a second OK, over the
                // Preferences') tells of the fatal error, and the program ends.
                WaitForTrace("##### Application_ThreadException #####");
                Assert.Contains("LanguageSettingsPanel.SyncSetting", Trace);
                ServerRun.Until(() => ServerRun.Windows("^OK$").Length > 1);
                ServerRun.Xdotool("key Return");
                // Mono runs the finalizers at the exit: the still shown tray icon's waits on the
                // display until the runtime gives up on it (40 s).
                Assert.True(program.app.WaitForExit(60000), "the program ends");
                Assert.Equal(1, program.app.ExitCode);
            }

            /// <summary>
            /// The program in a folder of its own whose .config names this installation-ID publish
            /// server; the rest links to bin/.
            /// </summary>
            string ProgramWithPublishServer(string server)
            {
                string folder = Path.Combine(program.home, "program");
                Directory.CreateDirectory(folder);
                Output("cp", "-as " + Bin + "/. " + folder);
                string exe = Path.Combine(folder, "Welsalio BranoZa.exe");
                File.Delete(exe);
                File.Copy(Path.Combine(Bin, "Welsalio BranoZa.exe"), exe);
                File.Delete(exe + ".config");
                File.WriteAllText(exe + ".config", File.ReadAllText(Path.Combine(Bin, "Welsalio BranoZa.exe.config")).Replace("http://127.0.0.1:8780", server));
                return exe;
            }

            void SetManualProxy(string address, int port)
            {
                OpenPreferences();
                Click(WaitForWindows("^Preferences$").First(), 89, 10);
                Click(WaitForWindows("^Use the following proxy server$").First(), 5, 9);
                foreach (string text in new[] { address, port.ToString() })
                {
                    Xdotool("key Tab ctrl+a BackSpace");
                    Xdotool("type --delay 50 '" + text + "'");
                }
                Press("OK");
            }

            /// <summary>
            /// The first line of the next request that the listener gets; the program waits for the
            /// answer until check has run.
            /// </summary>
            static string Request(TcpListener listener, Action check = null)
            {
                Task<TcpClient> accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(30000), "a request arrives");
                using (TcpClient client = accept.Result)
                using (var reader = new StreamReader(client.GetStream()))
                {
                    string line = reader.ReadLine();
                    check?.Invoke();
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.0 404 Not Found\r\nContent-Length: 0\r\n\r\n");
                    client.GetStream().Write(answer, 0, answer.Length);
                    return line;
                }
            }

            [Fact]
            public void ManualProxyIsSavedShownAtTheNextStartAndUsedByTheProgramsRequests()
            {
                var proxy = new TcpListener(IPAddress.Loopback, 0);
                proxy.Start();
                int port = ((IPEndPoint)proxy.LocalEndpoint).Port;
                // Requests to a loopback address never take a proxy, so the server is named.
                string exe = ProgramWithPublishServer("http://branoza.test:8780");
                Start(exe);

                // An empty address fails the code's own check: the requests keep going direct.
                SetManualProxy("", port);
                WaitForTrace(UpdateEnd);
                Assert.Contains("http://branoza.test:8780/BranoZaServer/", Trace);
                Assert.False(proxy.Pending(), "no request took the proxy");

                SetManualProxy("127.0.0.1", port);
                Assert.StartsWith("GET http://branoza.test:8780/BranoZaServer/", Request(proxy, () =>
                {
                    // Saved by OK: the update's own saving comes after the answer.
                    Rcf.Decode(program.SettingsFile, out byte[] data, out string name);
                    Assert.Matches("<NetworkProxyType>Manual</NetworkProxyType>\\s*<ProxyAddress>127.0.0.1</ProxyAddress>\\s*<Port>" + port + "</Port>", Encoding.UTF8.GetString(data));
                }));
                WaitForTrace(UpdateEnd, 2);
                program.ExitFromTray();

                // OK on the page as the next start shows it keeps the proxy.
                Start(exe);
                OpenPreferences();
                Press("OK");
                Assert.StartsWith("GET http://branoza.test:8780/BranoZaServer/", Request(proxy));
                program.ExitFromTray();
                proxy.Stop();
            }
        }
    }
}
