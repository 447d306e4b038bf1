using System;
using Diagnostics = System.Diagnostics;

namespace Jaltavel.Device {

    /// Class DllStatusChecker, a subclass of StatusChecker.
    public class DllStatusChecker : StatusChecker {

        #region Field

        /// <summary>
        /// Null when the interface type is unknown; then GetStatus does nothing and returns null.
        /// </summary>
        private IDllDevice dll;

        /// <summary>
        /// Static, so every checker instance shares one lock around the driver's open, read and
        /// close.
        /// </summary>
        private static readonly object @lock = new object();

        #endregion

        #region Constructor

        /// <summary>
        /// The driver comes from DllDeviceManager, shared with any terminal open on the same
        /// device name.
        /// </summary>
        public DllStatusChecker(string dllName, string interfaceType, string deviceName, string apiVersion, KeyTable[] keyTables, EndianType endian) {
            this.dll = DllDeviceManager.GetDevice(dllName, interfaceType, deviceName, apiVersion);
            this.keyTables = keyTables;
            this.endian = endian;
        }

        #endregion

        #region Property

        //
        // StatusMonitor

        public override uint Timeout {
            get {
                // Reports the largest value, and the setter ignores its input, because the driver
                // calls take no timeout.
                return uint.MaxValue;
            }
            set {
                //Do  not set dll timeout
            }
        }

        /// The DLL name of DLL Status Checker.
        public string DllName {
            get {
                return dll?.DllName;
            }
        }

        /// The Device name of DLL Status Checker.
        public string DeviceName {
            get {
                return dll?.Name;
            }
        }

        public string InterfaceType {
            get {
                return dll?.InterfaceType;
            }
        }

        #endregion

        #region Method

        //
        // StatusMonitor

        public override DeviceStatus GetStatus(uint timeout) {
            return GetStatus();
        }

        /// <summary>
        /// Returns null if there is no driver, if Open fails, if the summary is null, or if any
        /// step throws.
        /// </summary>
        public override DeviceStatus GetStatus() {
            DeviceStatus deviceStatus = null;
            string scannerStatus = null;

            Exception exception = null;
            deviceStatus = null;
            try {
                if(dll != null) {        // GetStatus by DLL
                    lock(@lock) {
                        if(!dll.Open()) {
                            // Returning here leaves the lock and skips Close, which is fine only
                            // because Open reported failure.
                            return null;
                        }
                        scannerStatus = dll.GetSummary();
                        if(scannerStatus != null) {
                            deviceStatus = new DeviceStatus(scannerStatus, keyTables, endian);
                        }
                        // Close is skipped if GetSummary or the DeviceStatus constructor throws;
                        // the catch below does not close the driver.
                        dll.Close();
                    }
                }
            } catch(Exception e) {
                exception = e;
                deviceStatus = null;
                // Exceptions are only written to debug output, so callers see just a null status.
                Diagnostics.Debug.WriteLine(exception);
            }
            return deviceStatus;
        }

        #endregion
    }
}
