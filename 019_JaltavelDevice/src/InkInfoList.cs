/*
 * InkConfig pairs a name with a file name and an array of integer indexes. InkConfigList keeps an
 * ordered list of them, with the fixed name "InkConfigList", and enumerates them through the
 * non-generic IEnumerable. Cloning the list clones each entry, but InkConfig.Clone shares the
 * index array. Changing elements of that array in a clone therefore also changes the original,
 * while assigning a new array through the setter does not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jaltavel.Device {
    #region " InkInfo "
    [Serializable()]
    public class InkConfig : Information<InkConfig> {
        /// <summary>
        /// Starts the name and file name empty and the index array empty rather than null.
        /// </summary>
        public InkConfig() {
            this.Name = string.Empty;
            this.dsrFileName = string.Empty;
            this.inkIndexList = new int[0];
        }

        /// <summary>
        /// DSR File Name
        /// </summary>
        public string DsrFileName {
            get {
                return dsrFileName;
            }
            set {
                dsrFileName = value;
            }
        }

        public int[] InkIndexList {
            get {
                return inkIndexList;
            }
            set {
                inkIndexList = value;
            }
        }

        /// <summary>
        /// The array reference is shared, not copied.
        /// </summary>
        public override object Clone() {
            InkConfig newone = new InkConfig();
            newone.Name = this.Name;
            newone.dsrFileName = this.dsrFileName;
            newone.inkIndexList = this.inkIndexList;
            return newone;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dsrFileName;

         int[] inkIndexList;
    }
    #endregion

    #region " Ink Info List "
    /// <summary>
    /// インク情報リスト
    /// </summary>
    [Serializable()]
    public class InkConfigList : Information<InkConfigList>, IEnumerable {

        public InkConfigList() {
            this.list = new List<InkConfig>();
            this.Name = "InkConfigList";
        }
        
        /// <summary>
        /// Null entries are accepted here, but Clone later throws NullReferenceException when it
        /// reaches one.
        /// </summary>
        public void Add(InkConfig info) {
            this.list.Add(info);
        }
        public void AddRange(IEnumerable<InkConfig> infos) {
            this.list.AddRange(infos);
        }

        public bool Remove(InkConfig info) {
            return this.list.Remove(info);
        }

        public void Clear() {
            this.list.Clear();
        }

        /// <summary>
        /// Read-only access. An index outside 0 to count-1 throws ArgumentOutOfRangeException.
        /// </summary>
        public InkConfig this[int index] {
            get {
                return this.list[index];
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<InkConfig> list;

        /// <summary>
        /// Enumerates the live list, so adding or removing entries during a foreach throws
        /// InvalidOperationException.
        /// </summary>
        public virtual IEnumerator GetEnumerator() {
            return this.list.GetEnumerator();
        }

        /// <summary>
        /// The clone's Name comes from the constructor, "InkConfigList", not from this instance's
        /// Name.
        /// </summary>
        public override object Clone() {
            var newone = new InkConfigList();

            foreach (var val in this.list) {
                var val2 = (InkConfig)val.Clone();
                newone.Add(val2);
            }
            return newone;
        }
    }
    #endregion
}
