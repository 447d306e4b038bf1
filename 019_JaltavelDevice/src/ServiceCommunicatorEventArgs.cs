using System;

namespace Jaltavel.Device
{
    public class ServiceCommunicatorEventArgs : EventArgs
    {
    }

    /// <summary>
    /// One complete reply frame from the service port.
    /// </summary>
    public class ServiceCommunicatorReceiveEventArgs : ServiceCommunicatorEventArgs
    {
        public ServiceCommunicatorReceiveEventArgs(ServicePortData data)
        {
            this.Data = data;
        }

        public ServicePortData Data { get; private set; }
    }
}
