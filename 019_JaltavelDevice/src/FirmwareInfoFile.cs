using System;
using System.IO;

namespace Jaltavel.Device {
    /// Abstract class FirmwareInfoFile.
    [Serializable]
    public abstract class FirmwareInfoFile {

        #region Field

        protected string path;
        /// <summary>
        /// Subclasses set this themselves; the constructor leaves it null.
        /// </summary>
        protected string extlibrarypath;

        #endregion

        #region Constructor

        protected FirmwareInfoFile() {
            // Starts empty rather than null.
            this.path = string.Empty;
        }

        #endregion

        #region Property

        public string Path {
            get {
                return path;
            }
            set {
                path = value;
            }
        }

        #endregion

        #region Abstract

        /// Read from stream and store it to FirmwareInfo.
        public abstract void Read(Stream fmiFileStream, FirmwareInfo firmwareInfo, string extlibrarypath);

        /// Read from file and store it to FirmwareInfo.
        public abstract void Read(string filePath, FirmwareInfo firmwareInfo, string extlibrarypath);
        /// Read from file, return value.
        public abstract FirmwareInfo Read(string filePath, string extlibrarypath);

        /// Write it to file from FirmwareInfo.
        public abstract void Write(string filePath, FirmwareInfo firmwareInfo);

        #endregion
    }
}
