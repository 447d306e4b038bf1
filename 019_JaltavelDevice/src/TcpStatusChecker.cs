using System;
using System.Diagnostics;
using System.Text;

namespace Jaltavel.Device {

    /// <summary>
    /// Reads a status through the TCP service port: sends the port's service type as the command
    /// and parses the reply text (KEY:VALUE;...) with the port's key tables.
    /// </summary>
    public class TcpStatusChecker : StatusChecker {

        #region Field

        private ConnectionSetting connectionSetting;
        private ServicePortInfo servicePortInfo;
        private uint timeout = 2000;

        #endregion

        #region Constructor

        public TcpStatusChecker(ConnectionSetting connectionSetting, ServicePortInfo servicePortInfo) {
            this.connectionSetting = connectionSetting;
            this.servicePortInfo = servicePortInfo;
            this.keyTables = servicePortInfo.KeyTableList;
            this.endian = servicePortInfo.PresentationControlInfo.EndianType;
        }

        #endregion

        #region Property

        public override uint Timeout {
            get { return timeout; }
            set { timeout = value; }
        }

        #endregion

        #region Method

        public override DeviceStatus GetStatus() {
            return GetStatus(timeout);
        }

        /// <summary>
        /// Null when the port cannot be reached, no frame comes within timeout, or the frame's
        /// checksum is wrong.
        /// </summary>
        public override DeviceStatus GetStatus(uint timeout) {
            try {
                using (var communicator = new ServiceCommunicator(connectionSetting, servicePortInfo, (int)Math.Min(timeout, int.MaxValue))) {
                    communicator.Open();
                    ServicePortData reply = communicator.Request(new byte[] { (byte)servicePortInfo.ServiceType }, timeout);
                    if (reply == null || reply.Invalid) {
                        return null;
                    }
                    return new DeviceStatus(Encoding.UTF8.GetString(reply.Data), keyTables, endian);
                }
            } catch (Exception e) {
                Debug.WriteLine(e);
                return null;
            }
        }

        #endregion
    }
}
