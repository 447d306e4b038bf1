using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Jaltavel.Device
{
	/// <summary>
	/// Stream connection to a device's TCP service port.
	/// </summary>
	public class TcpDeviceTerminal : DeviceTerminal
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IPEndPoint endPoint;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int connectTimeout_ms;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private TcpClient client;

		public TcpDeviceTerminal(IPAddress address, int port, int connectTimeout_ms)
		{
			this.endPoint = new IPEndPoint(address, port);
			this.connectTimeout_ms = connectTimeout_ms;
		}

		/// <summary>
		/// sendDone is set in finally, so a waiting sender wakes whether the write succeeded or
		/// failed.
		/// </summary>
		protected override void WriteCallback(IAsyncResult ar)
		{
			try
			{
				((Stream)ar.AsyncState).EndWrite(ar);
				OnSend(new DeviceTerminalSendEventArgs());
			}
			catch (Exception e)
			{
				OnSend(new DeviceTerminalFailureEventArgs(e));
			}
			finally
			{
				sendDone.Set();
			}
		}

		/// <summary>
		/// A failed read or the device closing the connection ends the receive loop.
		/// </summary>
		protected override void ReadCallback(IAsyncResult ar)
		{
			int read = 0;
			try
			{
				read = ((Stream)ar.AsyncState).EndRead(ar);
			}
			catch (Exception)
			{
				// A failed read counts like the device closing the connection: both end the loop.
				read = 0;
			}

			if (read > 0)
			{
				byte[] result = new byte[read];
				// The buffer is reused for the next read, so each event gets its own copy.
				Array.Copy(buffer, result, read);
				OnReceive(new DeviceTerminalReceiveEventArgs(result));
			}
			else
			{
				receiveState = DeviceTerminal.ThreadState.Aborted;
			}

			receiveDone.Set();
		}

		/// <summary>
		/// Connects within the connect timeout and starts the receive thread.
		/// </summary>
		public override void Open()
		{
			// Does nothing if already open.
			if (stream != null)
				return;
			var c = new TcpClient(endPoint.AddressFamily);
			try
			{
				IAsyncResult ar = c.BeginConnect(endPoint.Address, endPoint.Port, null, null);
				if (!ar.AsyncWaitHandle.WaitOne(connectTimeout_ms))
					throw new TimeoutException("connect " + endPoint);
				c.EndConnect(ar);
			}
			catch (Exception e)
			{
				// Closing the client also ends a connect still pending after a timeout.
				c.Close();
				throw new DeviceTerminalException(e);
			}
			// client and stream are set only after a successful connect, so a failure leaves the
			// terminal closed.
			client = c;
			stream = c.GetStream();

			Thread t = new Thread(BeginReceive);
			receiveThread = t;
			t.IsBackground = true;
			// Set before Start, so the loop never sees the Aborted state left by an earlier Close.
			receiveState = DeviceTerminal.ThreadState.Running;
			t.Start();
		}

		public override void Close()
		{
			closeDone.Reset();
			var c = client;
			var t = receiveThread;
			if (c == null)
				throw new DeviceTerminalException(new InvalidOperationException());

			// The state and fields are cleared before the socket closes, so the failing read ends
			// the loop instead of being retried.
			receiveState = DeviceTerminal.ThreadState.Aborted;
			client = null;
			stream = null;
			receiveThread = null;
			c.Close();
			// The pending read fails once the socket is closed, which wakes the receive loop.
			if (t != null && t != Thread.CurrentThread)
				t.Join(1000);

			OnClose(new DeviceTerminalCloseEventArgs());
			closeDone.Set();
		}

		public override bool Connected
		{
			get
			{
				var c = client;
				return c != null && c.Connected;
			}
		}
	}
}
