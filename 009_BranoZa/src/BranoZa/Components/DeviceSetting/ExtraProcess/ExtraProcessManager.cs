using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using BranoZa.Common;
using BranoZa.Components.DeviceSetting.ExtraProcessServiceReference;

namespace BranoZa.Components.DeviceSetting.ExtraProcess
{
    /// <summary>
    /// Manager edition: asks the extra-process service, at each interval, which of the devices
    /// this PC manages should send their history, and sends it.
    /// </summary>
    public class ExtraProcessManager
    {
        /// <summary>
        /// One hour. The first run is at Start (due time 0).
        /// </summary>
        const int INTERVAL = 60 * 60 * 1000;

        readonly object locker = new object();
        Timer timer;
        // The devices this PC manages, as the service names them, with what the service asks.
        Dictionary<CombinedDeviceInfo, ExtraProcessType> targets = new Dictionary<CombinedDeviceInfo, ExtraProcessType>();

        public ContentPage ExtraProcessService { get; set; }

        public DeviceHistoryManager DeviceHistoryManager { get; set; }

        public CombinedDeviceInfoList CombinedDeviceInfoList { get; set; }

        public string InstallationId { get; set; }

        /// <summary>
        /// Takes the devices that this PC manages (by its installation ID) as the ones to serve.
        /// </summary>
        public void SyncRemoteManagementInfo()
        {
            lock (locker)
            {
                var list = CombinedDeviceInfoList ?? new CombinedDeviceInfoList();
                // ToDictionary runs before the assignment, so targets in the lambda is still the
                // old map. Devices still managed keep what was last asked; dropped devices lose
                // it.
                targets = list.Where(info => RemoteInfoManager.IsManagedByThisPC(info, InstallationId))
                              .ToDictionary(info => info, info => targets.ContainsKey(info) ? targets[info] : ExtraProcessType.None);
            }
        }

        /// <summary>
        /// Nothing runs without the service's address (every edition but Manager).
        /// </summary>
        public void Start()
        {
            lock (locker)
            {
                if (ExtraProcessService == null || timer != null)
                    return;
                SyncRemoteManagementInfo();
                timer = new Timer(state => this.Process(), null, 0, INTERVAL);
            }
        }

        public void Stop()
        {
            lock (locker)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        void Process()
        {
            Dictionary<CombinedDeviceInfo, ExtraProcessType> devices;
            lock (locker)
                devices = new Dictionary<CombinedDeviceInfo, ExtraProcessType>(targets);
            if (devices.Count == 0)
                return;

            var factory = new ChannelFactory<IExtraProcessService>(new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue }, new EndpointAddress(ExtraProcessService.ServerUrl));
            try
            {
                IExtraProcessService service = factory.CreateChannel();
                var results = service.QueryExtraProcess(InstallationId, devices.Keys.Select(ToDevice).ToArray());
                foreach (var info in devices.Keys)
                {
                    // Matched by serial number and model name. A device the service did not answer
                    // is skipped.
                    var result = results.FirstOrDefault(r => r.Device != null && r.Device.SerialNumber == info.LastValidDeviceInfo.SerialNumber && r.Device.MibModelName == info.LastValidDeviceInfo.ModelName);
                    if (result == null || (result.Status != ExtraProcessStatus.Once && result.Status != ExtraProcessStatus.Repeat))
                        continue;
                    Device device = ToDevice(info);
                    // The service may decline, and then the device is skipped this round.
                    if (service.RequestUpload(InstallationId, device).Code != ExtraProcessResultCode.Continue)
                        continue;
                    string filePath = DeviceHistoryManager.MakeDeviceHistoryFilePath(info);
                    // With no history file nothing is sent, but the device is still marked.
                    if (File.Exists(filePath))
                        service.UploadExtraHistory(device, File.ReadAllText(filePath));
                    lock (locker)
                    {
                        // A sync during the calls may have dropped the device.
                        if (targets.ContainsKey(info))
                            targets[info] = result.Status == ExtraProcessStatus.Once ? ExtraProcessType.Once : ExtraProcessType.Repeat;
                    }
                }
                factory.Close();
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException)
            {
                // A communication failure or timeout ends this run, including the remaining
                // devices. The next interval asks again.
                factory.Abort();
            }
        }

        static Device ToDevice(CombinedDeviceInfo info)
        {
            return new Device { MibModelName = info.LastValidDeviceInfo.ModelName, SerialNumber = info.LastValidDeviceInfo.SerialNumber };
        }
    }
}
