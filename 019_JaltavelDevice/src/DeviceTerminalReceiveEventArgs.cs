/*
 * Carries a received byte array, and optionally a tag, to Received handlers; the array is kept as
 * passed in, with no copy, and Data returns that same reference.
 */
using System.Diagnostics;

namespace Jaltavel.Device
{
	public class DeviceTerminalReceiveEventArgs : DeviceTerminalSuccessEventArgs
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte[] data = null;

		public byte[] Data { get { return data; }}

		public DeviceTerminalReceiveEventArgs(byte[] data, object tag)
		{
			this.data = data;
			this.tag = tag;
		}

		public DeviceTerminalReceiveEventArgs(byte[] data)
		{
			this.data = data;
		}

		public DeviceTerminalReceiveEventArgs(object tag)
		{
			this.tag = tag;
		}

		public DeviceTerminalReceiveEventArgs()
		{
		}
	}
}
