/*
 * Holds status-panel strings in static properties that Localize fills from ResourceService by key.
 * Because they are static, calling Localize on any instance updates the text for every reader.
 * Until Localize runs, each property is null.
 */
using System.Text;
using BranoZa.Common;


namespace BranoZa.Components.Core.Status
{
    public class OperationStatusMessage : ILocalizable
    {
        public static string UpdatingLatestInformation { get; set; }
        public static string ServerConnectionError { get; set; }
        public static string DataTransferringFromServer { get; set; }
        public static string DataTransferringFromDevice { get; set; }
        public static string DataTransferringToServer { get; set; }

        public void Localize()
        {
            UpdatingLatestInformation = ResourceService.GetString("StatusPanel_UpdatingLatestInformation");
            ServerConnectionError = ResourceService.GetString("StatusPanel_ServerConnectionError");
            DataTransferringFromServer = ResourceService.GetString("StatusPanel_DataTransferringFromServer");
            DataTransferringFromDevice = ResourceService.GetString("StatusPanel_DataTransferringFromDevice");
            DataTransferringToServer = ResourceService.GetString("StatusPanel_DataTransferringToServer");
        }
    }
}
