/*
 * Carries only a byte-order setting, little endian by default, under the fixed name
 * "PresentationControlInfo". ServicePortInfoList reads it for each port when it builds its endian
 * table.
 */
using System;

namespace Jaltavel.Device {
    /// Class PresentationControlInfo, a subclass of Information<PresentationControlInfo>.
    [Serializable]
    public class PresentationControlInfo : Information<PresentationControlInfo> {

        #region Field

        private EndianType endianType;

        #endregion

        #region Constructor

        public PresentationControlInfo(EndianType endian) : base() {
            this.Name = "PresentationControlInfo";
            this.endianType = endian;
        }
        public PresentationControlInfo() : base() {
            this.Name = "PresentationControlInfo";
            this.endianType = EndianType.LittleEndian;
        }

        #endregion

        #region Property

        public EndianType EndianType {
            get {
                return this.endianType;
            }
            set {
                this.endianType = value;
            }
        }

        #endregion

        #region Method

        //
        // ICloneable

        public override object Clone() {
            // Only the endian value is carried over. The name is set again by the constructor, so
            // a renamed instance clones back to the fixed name.
            PresentationControlInfo clone = new PresentationControlInfo(endianType);
            return clone;
        }

        #endregion
    }
}
