using System;
using System.Diagnostics;
using System.Threading;

namespace Jaltavel.Device {

    /// <summary>
    /// The status read by one poll, with the port and connection it was read through. A null
    /// DeviceStatus means the device did not answer.
    /// </summary>
    public class StatusNotifyerEventArgs : EventArgs {
        public StatusNotifyerEventArgs(DeviceStatus deviceStatus, ServicePortInfo servicePortInfo, ConnectionSetting connectionSetting) {
            this.DeviceStatus = deviceStatus;
            this.ServicePortInfo = servicePortInfo;
            this.ConnectionSetting = connectionSetting;
        }

        public DeviceStatus DeviceStatus { get; private set; }
        public ServicePortInfo ServicePortInfo { get; private set; }
        public ConnectionSetting ConnectionSetting { get; private set; }
    }

    /// <summary>
    /// Polls one device every Interval_ms through the transport its service port names (SNMP,
    /// TCP service port, printer DLL) or through the checker given, and raises StatusChanged when
    /// the status differs from the previous poll. The target notifier, when set, is started with
    /// the polling and is passed each changed raw status.
    /// </summary>
    public class StatusNotifyer {

        #region Field

        public const int DEFAULT_INTERVAL = 30000;
        private const uint POLL_TIMEOUT = 5000;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly StatusChecker checker;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ConnectionSetting connectionSetting;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ServicePortInfo servicePortInfo;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Thread pollThread;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ManualResetEvent stopRequested = new ManualResetEvent(false);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DeviceStatus lastStatus;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool polled;

        #endregion

        #region Constructor

        public StatusNotifyer(ConnectionSetting connectionSetting, ServicePortInfo servicePortInfo)
            : this(connectionSetting, servicePortInfo, null) {
        }

        public StatusNotifyer(ConnectionSetting connectionSetting, ServicePortInfo servicePortInfo, StatusChecker checker) {
            this.connectionSetting = connectionSetting;
            this.servicePortInfo = servicePortInfo;
            this.checker = checker;
            this.Interval_ms = DEFAULT_INTERVAL;
        }

        #endregion

        #region Property

        public event StatusNotifyerEventHandler StatusChanged;

        public int Interval_ms { get; set; }

        /// <summary>
        /// The checker given to the constructor, or null when the port decides.
        /// </summary>
        public StatusChecker Checker {
            get { return checker; }
        }

        public ITargetNotifyer TargetNotifyer { get; set; }

        /// <summary>
        /// Replacing it takes effect from the next poll.
        /// </summary>
        public ServicePortInfo ServicePortInfo {
            get { return servicePortInfo; }
            set { servicePortInfo = value; }
        }

        public ConnectionSetting ConnectionSetting {
            get { return connectionSetting; }
        }

        #endregion

        #region Method

        /// <summary>
        /// One status read through the transport servicePortInfo names; null when it has none or
        /// the device does not answer.
        /// </summary>
        public static DeviceStatus GetStatus(ConnectionSetting connectionSetting, ServicePortInfo servicePortInfo, uint timeout_ms) {
            StatusChecker checker = CreateChecker(connectionSetting, servicePortInfo);
            return checker == null ? null : checker.GetStatus(timeout_ms);
        }

        public DeviceStatus GetStatus(uint timeout_ms) {
            if (checker != null) {
                return checker.GetStatus(timeout_ms);
            }
            return GetStatus(connectionSetting, servicePortInfo, timeout_ms);
        }

        public void Start() {
            if (pollThread != null) {
                return;
            }
            if (TargetNotifyer != null) {
                TargetNotifyer.Start();
            }
            stopRequested.Reset();
            pollThread = new Thread(Poll);
            pollThread.IsBackground = true;
            pollThread.Start();
        }

        public void Stop() {
            var t = pollThread;
            if (t == null) {
                return;
            }
            pollThread = null;
            stopRequested.Set();
            if (t != Thread.CurrentThread) {
                t.Join();
            }
        }

        protected virtual void OnStatusChanged(StatusNotifyerEventArgs e) {
            StatusChanged?.Invoke(this, e);
        }

        private void Poll() {
            do {
                DeviceStatus status = null;
                try {
                    status = GetStatus(POLL_TIMEOUT);
                } catch (Exception e) {
                    Debug.WriteLine(e);
                }
                bool changed = !polled
                    || (status == null) != (lastStatus == null)
                    || (status != null && !status.Equals(lastStatus));
                polled = true;
                lastStatus = status;
                if (changed) {
                    OnStatusChanged(new StatusNotifyerEventArgs(status, servicePortInfo, connectionSetting));
                    if (TargetNotifyer != null) {
                        TargetNotifyer.Notify(status == null ? null : status.RawDataString);
                    }
                }
            } while (!stopRequested.WaitOne(Interval_ms));
        }

        private static StatusChecker CreateChecker(ConnectionSetting connectionSetting, ServicePortInfo servicePortInfo) {
            if (servicePortInfo == null) {
                return null;
            }
            KeyTable[] keyTables = servicePortInfo.KeyTableList;
            EndianType endian = servicePortInfo.PresentationControlInfo.EndianType;
            PortInfo portInfo = servicePortInfo.PortInfo;
            if (portInfo is SnmpPortInfo) {
                return new SnmpStatusChecker(connectionSetting.IpAddress, (SnmpPortInfo)portInfo, keyTables, endian);
            }
            if (portInfo is TcpPortInfo || portInfo is TcpMuxPortInfo) {
                return new TcpStatusChecker(connectionSetting, servicePortInfo);
            }
            DllPortInfo dll = portInfo as DllPortInfo;
            if (dll != null) {
                return new DllStatusChecker(dll.DllName, dll.InterfaceType, connectionSetting.UsbPortName, dll.ApiVersion, keyTables, endian);
            }
            return null;
        }

        #endregion
    }
}
