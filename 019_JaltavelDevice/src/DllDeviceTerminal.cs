/*
 * Turns a DLL device into a terminal. Send copies each command into a queue, and a background
 * thread started by Open takes one command at a time, calls the matching device query and raises
 * Received with the packed reply or a failure. The queue is shared between callers and that
 * thread. Close stops the thread, closes the device and clears the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.IO;

namespace Jaltavel.Device
{
	/// <summary>
	/// ダイナミックリンクライブラリを使用するデバイスとの通信チャネル
	/// </summary>
	/// <remarks>
	/// 通信コマンドキューをもつ
	/// </remarks>
	public class DllDeviceTerminal : DeviceTerminal
	{
		/// <summary>
		/// Shared device from DllDeviceManager; it is null when the interface type was not
		/// recognised, and then Open throws.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected IDllDevice dll = null;
		/// <summary>
		/// Raw command arrays waiting for the receive thread; every access to it also takes its
		/// Monitor lock.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Queue<byte[]> commandQueue = null;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EndianType endian;

		protected override void WriteCallback(IAsyncResult ar)
		{

		}

		/// <summary>
		/// Ends a read begun on the stream passed as the async state. A failed EndRead marks the
		/// thread Aborted, and receiveDone is set in every case so a waiting loop wakes.
		/// </summary>
		protected override void ReadCallback(IAsyncResult ar)
		{
			int read = 0;
			MemoryStream s = null;

			try
			{
				s = (MemoryStream)ar.AsyncState;
				read = s.EndRead(ar);
			}
			catch (Exception)
			{
				s = null;
				receiveState = DeviceTerminal.ThreadState.Aborted;
			}

			// 受信データの存在を確認してイベントを実行
			if (s != null && read > 0)
			{
				byte[] result = new byte[read];
				Array.Copy(buffer, result, read);

				OnReceive(new DeviceTerminalReceiveEventArgs(result));
			}

			receiveDone.Set();
		}

		/// <summary>
		/// Runs until Close sets AbortRequested. Each pass waits up to 3 s for the queue lock and
		/// handles at most one command, then sleeps 1 ms after a command or 500 ms when idle.
		/// </summary>
		protected override void BeginReceive()
		{
			while (receiveState != DeviceTerminal.ThreadState.AbortRequested)
			{
				byte[] result = null;
				byte[] command = null;
				bool lockTaken = Monitor.TryEnter(commandQueue, 3000);
				int sleepTime = 500;

				if (lockTaken)
				{
					if (commandQueue.Count > 0 && dll != null)
					{
						command = commandQueue.Dequeue();

						sleepTime = 1;

						try
						{
							// メッセージコマンドに対応する処理を実行して、返値を取得する
							int length = command.Length;
							// A one-byte command picks a query by its value. Only codes 2, 16 to
							// 20 and 32 produce a reply; any other value leaves result null, which
							// is reported as a failure.
							if (length == 1)
							{
								switch (command[0])
								{
								case 2:
									result = Encoding.UTF8.GetBytes(dll.GetSummary());
									if (result != null)
										result = Module1.CreatePacket(result, 2);
									break;
								case 3:
									break;
								case 4:
									break;
								case 5:
									break;
								case 6:
									break;
								case 7:
									break;
								case 8:
									break;
								case 9:
									break;
								case 10:
									break;
								case 11:
									break;
								case 12:
									break;
								case 13:
									break;
								case 14:
									break;
								case 15:
									break;
								case 16:
									result = dll.GetSystemStatus();
									if (result != null)
										result = Module1.CreatePacket(result, 16);
									break;
								case 17:
									result = dll.GetServiceStatus();
									if (result != null)
										result = Module1.CreatePacket(result, 17);
									break;
								case 18:
									result = dll.GetRealTimeStatus();
									if (result != null)
										result = Module1.CreatePacket(result, 18);
									break;
								case 19:
									result = dll.GetUserSetting();
									if (result != null)
										result = Module1.CreatePacket(result, 19);
									break;
								case 20:
									result = dll.GetSystemSetting();
									if (result != null)
										result = Module1.CreatePacket(result, 20);
									break;
								case 21:
									break;
								case 22:
									break;
								case 23:
									break;
								case 24:
									break;
								case 25:
									break;
								case 26:
									break;
								case 27:
									break;
								case 28:
									break;
								case 29:
									break;
								case 30:
									break;
								case 31:
									break;
								case 32:
									long value = dll.GetLastMachineEventNumber();
									// A negative count is a failure. Otherwise the low 32 bits are
									// sent big-endian on a little-endian host, e.g. 258 becomes 00
									// 00 01 02.
									if (value < 0)
										result = null;
									else
									{
										result = BitConverter.GetBytes((uint)value);
										if (result != null)
											Array.Reverse(result);
									}
									if (result != null)
										result = Module1.CreatePacket(result, 32);
									break;
								default:
									break;
								}
							}
							else if (length == 9 && command[0] == 33)
							{
								// Code 33 carries two big-endian 32-bit values: start in bytes 1–4
								// and end in bytes 5–8. For example, 00 00 00 0A gives start 10.
								byte[] value = new byte[4];
								uint start, end;

								Array.Copy(command, 1, value, 0, 4);
								Array.Reverse(value);
								start = BitConverter.ToUInt32(value, 0);

								Array.Copy(command, 5, value, 0, 4);
								Array.Reverse(value);
								end = BitConverter.ToUInt32(value, 0);

								result = dll.GetMachineEvent(start, end);
								if (result != null)
									result = Module1.CreatePacket(result, 33);
							}
						}
						catch (Exception e)
						{
							// An exception from the device call leaves result null, so it is
							// reported as a failure for that command.
							Debug.WriteLine(e);
						}
					}
					if (lockTaken)
					{
						Monitor.PulseAll(commandQueue);
						Monitor.Exit(commandQueue);
					}
				}

				// Events are raised after the lock is released, so a slow handler does not keep
				// Send callers waiting for the queue.
				if (command != null)
				{
					if (result == null)
						OnReceive(new DeviceTerminalFailureEventArgs(command, new InvalidOperationException()));
					else
						OnReceive(new DeviceTerminalReceiveEventArgs(result));
				}

				Thread.Sleep(sleepTime);
			}
		}



		public DllDeviceTerminal(string dllName, string interfaceType, string deviceName, string apiVersion, EndianType endian)
		{
			dll = DllDeviceManager.GetDevice(dllName, interfaceType, deviceName, apiVersion);
			commandQueue = new Queue<byte[]>();
			this.endian = endian;
		}

		/// <summary>
		/// 端末とのストリーム接続を開く
		/// </summary>
		public override void Open()
		{
			if (dll == null)
				throw new DeviceTerminalException(new InvalidOperationException());
			// If the lock cannot be taken within 3 s, the clear is skipped and Open continues.
			if (Monitor.TryEnter(commandQueue, 3000))
			{
				commandQueue.Clear();
				Monitor.Exit(commandQueue);
			}
			// A device that is already connected, for example one shared with another terminal, is
			// not opened again.
			if (!dll.IsConnected())
			{
				if (!dll.Open())
					throw new DeviceTerminalException(new IOException());
			}
			if (stream == null)
				stream = new MemoryStream();

			if (receiveThread == null)
			{
				Thread t = new Thread(BeginReceive);
				receiveThread = t;
				t.IsBackground = true;
				receiveState = DeviceTerminal.ThreadState.Running;
				receiveThread.Start();
			}
		}

		/// <summary>
		/// 端末とのストリーム接続を閉じる
		/// </summary>
		public override void Close()
		{
			closeDone.Reset();

			DeviceTerminalEventArgs e;
			bool success = true;
			bool lockTaken;
			Exception exception = null;

			// Close needs both a device and an open stream, so calling it twice, or before Open,
			// throws.
			if (dll != null && stream != null)
			{
				try
				{
					dll.Close();
					this.stream.Close();

					// Only a live, running thread is told to stop. It gets one second to leave its
					// loop before Abort is called.
					if (receiveThread != null && receiveThread.IsAlive && receiveState == DeviceTerminal.ThreadState.Running)
					{
						// 受信スレッドの止めを指示する
						receiveState = DeviceTerminal.ThreadState.AbortRequested;
						if (!this.receiveThread.Join(1000))
						{
							// 指示後1秒経過されても処理が終わっていないなら強制終了させる
							this.receiveThread.Abort();
						}
					}
				}
				catch (Exception ex)
				{
					success = false;
					exception = ex;
					Debug.WriteLine(ex);
				}
				finally
				{
					// Whatever happened, the terminal ends with no thread and no stream, so a
					// later Open creates both again.
					receiveState = DeviceTerminal.ThreadState.Aborted;
					receiveThread = null;
					this.stream = null;
				}

				// 送信データバッファのクリア
				lockTaken = Monitor.TryEnter(commandQueue, 3000);
				if (lockTaken)
				{
					commandQueue.Clear();
					Monitor.Exit(commandQueue);
				}


				if (success)
					e = new DeviceTerminalCloseEventArgs();
				else
					e = new DeviceTerminalFailureEventArgs(exception);

				OnClose(e);
				closeDone.Set();
			}
			else
			{
				throw new DeviceTerminalException(new InvalidOperationException());
			}
		}

		/// <summary>
		/// データを送信する
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="size"></param>
		public override void Send(byte[] buffer, int offset, int size)
		{
			// Send checks the device, not whether the terminal is open. It returns once the
			// command is queued, not when the command has been processed.
			if (!dll.IsConnected())
				throw new DeviceTerminalException(new InvalidOperationException());

			// 端末への送信処理を開始する
			byte[] s = new byte[size];
			// The caller's bytes are copied, so later changes to buffer do not alter the queued
			// command.
			Array.Copy(buffer, offset, s, 0, size);

			bool lockTaken = Monitor.TryEnter(commandQueue, 3000);
			if (lockTaken)
			{
				commandQueue.Enqueue(s);
				Monitor.PulseAll(commandQueue);
				Monitor.Exit(commandQueue);
			}
			else
				throw new DeviceTerminalException(new InvalidOperationException());
		}

		public string DllName
		{
			get
			{
				var dll = this.dll;
				return dll?.DllName;
			}
		}

		public string DeviceName
		{
			get
			{
				var dll = this.dll;
				return dll?.Name;
			}
		}

		public string InterfaceType
		{
			get
			{
				var dll = this.dll;
				return dll?.InterfaceType;
			}
		}

		public override bool Connected
		{
			get
			{
				var dll = this.dll;
				return dll?.IsConnected() == true;
			}
		}

		public IDllDevice DllDevice { get { return dll; } }
	}
}
