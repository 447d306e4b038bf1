/*
 * Adds a lock-guarded flag to the common remote management info, which marks that a replace event
 * number upload is needed. Create, Clone and CopyTo each copy the base fields first and then the
 * flag. That way a copy keeps both the base data and this type's own state.
 */
namespace BranoZa.Components.DeviceSetting
{
    using System;

    using BranoZa.Common.RemoteService;

    public class RemoteManagementInfo : BranoZa.Common.RemoteService.RemoteManagementInfo
    {
        /// <summary>
        /// Guards only the flag; the base class fields are not covered by this lock.
        /// </summary>
        private object accessLocker = new object();

        private bool replaceEventNumberUploadNeeded;

        public bool ReplaceEventNumberUploadNeeded
        {
            get
            {
                lock (accessLocker)
                {
                    return this.replaceEventNumberUploadNeeded;
                }
            }

            set
            {
                lock (accessLocker)
                {
                    this.replaceEventNumberUploadNeeded = value;
                }
            }
        }

        /// <summary>
        /// True only when WelsalioID is set and both ComputerName and InstallationID are null or
        /// empty.
        /// </summary>
        public bool HasRegisteredViaProductSupport
        {
            get
            {
                if (string.IsNullOrEmpty(this.WelsalioID) == false &&
                    string.IsNullOrEmpty(this.ComputerName) &&
                    string.IsNullOrEmpty(this.InstallationID))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Wraps common info in this type. A null argument gives a default instance whose flag is
        /// false.
        /// </summary>
        public static RemoteManagementInfo Create(BranoZa.Common.RemoteService.RemoteManagementInfo commonInfo)
        {
            var info = new RemoteManagementInfo();
            if (commonInfo != null)
            {
                commonInfo.CopyTo(info);
            }

            return info;
        }

        /// <summary>
        /// Builds this derived type, not the base type, so the flag is carried over into the clone.
        /// </summary>
        public override object Clone()
        {
            var dst = new RemoteManagementInfo();
            this.CopyTo(dst);
            return dst;
        }

        public void CopyTo(RemoteManagementInfo dst)
        {
            // Base fields are copied first; the flag is set afterwards through its locked setter.
            base.CopyTo(dst);
            dst.ReplaceEventNumberUploadNeeded = this.ReplaceEventNumberUploadNeeded;
        }
    }
}
