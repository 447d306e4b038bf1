/*
 * Holds the parameters for one device connection and reports the one that names the device. The
 * stored values are an IP address, a USB port name, a serial port name, the connection kind and a
 * remote-access flag. DeviceName switches on Type, so only the field that matches the current kind
 * is reported, while the other fields stay stored unchanged. Clone builds a new, separate object,
 * and Copy overwrites this instance in place from another one.
 */
using System;
using System.Diagnostics;
using System.Net;

namespace Jaltavel.Device {
    [Serializable()]
    public class ConnectionSetting : ICloneable {
        /// <summary>
        /// Starts the address at IPAddress.None and both port names at empty strings rather than
        /// null. Clone depends on this, because it calls Clone on both port strings: if either
        /// setter stores null, Clone throws NullReferenceException.
        /// </summary>
        public ConnectionSetting(ConnectionType type) {
            this.ipAddress = IPAddress.None;
            this.usbPortName = string.Empty;
            this.serialPortName = string.Empty;
         
            this.type = type;
        }
        public ConnectionSetting() {
            this.ipAddress = IPAddress.None;
            this.usbPortName = string.Empty;
            this.serialPortName = string.Empty;
            
            this.type = ConnectionType.Ethernet;
        }

        public IPAddress IpAddress {
            get {
                return this.ipAddress;
            }
            set {
                this.ipAddress = value;
            }
        }
        public string UsbPortName {
            get {
                return this.usbPortName;
            }
            set {
                this.usbPortName = value;
            }
        }
        public string SerialPortName {
            get {
                return this.serialPortName;
            }
            set {
                this.serialPortName = value;
            }
        }

        public ConnectionType Type {
            get {
                return this.type;
            }
            set {
                this.type = value;
            }
        }

        public bool IsEnabledRemoteAccess {
            get {
                return this.isEnabledRemoteAccess;
            }
            set {
                this.isEnabledRemoteAccess = value;
            }
        }

        /// <summary>
        /// Ethernet gives the address text, or null if the address was set to null. Usb and UsbDll
        /// both give the USB port name, and Serial gives the serial port name. Any other enum value
        /// gives null. For example, with Type = Serial and SerialPortName = "COM3", the result is
        /// "COM3" whatever address is stored.
        /// </summary>
        public string DeviceName {
            get {
                switch(this.type) {
                    case ConnectionType.Ethernet: {
                                return ipAddress == null ? null : ipAddress.ToString();
                            }
                    case ConnectionType.Usb:
                    case ConnectionType.UsbDll: {
                        return usbPortName;
                    }
                    case ConnectionType.Serial: {
                        return serialPortName;
                    }
                    default: {
                        return null;
                    }
                }
            }
        }


        /// <summary>
        /// The result is always a plain ConnectionSetting, so a derived type that does not override
        /// this method loses its extra state. The address reference is shared with the copy, not
        /// duplicated.
        /// </summary>
        public virtual object Clone() {
            var newOne = new ConnectionSetting();
            newOne.ipAddress = this.ipAddress;
            newOne.usbPortName = (string)this.usbPortName.Clone();
            newOne.serialPortName = (string)this.serialPortName.Clone();
            newOne.type = this.type;
            newOne.isEnabledRemoteAccess = this.isEnabledRemoteAccess;
            return newOne;
        }
        /// <summary>
        /// Assigns field by field onto this instance, so anyone already holding this object sees
        /// the new values. A null org throws NullReferenceException.
        /// </summary>
        public void Copy(ConnectionSetting org) {
            this.ipAddress = org.ipAddress;
            this.usbPortName = org.usbPortName;
            this.serialPortName = org.serialPortName;
            this.type = org.type;
            this.isEnabledRemoteAccess = org.isEnabledRemoteAccess;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private IPAddress ipAddress;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string usbPortName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string serialPortName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ConnectionType type;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isEnabledRemoteAccess;
    }

}
