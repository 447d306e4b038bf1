/*
 * Collection of ModelInfo entries in insertion order, searchable by index or by either of each
 * model's two names. Clone builds a new list of cloned entries, though each clone still shares its
 * ink configuration with its source, as ModelInfo.Clone does.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jaltavel.Device {
    /// Class ModelInfoList, a subclass of Information<ModelInfoList>.
    [Serializable]
    public class ModelInfoList : Information<ModelInfoList>, IEnumerable {

        #region Field

        private List<ModelInfo> list;

        #endregion

        #region Constructor

        public ModelInfoList() : base() {
            list = new List<ModelInfo>();
            this.Name = "ModelInfoList";
        }

        #endregion

        #region Property

        /// ModelInfo's indexer with model name.
        public ModelInfo this[string modelName] {
            get {
                // Returns null when no model has that long or MIB name.
                return this.Find(modelName);
            }
        }

        /// ModelInfo's indexer.
        public ModelInfo this[int index] {
            get {
                // Throws ArgumentOutOfRangeException outside 0..Count-1, unlike the name indexer,
                // which returns null.
                return list[index];
            }
        }

        /// Count
        public int Count {
            get {
                return list.Count;
            }
        }

        #endregion

        #region Method

        //
        // ICloneable

        public override object Clone() {
            ModelInfoList modelInfoList = new ModelInfoList();
            ModelInfo modelInfo = null;

            foreach(ModelInfo mi in list) {
                // Entries are cloned one by one, so the new list's ModelInfo objects differ from
                // the originals; removing or adding in either list leaves the other unchanged.
                modelInfo = mi.Clone() as ModelInfo;
                modelInfoList.Add(modelInfo);
            }

            return modelInfoList;
        }

        public void Add(ModelInfo info) {
            // Duplicates are allowed; Find returns whichever matching entry was added first.
            list.Add(info);
        }
        public void AddRange(IEnumerable<ModelInfo> infos) {
            list.AddRange(infos);
        }

        public bool Remove(ModelInfo info) {
            return list.Remove(info);
        }

        public void Clear() {
            list.Clear();
        }

        /// ModelInfo's finder with model name.
        /// The model name is valid both LongName and MibModelName.
        public ModelInfo Find(string modelName) {

            foreach(ModelInfo info in list) {
                // The first entry matching either name wins. If one model's MibModelName equals
                // another model's long name, the earlier added entry is returned.
                if((info.LongModelName == modelName) ||
                   (info.MibModelName == modelName)) {
                    return info;
                }
            }

            return null;
        }

        /// Array of ModelInfo.
        public ModelInfo[] ToArray() {
            return this.list.ToArray();
        }

        //
        // IEnumerable

        public virtual new IEnumerator GetEnumerator() {
            return list.GetEnumerator();
        }

        #endregion
    }
}
