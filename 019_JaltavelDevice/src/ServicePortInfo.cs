/*
 * Pairs a service type with a port description, a list of key tables and a byte-order setting. The
 * service type and port are fixed at construction; the parameterless form leaves the type Unknown
 * and the port null. The key tables change only through the add, remove and clear methods. Clone
 * deep-copies the port, every key table and the presentation settings.
 */
using System;
using System.Collections.Generic;

namespace Jaltavel.Device {

    /// Class ServicePortInfo, a subclass of Information<ServicePortInfo>.
    [Serializable]
    public class ServicePortInfo : Information<ServicePortInfo> {

        #region Field

        protected ServiceType serviceType;
        protected PortInfo portInfo;
        protected List<KeyTable> keyTableList;
        protected PresentationControlInfo presentationControlInfo;

        #endregion

        #region Constructor

        public ServicePortInfo(ServiceType serviceType, PortInfo portInfo) : base() {
            this.portInfo = portInfo;
            this.keyTableList = new List<KeyTable>();
            this.serviceType = serviceType;
            // Starts as little endian through PresentationControlInfo's parameterless constructor.
            this.presentationControlInfo = new PresentationControlInfo();
        }
        public ServicePortInfo() : base() {
            this.keyTableList = new List<KeyTable>();
            this.serviceType = ServiceType.Unknown;
            this.presentationControlInfo = new PresentationControlInfo();
        }

        #endregion

        #region Property

        public ServiceType ServiceType {
            get {
                return serviceType;
            }
        }
        public PortInfo PortInfo {
            get {
                return portInfo;
            }
        }
        /// <summary>
        /// Builds a new array on each access, so changing the array does not change this port's
        /// list, but the KeyTable objects themselves are shared.
        /// </summary>
        public KeyTable[] KeyTableList {
            get {
                return keyTableList.ToArray();
            }
        }

        /// PresentationControlInfo.
        public PresentationControlInfo PresentationControlInfo {
            get {
                return this.presentationControlInfo;
            }
            // The object is stored by reference, so later changes made through the caller's
            // reference alter this port's byte order.
            set {
                presentationControlInfo = value;
            }
        }

        #endregion

        #region Method

        //
        // ICloneable

        public override object Clone() {
            ServicePortInfo info = new ServicePortInfo();

            info.Name = this.Name;
            info.serviceType = this.serviceType;
            info.portInfo = (PortInfo)this.portInfo.Clone();
            foreach(KeyTable table in keyTableList) {
                // AddKeyTable is used so the clone keeps the same table order as the original.
                info.AddKeyTable((KeyTable)table.Clone());
            }
            info.presentationControlInfo = (PresentationControlInfo)presentationControlInfo.Clone();
            return info;
        }

        public void AddKeyTable(KeyTable keyTable) {
            keyTableList.Add(keyTable);
        }
        public void AddRangeKeyTable(IEnumerable<KeyTable> keyTables) {
            keyTableList.AddRange(keyTables);
        }

        public void RemoveKeyTable(KeyTable keyTable) {
            // Remove deletes only the first equal entry; a table that is not present is ignored.
            if(keyTableList.Contains(keyTable)) {
                keyTableList.Remove(keyTable);
            }
        }

        public void ClearKeyTableList() {
            keyTableList.Clear();
        }

        public KeyTable FindKeyTable(string tableName) {

            foreach(KeyTable table in keyTableList) {
                // Exact, case-sensitive name match; when several tables share a name, the first
                // one added wins.
                if(table.Name == tableName) {
                    return table;
                }
            }

            return null;
        }
        #endregion
    }
}
