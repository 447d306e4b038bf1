using System.IO;
using System.Threading;
using Xunit;

namespace BranoZa.Tests
{
    /// <summary>
    /// The remote information of the registered devices, from the program's start against the
    /// server stand-in (started as ServerTests start it).
    /// </summary>
    [Collection("X display")]
    public class RemoteInfoTests : System.IDisposable
    {
        readonly ServerRun run = new ServerRun();

        public void Dispose() => run.Dispose();

        [Fact]
        public void UpdateTakesTheServersRemoteInformationOntoTheDevice()
        {
            // The server knows the device as managed by another PC.
            File.WriteAllText(Path.Combine(run.Data, "RemoteInfo.xml"), "<RemoteInfoResponseList><RemoteInfoComponent><DeviceID MibName=\"SP-1\" SerialNumber=\"SI000123\" />"
                + "<RemoteManagementInfo WelsalioID=\"owner@example.com\" InstallationID=\"77\" ComputerName=\"OTHER-PC\" MaxEventSequenceNumber=\"5\" UseRemoteAssistant=\"true\" /></RemoteInfoComponent></RemoteInfoResponseList>");
            Directory.CreateDirectory(run.AppData);
            File.WriteAllText(Path.Combine(run.AppData, "DeviceList.xml"), "<DeviceList Version=\"0.0.0.0\" Edition=\"EndUser\"><CombinedDeviceInfoList>"
                + "<CombinedDeviceInfo NickName=\"Press\" SeriesName=\"StandIn\" WorkingFolderName=\"SP-1 SI000123\" Guid=\"" + System.Guid.NewGuid() + "\">"
                + "<ConnectionSetting VerifyingDeviceType=\"Ethernet\" PortType=\"Ethernet\" IpAddress=\"127.255.255.250\" PortName=\"\" RemoteAccess=\"False\" />"
                + "<ModelInfo LongModelName=\"StandIn Printer SP-1\" MibModelName=\"SP-1\" SerialNumber=\"SI000123\" FirmwareVersion=\"1.20\" FmiVersion=\"1.00\"><Summary /></ModelInfo>"
                + "</CombinedDeviceInfo></CombinedDeviceInfoList></DeviceList>");
            run.StartServer();
            run.StartApp();

            // The server is asked about the device (and keeps the firmware it is told).
            string kept = Path.Combine(run.Data, "RemoteInfo.xml");
            run.PressF5(() => File.ReadAllText(kept).Contains("CurrentFirmwareVersion=\"1.20\""));
            Thread.Sleep(2000);

            // On exit the device list keeps what the server answered.
            Assert.True(run.ExitFromTray(), "the program ends");
            Jaltavel.RcfCodec.Rcf.Decode(Path.Combine(run.AppData, "DeviceList.xmlc"), out byte[] data, out string name);
            string devices = System.Text.Encoding.UTF8.GetString(data);
            Assert.Contains("ComputerName=\"OTHER-PC\"", devices);
            Assert.Contains("InstallationId=\"77\"", devices);
            Assert.Contains("MaxEventSequenceNumber=\"5\"", devices);
        }
    }
}
