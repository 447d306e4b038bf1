/*
 * Describes one device by combining a name kept by the Information base, a ConnectionSetting it
 * owns, the last DeviceStatus read from the device, and a verifying type. The connection
 * properties forward to the owned ConnectionSetting, so a change made through DeviceInfo and a
 * change made through its ConnectionSetting property land on the same object. The identity
 * properties read from deviceStatus and fall back to empty text when it is null. Clone does not
 * carry the status over, so a clone starts with DeviceStatus.None; Copy shares the source's status
 * reference instead.
 */
using System;
using System.Net;
using System.Diagnostics;

namespace Jaltavel.Device {
    /// <summary>
    /// デバイス情報。
    /// </summary>
    public class DeviceInfo : Information<DeviceInfo> {
        /// <summary>
        /// Begins with the shared DeviceStatus.None placeholder, so ModelName and the other
        /// identity properties return "" and FmiVersion returns "1.00" until a real status is
        /// assigned.
        /// </summary>
        public DeviceInfo() {
            this.connectionSetting = new ConnectionSetting();
            this.deviceStatus = Jaltavel.Device.DeviceStatus.None;
        }



        /// <summary>
        /// 接続タイプ
        /// </summary>
        public ConnectionType ConnectionType {
            get {
                return this.connectionSetting.Type;
            }
            set {
                this.connectionSetting.Type = value;
            }
        }
        /// <summary>
        /// IP Address
        /// </summary>
        public  IPAddress IpAddress {
            get {
                return this.connectionSetting.IpAddress;
            }
            set {
                this.connectionSetting.IpAddress = value;

            }
        }
        public string UsbPortName {
            get {
                return this.connectionSetting.UsbPortName;
            }
            set {
                this.connectionSetting.UsbPortName = value;
            }
        }
        public bool IsEnabledRemoteAccess {
            get {
                return this.connectionSetting.IsEnabledRemoteAccess;
            }
            set {
                this.connectionSetting.IsEnabledRemoteAccess = value;
            }
        }
        public string ModelName {
            get {
                var stat = this.deviceStatus;
                // The null branch is taken only after the DeviceStatus setter has been given null,
                // because the constructor never leaves the field null.
                return stat == null ? string.Empty : stat.ModelName;
            }
        }
        public string FirmwareVersion {
            get {
                var stat = this.deviceStatus;
                return stat == null ? string.Empty : stat.FirmwareVersion;
            }
        }
        public string SerialNumber {
            get {
                var stat = this.deviceStatus;
                return stat == null ? string.Empty : stat.SerialNumber;
            }
        }
        public string FmiVersion {
            get {
                var stat = this.deviceStatus;
                return stat == null ? string.Empty : stat.FmiVersion;
            }
        }

        /// <summary>
        /// 接続設定
        /// </summary>
        public ConnectionSetting ConnectionSetting {
            // Returns the owned instance itself, not a copy, so changing it changes this
            // DeviceInfo.
            get {
                return this.connectionSetting;
            }
        }
        /// <summary>
        /// デバイスステータス
        /// </summary>
        public DeviceStatus DeviceStatus {
            get {
                return deviceStatus;
            }
            set {
                deviceStatus = value;
            }
        }

        public VerifyingDeviceType VerifyingDeviceType
        {
            get { return verifyingDeviceType; }
            set { verifyingDeviceType = value; }
        }
     
        #region " public methods "
        /// <summary>
        /// The name, verifying type and a cloned connection are copied, while deviceStatus stays at
        /// the constructor's DeviceStatus.None.
        /// </summary>
        public override object Clone()
        {
            var other = new DeviceInfo();
            other.Name = base.Name;
            other.verifyingDeviceType = verifyingDeviceType;
            var conn = this.connectionSetting;
            if (conn != null) {
                other.connectionSetting = (ConnectionSetting)conn.Clone();
            }
            return other;
        }
        /// <summary>
        /// Copies the connection values into the existing ConnectionSetting rather than replacing
        /// it, so references already handed out by the ConnectionSetting property stay live. The
        /// status reference is shared with org, and a null org throws.
        /// </summary>
        public void Copy(DeviceInfo org)
        {
            base.Name = org.Name;
            this.verifyingDeviceType = org.verifyingDeviceType;
            this.connectionSetting.Copy(org.connectionSetting);
            this.deviceStatus = org.deviceStatus;
        }
        #endregion

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        ConnectionSetting connectionSetting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        DeviceStatus deviceStatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private VerifyingDeviceType verifyingDeviceType;
    }
}
