/*
 * Exception for device terminal failures whose constructors forward a message and an inner
 * exception to Exception.
 */
using System;

namespace Jaltavel.Device
{
    public class DeviceTerminalException : Exception
    {
        /// <summary>
        /// innerException must not be null, because its Message is read to become this exception's
        /// message.
        /// </summary>
        public DeviceTerminalException(Exception innerException) : base(innerException.Message, innerException)
        {
        }

        public DeviceTerminalException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public DeviceTerminalException(string message) : base(message)
        {
        }

        public DeviceTerminalException()
        {
        }
    }
}
