using System;
using System.IO;
using System.Windows.Forms;
using BranoZa.Common.RemoteService;
using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// The device-management steps that the device setting, its pages and the remote-management
    /// form share: reading a device's status, asking and setting its management on the server, and
    /// uploading its history.
    /// </summary>
    public static class DeviceManagedOperation
    {
        const uint STATUS_TIMEOUT = 3000;

        /// <summary>
        /// Reads the device's status; true when it answered (the status is then kept on it).
        /// </summary>
        public static bool UpdateDevicesStatus(CombinedDeviceInfo info)
        {
            Jaltavel.Device.DeviceStatus status = DeviceStatusWatcher.GetStatus(info, STATUS_TIMEOUT);
            if (status == null)
                return false;
            info.SetDeviceStatus(status);
            return true;
        }

        public static bool QueryAllRemoteInfo(RemoteInfoManager manager, CombinedDeviceInfoList list)
        {
            return manager.QueryAllRemoteInfo(list);
        }

        public static bool QueryRemoteInfo(RemoteInfoManager manager, CombinedDeviceInfo info)
        {
            return manager.QueryRemoteInfo(info);
        }

        /// <summary>
        /// Asks the server to put the device in the given management state. The device takes the
        /// state the server answers with (its current assignment), or the requested one on a plain
        /// "OK".
        /// </summary>
        public static bool SetRemoteManagementInfo(RemoteInfoManager manager, CombinedDeviceInfo info, RemoteManagementStatus status)
        {
            var request = (RemoteManagementInfo)info.RemoteManagementInfo.Clone();
            manager.ApplyRemoteManagementStatus(status, request);
            RemoteManagementInfo response;
            if (!manager.SetRemoteManagementInfo(info, request, out response))
                return false;
            (response ?? request).CopyTo(info.RemoteManagementInfo);
            return true;
        }

        public static void ShowSetRemoteManagementInfoMessageBox(IWin32Window owner)
        {
            MessageBox.Show(owner, ResourceService.GetString("DeviceSettingForm_CannotConnectServer"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// The first upload of a newly managed device may find its events already on the server.
        /// </summary>
        public static bool IsInitialUploadResultSucceed(UploadDeviceHistoryResult result)
        {
            return result == UploadDeviceHistoryResult.OK || result == UploadDeviceHistoryResult.AlreadyExistEvents;
        }

        /// <summary>
        /// The last upload before management ends; a device the server no longer manages from here
        /// has nothing to hand over.
        /// </summary>
        public static bool IsFinalUploadResultSucceed(UploadDeviceHistoryResult result)
        {
            return IsInitialUploadResultSucceed(result)
                || result == UploadDeviceHistoryResult.InvalidManagedPC
                || result == UploadDeviceHistoryResult.UnregisteredDevice;
        }

        /// <summary>
        /// Asks the server whether and from which event it takes the history; when it does, the
        /// history from that event on is written to a file and uploaded.
        /// </summary>
        public static UploadDeviceHistoryResult UploadDeviceHistory(CombinedDeviceInfo info, UploadDeviceHistoryUploadType uploadType, DeviceHistoryManager historyManager, RemoteInfoManager manager)
        {
            uint maxEventNumber = info.RemoteManagementInfo.MaxEventSequenceNumber;
            UploadDeviceHistoryResult result = manager.UploadDeviceHistory_Request(info, uploadType, ref maxEventNumber);
            if (result != UploadDeviceHistoryResult.OK)
                return result;

            string filePath;
            uint dataSize;
            if (!historyManager.CreateDhyFile(info, 0, maxEventNumber, out filePath, out dataSize))
                return UploadDeviceHistoryResult.NG;
            try
            {
                return manager.UploadDeviceHistory_Upload(info, uploadType, maxEventNumber, filePath);
            }
            finally
            {
                File.Delete(filePath);
            }
        }
    }
}
