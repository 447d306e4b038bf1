using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// "Update latest information" from the program's start against the server stand-in.
    /// </summary>
    [Collection("X display")]
    public class ServerTests : IDisposable
    {
        readonly ServerRun run = new ServerRun();

        public void Dispose() => run.Dispose();

        string Kept(string name) => Path.Combine(run.AppData, name);

        [Fact]
        public void UpdateRegistersInstallationAndDownloadsServerResource()
        {
            run.StartServer();
            run.StartApp();

            run.UpdateFromMenu();

            ServerRun.Until(() => run.Settings().Contains("<InstallationId>1</InstallationId>"));
            Assert.Equal("1", (string)XElement.Load(Path.Combine(run.Data, "Installations.xml")).Element("Installation").Attribute("ID"));
            Assert.Equal(run.Url, (string)XElement.Load(Kept("ServerResource.xml")).Attribute("DefaultServer"));
        }

        [Fact]
        public void GlobalMessageIsFetchedKeptAndRenewed()
        {
            string served = Path.Combine(run.Data, "GlobalMessage.xml");
            File.WriteAllText(served, "<GlobalMessage><Message><Title><en>Notice</en></Title><Content><en><TextLine>first</TextLine></en></Content></Message></GlobalMessage>");
            run.StartServer();
            run.StartApp();

            run.PressF5(() => File.Exists(Kept("GlobalMessage.xml")) && File.ReadAllText(Kept("GlobalMessage.xml")).Contains("first"));
            // Kept with the server's time (set once the file is written), so the next update asks before it downloads again.
            string time = File.GetLastWriteTimeUtc(served).ToString("s");
            // The kept time is set only after the file is written, so the loop waits until it
            // equals the served time.
            Assert.Equal(time, ServerRun.Until(() => File.GetLastWriteTimeUtc(Kept("GlobalMessage.xml")).ToString("s") is var kept && kept == time ? kept : null, 5000));

            File.WriteAllText(served, File.ReadAllText(served).Replace("first", "second"));
            // One minute ahead, so the next update sees a newer message and downloads it again.
            File.SetLastWriteTimeUtc(served, DateTime.UtcNow.AddMinutes(1));
            run.PressF5(() => File.ReadAllText(Kept("GlobalMessage.xml")).Contains("second"));
        }

        [Fact]
        public void WithTheServerDownTheProgramGoesOnAndUpdatesLater()
        {
            run.StartApp();

            run.UpdateFromMenu();
            // The program must survive the failed update.
            Thread.Sleep(5000);
            Assert.False(run.App.HasExited);
            // Nothing was registered while the server was down.
            Assert.DoesNotContain("<InstallationId>1<", run.Settings());

            run.StartServer();
            run.PressF5(() => run.Settings().Contains("<InstallationId>1</InstallationId>"));
            Assert.True(File.Exists(Kept("ServerResource.xml")));
        }
    }
}
