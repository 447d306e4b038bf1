namespace Jaltavel.Device
{
    /// <summary>
    /// Type0: the oldest DLLs, with open, close, status and versions only.
    /// </summary>
    public unsafe partial class DllPort_Type0
    {
        public override bool IsValid()
        {
            // Loads the entry point before checking it, so IsValid can be called before Open.
            LoadDll();
            return IsValidCore(pGetType0Instance);
        }

        public override bool Open()
        {
            LoadDll();
            // OpenCore is never called when the entry point fails to load or is not valid.
            return IsValid() && OpenCore(deviceName);
        }

        public override bool Close()
        {
            return CloseCore();
        }

        public override string GetAPIVersion()
        {
            return GetAPIVersionCore();
        }

        public override string GetFirmwareVersion()
        {
            return GetFirmwareVersionCore();
        }

        public override uint GetStatus()
        {
            return GetStatusCore();
        }

        protected override void LoadDll()
        {
            LoadEntryPoints("GetType0Instance", ref pGetType0Instance);
        }
    }

    /// <summary>
    /// Type1: summary, event log and status tables through the DLL's function table.
    /// </summary>
    public unsafe partial class DllPort_Type1
    {
        /// <summary>
        /// Null while the entry point is not loaded. Every access calls the DLL's instance function
        /// again rather than keeping the pointer.
        /// </summary>
        private DllPortApi* Api { get { return pGetType1Instance == null ? null : pGetType1Instance(); } }

        public override bool IsValid()
        {
            LoadDll();
            return IsValidCore(pGetType1Instance);
        }

        public override bool Open()
        {
            // Open and Close are counted. Only the counted open and close touch the device, and
            // nested callers share one connection.
            return OpenCounted(ref openCount, "GetType1Instance", ref pGetType1Instance);
        }

        public override bool OpenPrinterW(string printername)
        {
            // The name is stored first because Open uses deviceName.
            deviceName = printername;
            return Open();
        }

        public override bool ReOpen()
        {
            // This loop ends only once openCount reaches zero, so each Close has to lower it. The
            // Open that follows then opens the device again rather than only counting up.
            while (openCount > 0)
                Close();
            return Open();
        }

        public override bool Close()
        {
            return CloseCounted(ref openCount);
        }

        public override bool IsConnected()
        {
            // Returns false without asking the DLL while nothing is open.
            return openCount > 0 && IsConnectedCore(Api);
        }

        public override string[] EnumPrinter()
        {
            // Loads the DLL itself, so printers can be listed before anything is opened.
            LoadDll();
            return EnumPrinterCore(Api);
        }

        public override string GetAPIVersion() { return GetAPIVersionCore(); }
        public override string GetFirmwareVersion() { return GetFirmwareVersionCore(); }
        public override uint GetStatus() { return GetStatusCore(); }
        public override string GetSummary() { return GetSummaryCore(Api); }
        public override long GetLastMachineEventNumber() { return GetLastMachineEventNumberCore(Api); }
        /// <summary>
        /// start and end are passed to the DLL unchanged.
        /// </summary>
        public override byte[] GetMachineEvent(uint start, uint end) { return GetMachineEventCore(Api, start, end); }
        public override byte[] GetSystemStatus() { return GetDataCore(Api, ServiceType.SystemStatus); }
        public override byte[] GetServiceStatus() { return GetDataCore(Api, ServiceType.ServiceStatus); }
        public override byte[] GetRealTimeStatus() { return GetDataCore(Api, ServiceType.RealTimeStatus); }
        public override byte[] GetUserSetting() { return GetDataCore(Api, ServiceType.UserSetting); }
        public override byte[] GetSystemSetting() { return GetDataCore(Api, ServiceType.SystemSetting); }

        protected override void LoadDll()
        {
            LoadEntryPoints("GetType1Instance", ref pGetType1Instance);
        }
    }

    /// <summary>
    /// Type2: as Type1, opened by printer name, without a firmware version or printer list.
    /// </summary>
    public unsafe partial class DllPort_Type2
    {
        private DllPortApi* Api { get { return pGetType2Instance == null ? null : pGetType2Instance(); } }

        public override bool IsValid()
        {
            LoadDll();
            return IsValidCore(pGetType2Instance);
        }

        public override bool OpenPrinterW(string printername)
        {
            deviceName = printername;
            // The name must be stored before the counted open, which opens the device by
            // deviceName.
            return OpenCounted(ref openCount, "GetType2Instance", ref pGetType2Instance);
        }

        public override bool ReOpen()
        {
            while (openCount > 0)
                Close();
            return Open();
        }

        public override bool Close()
        {
            return CloseCounted(ref openCount);
        }

        public override bool IsConnected()
        {
            // As in Type1, the DLL is asked only while openCount is above zero.
            return openCount > 0 && IsConnectedCore(Api);
        }

        public override string GetAPIVersion() { return GetAPIVersionCore(); }
        public override uint GetStatus() { return GetStatusCore(); }
        public override string GetSummary() { return GetSummaryCore(Api); }
        public override long GetLastMachineEventNumber() { return GetLastMachineEventNumberCore(Api); }
        public override byte[] GetMachineEvent(uint start, uint end) { return GetMachineEventCore(Api, start, end); }
        public override byte[] GetSystemStatus() { return GetDataCore(Api, ServiceType.SystemStatus); }
        public override byte[] GetServiceStatus() { return GetDataCore(Api, ServiceType.ServiceStatus); }
        public override byte[] GetRealTimeStatus() { return GetDataCore(Api, ServiceType.RealTimeStatus); }
        public override byte[] GetUserSetting() { return GetDataCore(Api, ServiceType.UserSetting); }
        public override byte[] GetSystemSetting() { return GetDataCore(Api, ServiceType.SystemSetting); }

        protected override void LoadDll()
        {
            LoadEntryPoints("GetType2Instance", ref pGetType2Instance);
        }
    }
}
