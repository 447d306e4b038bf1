/*
 * Describes one firmware version: the version string is kept in the inherited Name, alongside a
 * list of service ports. Clone deep-copies that port list. CompareTo orders versions segment by
 * segment on the dot separator, and FirmwareVersionInfoList relies on this ordering to pick its
 * latest version.
 */
using System;

namespace Jaltavel.Device {
    /// Class FirmwareVersionInfo, a subclass of Information<FirmwareVersionInfo> implements IComparable<FirmwareVersionInfo>.
    [Serializable]
    public class FirmwareVersionInfo : Information<FirmwareVersionInfo>, IComparable<FirmwareVersionInfo> {

        #region Field

        ServicePortInfoList servicePortInfoList;
        static readonly char[] sp = new char[] { '.' };

        #endregion

        #region Constructor

        public FirmwareVersionInfo() {
            this.servicePortInfoList = new ServicePortInfoList();
        }

        #endregion

        #region Property

        /// <summary>
        /// Read-only alias for Name; there is no setter here, so the version is assigned through
        /// Name.
        /// </summary>
        public string VersionNumber {
            get {
                return base.Name;
            }
        }

        public ServicePortInfoList ServicePortInfoList {
            get { return this.servicePortInfoList; }
        }

        #endregion

        #region Override

        //
        // ICloneable

        public override object Clone() {
            // The new instance's own empty port list is replaced by a deep copy, so the clone and
            // the original share no port entries.
            FirmwareVersionInfo info = new FirmwareVersionInfo();
            info.Name = this.Name;
            info.servicePortInfoList = (ServicePortInfoList)this.servicePortInfoList.Clone();
            return info;
        }

        //
        // IComparable<FirmwareVersionInfo>

        public virtual int CompareTo(FirmwareVersionInfo other) {
            // Only '.' separates segments and empty segments are kept, so "1..2" yields three
            // parts with an empty middle one.
            string[] arr1 = this.VersionNumber.Split(sp);//"主要.次要" で分割
            string[] arr2 = other.VersionNumber.Split(sp);

            int arr1len = arr1.Length;
            if (arr1len == 0) { return this.VersionNumber.CompareTo(other.VersionNumber); }
            
            int arr2len = arr2.Length;
            if (arr2len == 0) { return this.VersionNumber.CompareTo(other.VersionNumber); }

            int n = Math.Min(arr1len, arr2len);
            for (int i = 0; i < n; i++)
            {
                // Numeric parts are compared as numbers, so 1.10 counts as newer than 1.9;
                // other parts are compared as strings.
                int p1, p2;
                // If either part fails to parse, both are compared as strings: "3" against "3b" is
                // compared as text and "3" sorts first.
                int res = (int.TryParse(arr1[i], out p1) && int.TryParse(arr2[i], out p2))
                    ? p1.CompareTo(p2)
                    : arr1[i].CompareTo(arr2[i]);
                if (res != 0) return res;
            }
            // When every shared segment matches, the version with more segments is greater: 1.2
            // against 1.2.0 compares 2 with 3, so 1.2 sorts first.
            return arr1len.CompareTo(arr2len);
        }
        #endregion
    }
}
