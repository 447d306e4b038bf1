using System;
using System.IO;
using System.ServiceModel;
using BranoZa.Components.DeviceSetting.DeviceManagementServiceReferenceFS;

namespace BranoZa.Components.DeviceSetting.FieldService
{
    /// <summary>
    /// Uploads a device's history file to the field-service server (FieldService edition only).
    /// </summary>
    public class FieldServiceClient
    {
        readonly CombinedDeviceInfo combinedDeviceInfo;

        public FieldServiceClient(CombinedDeviceInfo combinedDeviceInfo)
        {
            this.combinedDeviceInfo = combinedDeviceInfo;
        }

        public DeviceHistoryManager DeviceHistoryManager { get; set; }

        public string ServiceUrl { get; set; }

        public string ServicemanId { get; set; }

        /// <summary>
        /// Sends the device's history file under the serviceman's ID; throws
        /// FieldServiceClientException when the file is missing or the service refuses it.
        /// </summary>
        public void UploadDHF()
        {
            // A missing file fails before any service call.
            string filePath = DeviceHistoryManager.MakeDeviceHistoryFilePath(combinedDeviceInfo);
            if (!File.Exists(filePath))
                throw new FieldServiceClientException(FieldServiceClientResultCode.FileNotFound);

            string content;
            try
            {
                content = File.ReadAllText(filePath);
            }
            catch (Exception e)
            {
                // Any read failure is reported as FileAccessFailed.
                throw new FieldServiceClientException(FieldServiceClientResultCode.FileAccessFailed, e);
            }

            var factory = new ChannelFactory<IDeviceManagementService>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(ServiceUrl));
            UploadResultCode result;
            try
            {
                result = factory.CreateChannel().UploadDHF(ServicemanId, combinedDeviceInfo.LastValidDeviceInfo.ModelName, combinedDeviceInfo.LastValidDeviceInfo.SerialNumber, content);
                factory.Close();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                // After a failure the channel is aborted, not closed.
                factory.Abort();
                throw new FieldServiceClientException(FieldServiceClientResultCode.ServiceClientError, e);
            }
            // Every non-success answer is reported as InvalidDevice.
            if (result != UploadResultCode.Success)
                throw new FieldServiceClientException(FieldServiceClientResultCode.InvalidDevice);
        }
    }

    public class FieldServiceClientException : Exception
    {
        public FieldServiceClientException(FieldServiceClientResultCode resultCode, Exception innerException = null)
            : base(resultCode.ToString(), innerException)
        {
            ResultCode = resultCode;
        }

        public FieldServiceClientResultCode ResultCode { get; private set; }
    }
}
