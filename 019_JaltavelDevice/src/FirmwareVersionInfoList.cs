/*
 * Ordered collection of FirmwareVersionInfo entries that keeps insertion order until
 * LatestVerisonInfo sorts it in place. Lookup by version string is a linear scan that returns the
 * first exact match. Clone copies each entry through its own Clone, so the copy shares no version
 * objects with the original.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jaltavel.Device {
    /// Class FirmwareVersionInfoList, a subclass of Information<FirmwareVersionInfoList>, implements IEnumerable.
    [Serializable]
    public class FirmwareVersionInfoList : Information<FirmwareVersionInfoList>, IEnumerable {

        #region Field

        private List<FirmwareVersionInfo> list;

        #endregion

        #region Constructor

        public FirmwareVersionInfoList() : base() {
            list = new List<FirmwareVersionInfo>();
            this.Name = "FirmwareVersionInfoList";
        }

        #endregion

        #region Property

        /// FirmwareVersionInfo's indexer with version string.
        public FirmwareVersionInfo this[string version] {
            get {
                // Returns null rather than throwing when no entry has that version.
                return Find(version);
            }
        }
        /// FirmwareVersionInfo's indexer.
        public FirmwareVersionInfo this[int index] {
            get {
                // Throws ArgumentOutOfRangeException outside 0..Count-1, unlike the string
                // indexer, which returns null.
                return list[index];
            }
        }
        /// Latest FirmwareVersionInfo. 
        public FirmwareVersionInfo LatestVerisonInfo {
            get {
                if(list.Count <= 0) { return null; }
                // Sorting uses FirmwareVersionInfo.CompareTo, so the last element is the highest
                // version. The sort reorders the stored list, so index access afterwards sees
                // sorted order. The sort is not stable, so entries that compare equal may swap
                // places.
                list.Sort();
                return list[list.Count - 1];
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
            FirmwareVersionInfo fVersionInfo = null;

            FirmwareVersionInfoList infolist = new FirmwareVersionInfoList();
            foreach(FirmwareVersionInfo info in list) {
                fVersionInfo = info.Clone() as FirmwareVersionInfo;
                infolist.Add(fVersionInfo);
            }

            return infolist;
        }

        public void Add(FirmwareVersionInfo info) {
            // Duplicates are not rejected; Find returns the earliest added match.
            list.Add(info);
        }
        public void AddRange(IEnumerable<FirmwareVersionInfo> infos) {
            list.AddRange(infos);
        }

        public bool Remove(FirmwareVersionInfo info) {
            return list.Remove(info);
        }

        public void Clear() {
            list.Clear();
        }

        /// FirmwareVersionInfo's finder with version string.
        public FirmwareVersionInfo Find(string versionNumber) {

            foreach(FirmwareVersionInfo info in list) {
                // string.Compare is case-sensitive and culture-aware, and two nulls compare equal,
                // so a null version string finds an entry whose VersionNumber is null.
                if(string.Compare(info.VersionNumber, versionNumber) == 0) {
                    return info;
                }
            }

            return null;
        }

        //
        // IEnumerable

        /// IEnumerator
        public virtual new IEnumerator GetEnumerator() {
            // Non-generic enumerator over the internal list; adding, removing or clearing during
            // enumeration makes the next MoveNext throw.
            return list.GetEnumerator();
        }

        /// Array of FirmwareVersionInfo.
        public FirmwareVersionInfo[] ToArray() {
            return this.list.ToArray();
        }
        #endregion
    }
}
