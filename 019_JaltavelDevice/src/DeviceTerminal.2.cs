using System;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace Jaltavel.Device {
    public enum DeviceType {
        /// <summary>
        /// -1 keeps UnKnown apart from the real kinds, which count up from Printer at 0.
        /// </summary>
        UnKnown = -1,
        Printer,
        PrintAndCut,
        Cutter,
        MillingMachine,
        ThreeDimensionalPrinter,
        // The device kinds whose status 009's ActiveDeviceStatus words apart.
        RDI0,
        RDII0,
        RMM0,
        RAO0,
        CL60,
        // The device kinds that event mail tells apart.
        Rip,
        Raster,
        Summit,
        Gocco,
        Mera,
        Stella,
    }

    public enum ServiceType : byte {
        /// <summary>
        /// Backed by byte, so every value must fit in 0x00 to 0xff; 0xff is kept for Unknown.
        /// </summary>
        Unknown = 0xff,
        Version = 0x01,
        Summary = 0x02,
        HostLog = 0x03,
        Icp = 0x04,
        Console = 0x05,
        JobData = 0x06,
        Monitor = 0x07,
        SystemStatus = 0x10,
        ServiceStatus = 0x11,
        RealTimeStatus = 0x12,
        UserSetting = 0x13,
        SystemSetting = 0x14,
        /// <summary>
        /// Event log values start a new range at 0x20, after the status and setting values at 0x10
        /// to 0x14.
        /// </summary>
        EventLogNumber = 0x20,
        EventLog = 0x21,
        // The status reading that event mail takes ink levels from, and the present status.
        InkStatus = 0x30,
        Present = 0x31,
    }

    public enum ConnectionType {
        Ethernet,
        Usb,
        UsbDll,
        Serial,
        Remote,
    }

    public enum NotifyMode {
        /// <summary>
        /// None is -1 so All takes 0, the enum's default value.
        /// </summary>
        None = -1,
        All,
        Changed,
    }

    public enum VerifyingDeviceType {
        /// <summary>
        /// Invalid is -1 so a default VerifyingDeviceType is Ethernet, not Invalid.
        /// </summary>
        Invalid = -1,
        Ethernet,
        Usb,
        Remote,
    }

    public delegate void DeviceTerminalEventHandler(object sender, DeviceTerminalEventArgs e);
}
