using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Jaltavel.Device
{
	/// <summary>
	/// デバイス端末との入出力クラス
	/// </summary>
	[Serializable]
	public abstract class DeviceTerminal
	{
		/// <summary>
		/// スレッドの状態
		/// </summary>
		protected enum ThreadState : int
		{
			/// <summary>
			/// Running is zero, so a new terminal's receive state starts as Running.
			/// </summary>
			Running = 0,
			AbortRequested,
			Aborted,
		}

		/// <summary>
		/// データ通信用ストリーム
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Stream stream = null;
		/// <summary>
		/// 受信用スレッド
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected Thread receiveThread = null;
		/// <summary>
		/// 受信スレッドの状態
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ThreadState receiveState = DeviceTerminal.ThreadState.Running;
		/// <summary>
		/// 受信バッファ
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected byte[] buffer = new byte[bufferSize];
		/// <summary>
		/// Each read asks for at most this many bytes, so one Received event carries at most 4096
		/// bytes.
		/// </summary>
		protected const int bufferSize = 4096;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ManualResetEvent closeDone = new ManualResetEvent(false);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ManualResetEvent sendDone = new ManualResetEvent(false);
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected ManualResetEvent receiveDone = new ManualResetEvent(false);

		/// <summary>
		/// 非同期書き込み完了後のコールバック関数
		/// </summary>
		/// <param name="ar"></param>
		protected abstract void WriteCallback(IAsyncResult ar);

		/// <summary>
		/// 非同期読み込み完了後のコールバック関数
		/// </summary>
		/// <param name="ar"></param>
		protected abstract void ReadCallback(IAsyncResult ar);

		/// <summary>
		/// Default receive loop: each pass issues one read and then blocks until ReadCallback sets
		/// receiveDone. The loop ends on AbortRequested, where the thread closes the terminal
		/// itself, or on any state other than Running.
		/// </summary>
		protected virtual void BeginReceive()
		{
			while (true)
			{
				// Reset happens before the read is issued, so a signal from the previous read
				// cannot let this pass through WaitOne early.
				receiveDone.Reset();

				switch (receiveState)
				{
				case DeviceTerminal.ThreadState.AbortRequested:
					CloseFromReceiveThread();
					return;
				case DeviceTerminal.ThreadState.Running:
					break;
				default:
					// スレッドを終了させる
					return;
				}

				try
				{
					var s = this.stream;
					// A stream closed meanwhile issues no read, so nothing would set receiveDone.
					if (s == null)
						break;
					byte[] buffer = this.buffer;
					s.BeginRead(buffer, 0, buffer.Length, ReadCallback, s);

					// Blocks until receiveDone is set. A ReadCallback override must always set it,
					// including on failure, or this thread never wakes.
					receiveDone.WaitOne();
				}
				catch (Exception e)
				{
					Debug.WriteLine(e);
					// Any exception from BeginRead or the wait ends the loop, and with it the
					// thread.
					break;
				}
			}

			Debug.WriteLine("Receive Thread End");
		}

		/// <summary>
		/// receiveThread is cleared before Close, so Close does not try to join the thread it is
		/// running on.
		/// </summary>
		protected virtual void CloseFromReceiveThread()
		{
			receiveThread = null;
			Close();
		}


		/// <summary>
		/// 端末とのストリーム接続を開く
		/// </summary>
		public abstract void Open();

		/// <summary>
		/// 端末とのストリーム接続を閉じる
		/// </summary>
		public abstract void Close();

		/// <summary>
		/// 接続状態
		/// </summary>
		public abstract bool Connected { get; }

		/// <summary>
		/// 接続が閉じられたときに発生する
		/// </summary>
		public event DeviceTerminalEventHandler Closed;
		/// <summary>
		/// Handlers run on the calling thread. For receive events this is the background receive
		/// thread.
		/// </summary>
		protected virtual void OnClose(DeviceTerminalEventArgs e)
		{
			if(Closed != null)
				Closed(this, e);
		}

		/// <summary>
		/// 書き込みが成功したときに発生する
		/// 端末への書き込みに成功していることを保証しているわけではなく、書き込みコマンド発行に成功したことを通知する
		/// </summary>
		public event DeviceTerminalEventHandler Sent;
		protected virtual void OnSend(DeviceTerminalEventArgs e)
		{
			if (Sent != null)
				Sent(this, e);
		}

		/// <summary>
		/// 読み込みが成功したときに発生する
		/// </summary>
		public event DeviceTerminalEventHandler Received;
		protected virtual void OnReceive(DeviceTerminalEventArgs e)
		{
			if (Received != null)
				Received(this, e);
		}

		/// <summary>
		/// BaseStream
		/// </summary>
		public virtual Stream BaseStream { get { return stream; } }

		public DeviceTerminal()
		{

		}

		/// <summary>
		/// [端末へ送] データを送信する
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="offset"></param>
		/// <param name="size"></param>
		public virtual void Send(byte[] buffer, int offset, int size)
		{
			// 送信終了が通知されるまで待ち合わせる
			sendDone.Reset();
			var s = this.stream;
			if(s == null)
				throw new DeviceTerminalException(new InvalidOperationException());
			s.BeginWrite(buffer, offset, size, WriteCallback, s);
			// Blocks until WriteCallback sets sendDone, so an override that keeps this Send must
			// set it in every case.
			sendDone.WaitOne();
		}

	}
}
