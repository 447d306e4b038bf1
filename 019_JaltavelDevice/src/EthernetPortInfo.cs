/*
 * Abstract, serializable port description that adds a settable port number to PortInfo; concrete
 * subclasses supply the rest.
 */
using System;

namespace Jaltavel.Device {

    /// Class EthernetPortInfo, a subclass of PortInfo.
    [Serializable]
    public abstract class EthernetPortInfo : PortInfo {

        #region Field

        protected int portNumber;

        #endregion

        #region Constructor

        public EthernetPortInfo() : base() {
        }

        #endregion

        #region Property

        /// <summary>
        /// Virtual, so subclasses can override it; this base version stores any int, including zero
        /// or negative values, without checks.
        /// </summary>
        public virtual int PortNumber {
            get {
                return portNumber;
            }
            set {
                portNumber = value;
            }
        }

        #endregion
    }
}
