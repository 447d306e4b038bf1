/*
 * Declares the handler signatures for a service communicator's receive and close events.
 */
namespace Jaltavel.Device
{
    public delegate void ServiceCommunicatorReceiveEventHandler(object sender, ServiceCommunicatorReceiveEventArgs e);

    public delegate void ServiceCommunicatorCloseEventHandler(object sender, ServiceCommunicatorEventArgs e);

}
