using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using BranoZa.Components.Core;
using BranoZa.Components.Core.Status;
using BranoZa.Components.Core.Status.GlobalMessages;
using BranoZa.Components.OperationStatus;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// The main window's status strip (BranoZa.Components.OperationStatus, the bottom 58 pixels of
    /// the main window) from the program's start against the server stand-in. Its pictures are
    /// blank placeholders, so the tests read the message it draws (dark pixels in the progress
    /// panel at 248) and the windows it shows (the warning tooltip of the server link at 56).
    /// </summary>
    [Collection("X display")]
    public class StatusStripTests : IDisposable
    {
        readonly ServerRun run = new ServerRun();

        public void Dispose() => run.Dispose();

        int StripTop => int.Parse(Regex.Match(ServerRun.Xdotool("getwindowgeometry " + run.MainWindow), "Geometry: \\d+x(\\d+)").Groups[1].Value) - 58;

        static string Output(string file, string args) => ServerRun.Output(file, args);

        /// <summary>Dark pixels of a window's capture, cut to a part of it where crop names one (convert's
        /// "-crop WxH+X+Y +repage"); a capture that gives no number (the window not ready to be captured)
        /// is taken again.</summary>
        static int DarkPixels(string window, string crop = "") => int.Parse(ServerRun.Until(() => Regex.Match(Output("bash", "-c \"import -window " + window + " png:- | convert png:- " + crop
            + " -colorspace gray -threshold 50% -negate -format '%[fx:round(w*h*mean)]' info:\""), "^\\d+$") is Match m && m.Success ? m.Value : null));

        /// <summary>Dark pixels of the progress message line (the panel's text, left of Stop).</summary>
        int MessagePixels() => DarkPixels(run.MainWindow, "-crop 290x20+258+" + (StripTop + 18) + " +repage");

        /// <summary>Clicks Stop, the strip's only small square window (its place follows the font's scaling).</summary>
        void ClickStop()
        {
            int top = int.Parse(Regex.Match(ServerRun.Xdotool("getwindowgeometry " + run.MainWindow), "Position: \\d+,(\\d+)").Groups[1].Value) + StripTop;
            Match stop = Regex.Matches(Output("xwininfo", "-tree -id " + run.MainWindow), "(\\d+)x\\1\\+-?\\d+\\+-?\\d+\\s+\\+(\\d+)\\+(\\d+)").Cast<Match>()
                .First(m => int.Parse(m.Groups[1].Value) < 30 && int.Parse(m.Groups[3].Value) >= top);
            int half = int.Parse(stop.Groups[1].Value) / 2;
            ServerRun.Xdotool("mousemove " + (int.Parse(stop.Groups[2].Value) + half) + " " + (int.Parse(stop.Groups[3].Value) + half) + " click 1");
        }

        [Fact]
        public void UpdateShowsItsProgressAndStopCancelsIt()
        {
            // The served resource points the global messages at a server that takes connections and
            // never answers, so the update stays busy.
            var silent = new TcpListener(IPAddress.Loopback, 0);
            silent.Start();
            File.WriteAllText(Path.Combine(run.Data, "ServerResource.xml"), "<ServerResource Version=\"1.5.0.4\" Edition=\"EndUser\" DefaultServer=\"http://127.0.0.1:"
                + ((IPEndPoint)silent.LocalEndpoint).Port + "\" />");
            run.StartServer();
            run.StartApp();
            Assert.Equal(0, MessagePixels());

            run.PressF5(() => MessagePixels() > 0);
            Assert.Contains("<InstallationId>1</InstallationId>", run.Settings());

            ClickStop();
            ServerRun.Until(() => MessagePixels() == 0, 5000);
            // The cancelled update has ended, so the next one starts and shows again.
            run.PressF5(() => MessagePixels() > 0);
            silent.Stop();
        }

        [Fact]
        public void GlobalMessageShowsInTheStripAfterAnUpdate()
        {
            File.WriteAllText(Path.Combine(run.Data, "GlobalMessage.xml"), "<GlobalMessage><Message><Title><en>Maintenance</en></Title><Content><en><TextLine>Sunday 2:00</TextLine></en></Content></Message></GlobalMessage>");
            run.StartServer();
            run.StartApp();

            run.PressF5(() => File.Exists(Path.Combine(run.AppData, "GlobalMessage.xml")));
            HoverShowsTheMessage();

            // Kept for the next start, which shows it before any update.
            run.App.Kill();
            run.StartApp();
            HoverShowsTheMessage();
        }

        /// <summary>The message turns the server link into its error picture, whose tooltip tells it.</summary>
        void HoverShowsTheMessage()
        {
            ServerRun.Until(() =>
            {
                ServerRun.Xdotool("mousemove --window " + run.MainWindow + " 70 " + (StripTop + 25) + " mousemove_relative 2 2");
                return ServerRun.Windows("^Sunday 2:00$").FirstOrDefault();
            });
            Assert.NotEmpty(ServerRun.Windows("^Maintenance$"));
        }

        [Fact]
        public void LogInAndLogOutFromTheStrip()
        {
            const string Id = "user@example.com", Password = "secret123";
            File.WriteAllText(Path.Combine(run.Data, "Accounts.xml"), "<Accounts><Account Id=\"" + Id + "\" Password=\"" + Password + "\"/></Accounts>");
            run.StartServer();
            run.StartApp();
            // The account service's address comes with the server resource.
            run.PressF5(() => File.Exists(Path.Combine(run.AppData, "ServerResource.xml")));

            ServerRun.Click(ServerRun.Windows("^Log In$").Single(), 10, 10);
            string dialog = ServerRun.Until(() => ServerRun.Windows("^Welsalio ID Login$").FirstOrDefault());
            Thread.Sleep(500);
            ServerRun.Type(dialog, 250, 30, Id);
            ServerRun.Type(dialog, 250, 59, Password);
            ServerRun.Press("Log In");
            // The strip shows the ID (its label draws it), and Log Out in place of Log In.
            string label = ServerRun.Until(() => ServerRun.Windows("^" + Regex.Escape(Id) + "$").FirstOrDefault());
            ServerRun.Until(() => DarkPixels(label) > 0);

            ServerRun.Press("Log Out");
            ServerRun.Until(() => ServerRun.Windows("^Log In$").FirstOrDefault());
            Assert.Empty(ServerRun.Windows("^" + Regex.Escape(Id) + "$"));
        }
    }

    /// <summary>
    /// The strip's connection state, which its pictures show: without an installation ID (the
    /// stand-in down at the first start) there is no server; a notice makes a connection error
    /// (the link's error picture and tooltip); else online.
    /// </summary>
    public class ConnectionStateTests
    {
        class Assistant : InstallationAssistant3 { }

        [Fact]
        public void ConnectionStateFollowsTheInstallationIdAndTheNotices()
        {
            var manager = new OperationStatusManager(null) { InstallationAssistant = new Assistant() };
            manager.UpdateConnectionStatus();
            Assert.Equal(ConnectionStatus.State.NoServer, manager.ConnectionState);

            manager.InstallationAssistant.InstallationId = "1";
            var notice = new GlobalMessage();
            notice.Messages.Add(new Message());
            manager.SetNoticeMessage(notice);
            Assert.Equal(ConnectionStatus.State.ConnectionError, manager.ConnectionState);

            manager.SetNoticeMessage(new GlobalMessage());
            Assert.Equal(ConnectionStatus.State.Online, manager.ConnectionState);
        }
    }
}
