/*
 * Collection of ServicePortInfo entries found by service type, name or index; each lookup returns
 * the first match or null. Besides cloning entry by entry, it flattens the ports into two
 * dictionaries keyed by port name, one holding key table arrays and one holding byte orders, which
 * is the form exposed through IDataObjectConverter.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Jaltavel.Device {
    /// Class ServicePortInfoList, a subclass of Information<ServicePortInfoList>, implements IEnumerable, IDataObjectConverter.
    [Serializable]
    public class ServicePortInfoList : Information<ServicePortInfoList>, IEnumerable, IDataObjectConverter {

        #region Field

        private List<ServicePortInfo> list;

        #endregion

        #region Constructor

        public ServicePortInfoList() : base() {
            list = new List<ServicePortInfo>();
            base.Name = "ServicePortInfoList";
        }

        #endregion

        #region Property

        /// ServicePortInfo's indexer with ServiceType;
        public ServicePortInfo this[ServiceType serviceType] {
            get {
                // The first port of that type wins; a later port of the same type can still be
                // reached by index or name.
                return Find(serviceType);
            }
        }
        /// ServicePortInfo's indexer with name;
        public ServicePortInfo this[string name] {
            get {
                return Find(name);
            }
        }
        /// ServicePortInfo's indexer with wrapped list.
        public ServicePortInfo this[int index] {
            get {
                return list[index];
            }
        }
        /// Count.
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
            ServicePortInfo servicePortInfo = null;

            ServicePortInfoList clone = new ServicePortInfoList();
            foreach(ServicePortInfo info in list) {
                servicePortInfo = info.Clone() as ServicePortInfo;

                // The as cast yields null only when an entry's Clone returns some other type; such
                // entries are dropped, so the clone can be shorter than the source.
                if(servicePortInfo != null) {
                    clone.Add(servicePortInfo);
                }
            }
            return clone;
        }

        public void Add(ServicePortInfo info) {
            list.Add(info);
        }
        public void AddRange(IEnumerable<ServicePortInfo> infos) {
            list.AddRange(infos);
        }

        public bool Remove(ServicePortInfo info) {
            return list.Remove(info);
        }

        public void Clear() {
            list.Clear();
        }

        public ServicePortInfo Find(ServiceType serviceType) {

            foreach(ServicePortInfo info in list) {
                if(info.ServiceType == serviceType) {
                    return info;
                }
            }

            return null;
        }
        public ServicePortInfo Find(string name) {

            foreach(ServicePortInfo info in list) {
                if(info.Name == name) {
                    return info;
                }
            }

            return null;
        }

        /// Array of ServicePortInfo.
        public ServicePortInfo[] ToArray() {
            return this.list.ToArray();
        }

        //
        // IDataObjectConverter

        /// Convert a list of service port to a dictionary of Name-KeyTable Array.
        public virtual IDictionary<string, KeyTable[]> ToDataObjectTable() {

            // A later port with the same name replaces an earlier one: the old entry is removed
            // first, and the new one is added only if it has tables. For example, A with 2 tables
            // followed by A with 0 tables leaves no A key, while the reverse order leaves A with 2
            // tables.
            Dictionary<string, KeyTable[]> table = new Dictionary<string, KeyTable[]>();

            foreach(ServicePortInfo info in list) {

                if(table.ContainsKey(info.Name)) {
                    table.Remove(info.Name);
                }
                if(info.KeyTableList.Length > 0) {
                    // KeyTableList builds a new array on each access, so the stored array is not
                    // the one whose Length was tested, but it holds the same tables.
                    table.Add(info.Name, info.KeyTableList);
                }
            }
            // A new dictionary is built on each call, so callers can change it without affecting
            // this list.
            return table as IDictionary<string, KeyTable[]>;
        }

        public virtual IDictionary<string, EndianType> ToEndianTable() {

            Dictionary<string, EndianType> table = new Dictionary<string, EndianType>();

            foreach(ServicePortInfo info in list) {

                if(table.ContainsKey(info.Name)) {
                    table.Remove(info.Name);
                }
                // The same last-wins rule applies, but every port is added, even one without key
                // tables, so this table can have keys that ToDataObjectTable leaves out.
                table.Add(info.Name, info.PresentationControlInfo.EndianType);
            }
            return table as IDictionary<string, EndianType>;
        }

        //
        // IEnumerable

        public virtual new IEnumerator GetEnumerator() {
            // Non-generic enumerator; adding, removing or clearing during enumeration makes the
            // next MoveNext throw.
            return list.GetEnumerator();
        }

        #endregion
    }
}
