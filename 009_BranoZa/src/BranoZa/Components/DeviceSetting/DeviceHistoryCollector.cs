using System;
using System.Linq;
using System.Text;
using Jaltavel;
using Jaltavel.Device;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// Reads a device's event log and its setting and status tables through the service ports its
    /// firmware description names.
    /// </summary>
    public class DeviceHistoryCollector
    {
        const int CONNECT_TIMEOUT = 3000;
        const uint REQUEST_TIMEOUT = 5000;

        /// <summary>
        /// The most events a device history keeps.
        /// </summary>
        public static uint DefaultMaxCollectSize = 10000;

        /// <summary>
        /// The most events read from a device at once; the rest are read on the next passes.
        /// </summary>
        public static uint DefaultMaxLimitedCollectSize = 100;

        readonly CombinedDeviceInfo info;

        public DeviceHistoryCollector(CombinedDeviceInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// The number of the device's latest event, as the last collection read it.
        /// </summary>
        public uint DeviceEventNumber { get; private set; }

        FirmwareVersionInfo VersionInfo
        {
            get
            {
                FirmwareVersionInfoList list = info.FirmwareInfo?.FirmwareVersionInfoList;
                return list == null ? null : (list.Find(info.DeviceInfo.FmiVersion) ?? list.LatestVerisonInfo);
            }
        }

        /// <summary>
        /// The events after the given number, at most DefaultMaxLimitedCollectSize of them; null
        /// when the device has no event port or does not answer.
        /// </summary>
        public EventLogList CollectEvents(uint afterNumber)
        {
            ServicePortInfo port = VersionInfo?.ServicePortInfoList.Find(ServiceType.EventLog);
            if (port == null)
                return null;
            try
            {
                using (var communicator = new ServiceCommunicator(info.DeviceInfo.ConnectionSetting, port, CONNECT_TIMEOUT))
                {
                    communicator.Open();
                    ServicePortData last = communicator.Request(new[] { (byte)ServiceType.EventLogNumber }, REQUEST_TIMEOUT);
                    if (last == null || last.Invalid || last.Data.Length < 4)
                        return null;
                    DeviceEventNumber = ToNumber(last.Data);
                    var endian = port.PresentationControlInfo.EndianType;
                    if (DeviceEventNumber <= afterNumber)
                        return new EventLogList(new byte[0], DataLengthType.FixedLength, endian, Encoding.ASCII);
                    uint first = afterNumber + 1;
                    uint end = (uint)Math.Min((ulong)DeviceEventNumber, (ulong)first + DefaultMaxLimitedCollectSize - 1);
                    byte[] command = new[] { (byte)ServiceType.EventLog }.Concat(ToBytes(first)).Concat(ToBytes(end)).ToArray();
                    ServicePortData log = communicator.Request(command, REQUEST_TIMEOUT);
                    if (log == null || log.Invalid)
                        return null;
                    return new EventLogList(log.Data, DataLengthType.FixedLength, endian, Encoding.ASCII);
                }
            }
            catch (Exception e) when (!(e is System.Threading.ThreadAbortException))
            {
                return null;
            }
        }

        /// <summary>
        /// The raw answer of the device's port for a setting or status table; null when the
        /// description names no such port or the device does not answer.
        /// </summary>
        public byte[] CollectTable(ServiceType serviceType)
        {
            ServicePortInfo port = VersionInfo?.ServicePortInfoList.Find(serviceType);
            if (port == null || !(port.PortInfo is TcpPortInfo))
                return null;
            try
            {
                using (var communicator = new ServiceCommunicator(info.DeviceInfo.ConnectionSetting, port, CONNECT_TIMEOUT))
                {
                    communicator.Open();
                    ServicePortData data = communicator.Request(new[] { (byte)serviceType }, REQUEST_TIMEOUT);
                    return data == null || data.Invalid ? null : data.Data;
                }
            }
            catch (Exception e) when (!(e is System.Threading.ThreadAbortException))
            {
                return null;
            }
        }

        static uint ToNumber(byte[] data)
        {
            return (uint)(data[0] << 24 | data[1] << 16 | data[2] << 8 | data[3]);
        }

        static byte[] ToBytes(uint number)
        {
            return new[] { (byte)(number >> 24), (byte)(number >> 16), (byte)(number >> 8), (byte)number };
        }
    }
}
