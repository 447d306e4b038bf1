using System;

namespace Jaltavel.Device {

    /// <summary>
    /// A printer on a USB port, reached through its Windows printer name.
    /// </summary>
    [Serializable]
    public class UsbPortInfo : PortInfo {
        public override object Clone() {
            return new UsbPortInfo() { Name = this.Name };
        }
    }

    /// <summary>
    /// A printer on a serial port.
    /// </summary>
    [Serializable]
    public class SerialPortInfo : PortInfo {
        public int Speed_bps { get; set; }

        public override object Clone() {
            return new SerialPortInfo() { Name = this.Name, Speed_bps = this.Speed_bps };
        }
    }

    /// <summary>
    /// A value read by one SNMP GET of OIDString (dotted or comma separated) on UDP PortNumber.
    /// </summary>
    [Serializable]
    public class SnmpPortInfo : EthernetPortInfo {
        public const int DefaultPortNumber = 161;

        public SnmpPortInfo() : this(string.Empty) {
        }

        public SnmpPortInfo(string oid) {
            this.OIDString = oid;
            this.portNumber = DefaultPortNumber;
        }

        public string OIDString { get; set; }

        public override object Clone() {
            return new SnmpPortInfo(OIDString) { Name = this.Name, PortNumber = this.PortNumber };
        }
    }

    /// <summary>
    /// The TCP service port: one command per request, answered by one frame.
    /// </summary>
    [Serializable]
    public class TcpPortInfo : EthernetPortInfo {
        public override object Clone() {
            return new TcpPortInfo() { Name = this.Name, PortNumber = this.PortNumber };
        }
    }

    /// <summary>
    /// A TCP port shared by several logical channels; requests and replies are framed with the
    /// channel ID.
    /// </summary>
    [Serializable]
    public class TcpMuxPortInfo : EthernetPortInfo {
        public int LogicalChannelID { get; set; }

        public override object Clone() {
            return new TcpMuxPortInfo() { Name = this.Name, PortNumber = this.PortNumber, LogicalChannelID = this.LogicalChannelID };
        }
    }
}
