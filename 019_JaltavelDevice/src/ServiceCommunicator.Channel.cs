using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Jaltavel.Device
{
    /// <summary>
    /// Talks to one service port of a device: sends command codes (ServiceType values, and for
    /// the event log 0x21 followed by the first and last number, 4 bytes each, most significant
    /// first) and hands back the reply frames. Tcp and TcpMux ports go over TCP, Dll ports
    /// through the printer DLL.
    /// </summary>
    public class ServiceCommunicator : IDisposable
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly DeviceTerminal terminal;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ServicePortDataFactory factory = new ServicePortDataFactory();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Queue<ServicePortData> replies = new Queue<ServicePortData>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly object requestLock = new object();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int logicalChannelID = -1;

        public event ServiceCommunicatorReceiveEventHandler Received;
        public event ServiceCommunicatorCloseEventHandler Closed;

        /// <summary>
        /// A port type with no service connection (Snmp, Usb, Serial) throws NotSupportedException.
        /// </summary>
        public ServiceCommunicator(ConnectionSetting connectionSetting, ServicePortInfo servicePortInfo, int connectTimeout_ms)
        {
            var portInfo = servicePortInfo.PortInfo;
            if (portInfo is TcpPortInfo || portInfo is TcpMuxPortInfo)
            {
                terminal = new TcpDeviceTerminal(connectionSetting.IpAddress, ((EthernetPortInfo)portInfo).PortNumber, connectTimeout_ms);
                var mux = portInfo as TcpMuxPortInfo;
                if (mux != null)
                    logicalChannelID = mux.LogicalChannelID;
            }
            else if (portInfo is DllPortInfo)
            {
                var dll = (DllPortInfo)portInfo;
                terminal = new DllDeviceTerminal(dll.DllName, dll.InterfaceType, connectionSetting.UsbPortName, dll.ApiVersion, servicePortInfo.PresentationControlInfo.EndianType);
            }
            else
            {
                throw new NotSupportedException(portInfo == null ? "no port" : portInfo.GetType().Name);
            }
            terminal.Received += Terminal_Received;
            terminal.Closed += (sender, e) => Closed?.Invoke(this, new ServiceCommunicatorEventArgs());
        }

        /// <summary>
        /// Records between '{' and "};" are handed back one by one instead of whole frames.
        /// </summary>
        public bool HasMark
        {
            get { return factory.HasMark; }
            set { factory.HasMark = value; }
        }

        public bool Connected
        {
            get { return terminal.Connected; }
        }

        public void Open()
        {
            factory.Clear();
            terminal.Open();
        }

        public void Close()
        {
            terminal.Close();
        }

        public void Dispose()
        {
            if (terminal.Connected || terminal.BaseStream != null)
            {
                try { terminal.Close(); }
                catch (DeviceTerminalException e) { Debug.WriteLine(e); }
            }
        }

        /// <summary>
        /// On a TcpMux port the command is preceded by the logical channel ID.
        /// </summary>
        public void Send(byte[] command)
        {
            byte[] data = command;
            if (logicalChannelID >= 0)
            {
                data = new byte[command.Length + 1];
                data[0] = (byte)logicalChannelID;
                Array.Copy(command, 0, data, 1, command.Length);
            }
            terminal.Send(data, 0, data.Length);
        }

        /// <summary>
        /// Sends command and waits for the first reply frame; null when none comes within
        /// timeout_ms or the device reports a failure.
        /// </summary>
        public ServicePortData Request(byte[] command, uint timeout_ms)
        {
            lock (requestLock)
            {
                lock (replies)
                {
                    replies.Clear();
                }
                Send(command);
                var deadline = DateTime.UtcNow.AddMilliseconds(timeout_ms);
                lock (replies)
                {
                    while (replies.Count == 0)
                    {
                        var left = deadline - DateTime.UtcNow;
                        if (left <= TimeSpan.Zero || !Monitor.Wait(replies, left))
                            return null;
                    }
                    return replies.Dequeue();
                }
            }
        }

        private void Terminal_Received(object sender, DeviceTerminalEventArgs e)
        {
            var receive = e as DeviceTerminalReceiveEventArgs;
            if (receive == null)
            {
                // A command the DLL could not answer wakes the waiting request with no frame.
                lock (replies)
                {
                    replies.Enqueue(null);
                    Monitor.PulseAll(replies);
                }
                return;
            }
            ServicePortData[] frames;
            lock (factory)
            {
                factory.CollectMaterials(receive.Data);
                frames = factory.Product();
            }
            foreach (var frame in frames)
            {
                lock (replies)
                {
                    replies.Enqueue(frame);
                    Monitor.PulseAll(replies);
                }
                Received?.Invoke(this, new ServiceCommunicatorReceiveEventArgs(frame));
            }
        }
    }
}
