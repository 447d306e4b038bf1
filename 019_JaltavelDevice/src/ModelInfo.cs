/*
 * Describes one model: its long name (stored in the inherited Name), an alternate MIB model name,
 * a bitmap file name, head position indexes, an ink configuration and an arbitrary tag. The
 * constructor initialises every field except the tag to a non-null value. ModelInfoList.Find
 * matches a model by either of its two names.
 */
using System;

namespace Jaltavel.Device {

    /// Class ModelInfo, a subclass of Information<ModelInfo>.
    [Serializable]
    public class ModelInfo : Information<ModelInfo> {

        #region Field

        protected string mibModelName;
        protected string bitmapFileName;
        protected int[] headPositionIndexList;
        protected InkConfigList inkConfigList;
        protected object tag;

        #endregion

        #region Constructor

        public ModelInfo() : base() {
            this.Name = string.Empty;
            this.mibModelName = string.Empty;
            this.bitmapFileName = string.Empty;
            // An empty array rather than null, so readers can use Length without a null check.
            this.headPositionIndexList = new int[0];
            this.inkConfigList = new InkConfigList();
        }

        #endregion

        #region Property

        /// <summary>
        /// Alias of Name; ModelInfoList.Find compares it with ==, an exact ordinal, case-sensitive
        /// match.
        /// </summary>
        public string LongModelName {
            get {
                return this.Name;
            }
            set {
                this.Name = value;
            }
        }

        public string MibModelName {
            get {
                return mibModelName;
            }
            set {
                mibModelName = value;
            }
        }

        public string BitmapFileName {
            get {
                return bitmapFileName;
            }
            set {
                bitmapFileName = value;
            }
        }

        /// <summary>
        /// The setter accepts null; Clone then copies null instead of cloning an array.
        /// </summary>
        public int[] HeadPositionIndexList {
            get {
                return headPositionIndexList;
            }
            set {
                headPositionIndexList = value;
            }
        }

        public InkConfigList InkConfigList {
            get {
                return inkConfigList;
            }
            set {
                inkConfigList = value;
            }
        }

        /// <summary>
        /// Opaque caller data; this class never reads it.
        /// </summary>
        public object Tag {
            get {
                return tag;
            }
            set {
                tag = value;
            }
        }

        #endregion

        #region Method

        //
        // ICloneable

        public override object Clone() {
            // Copies the name strings and head positions; ink config and tag are shared with the
            // original.
            ModelInfo modelInfo = new ModelInfo();
            modelInfo.Name = this.Name;
            modelInfo.mibModelName = this.mibModelName;
            modelInfo.bitmapFileName = this.bitmapFileName;
            // An int array clone is fully independent: if the original holds {0, 2} and the
            // clone's element 1 is set to 5, the original still holds {0, 2}.
            modelInfo.headPositionIndexList = this.headPositionIndexList == null ? null : (int[])this.headPositionIndexList.Clone();
            modelInfo.inkConfigList = this.inkConfigList;
            modelInfo.tag = this.tag;
            return modelInfo;
        }

        #endregion
    }
}
