using System;
using System.Diagnostics;
using System.IO;

namespace Jaltavel.Device {
    /// <summary>
    /// One .fmi file: the series, device type, models and, per firmware version, its service
    /// ports. Read goes through the FirmwareInfoFile given (an XML .fmi by default).
    /// </summary>
    [Serializable]
    public class FirmwareInfo {

        #region Field

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FirmwareInfoFile file;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ModelInfoList modelInfoList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private FirmwareVersionInfoList firmwareVersionInfoList;

        #endregion

        #region Constructor

        public FirmwareInfo() : this(new FirmwareInfoXmlFile()) {
        }

        public FirmwareInfo(FirmwareInfoFile file) {
            this.file = file;
            this.FilePath = string.Empty;
            this.Version = string.Empty;
            this.SeriesName = string.Empty;
            this.DeviceType = DeviceType.UnKnown;
            this.modelInfoList = new ModelInfoList();
            this.firmwareVersionInfoList = new FirmwareVersionInfoList();
        }

        #endregion

        #region Property

        public string FilePath { get; set; }

        /// <summary>
        /// Folder the DLL names of Dll ports are resolved against.
        /// </summary>
        public string ExtLibraryBasePath { get; set; }

        public string Version { get; set; }

        public string SeriesName { get; set; }

        public DeviceType DeviceType { get; set; }

        public ModelInfoList ModelInfoList {
            get { return modelInfoList; }
        }

        public FirmwareVersionInfoList FirmwareVersionInfoList {
            get { return firmwareVersionInfoList; }
        }

        #endregion

        #region Method

        public void Read(Stream fmiFileStream) {
            file.Read(fmiFileStream, this, ExtLibraryBasePath);
        }

        public void Read(string filePath) {
            this.FilePath = filePath;
            file.Read(filePath, this, ExtLibraryBasePath);
        }

        #endregion
    }
}
