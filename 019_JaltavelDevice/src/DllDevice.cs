using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Linq;



namespace Jaltavel.Device
{
	/// <summary>
	/// ダイナミックリンクライブラリを使用したデバイスのベースクラス
	/// </summary>
	[Serializable]
	public unsafe abstract partial class DllDevice : IDllDevice
	{
		/// <summary>
		/// 使用者定義のデバイス名
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string name;
		/// <summary>
		/// 読み込んだDLL名
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string dllName;
		/// <summary>
		/// デバイス固有の名前
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string deviceName;
		/// <summary>
		/// APIバージョン
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string apiVersion;
		/// <summary>
		/// 排他制御用オブジェクト
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected object syncObject;
		/// <summary>
		/// 固有のインスタンスID
		/// 他との識別のときに使用する
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string instanceID;

		/// <summary>
		/// ダイナミックリンクライブラリのハンドル
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected HINSTANCE__* hHandle;

		/// <summary>
		/// インターフェース名称
		/// </summary>
		public abstract string InterfaceType { get; }

		/// <summary>
		/// ダイナミックリンクライブラリの読み込みチェック
		/// </summary>
		/// <returns>読み込まれているかどうか</returns>
		public abstract bool IsValid();

		/// <summary>
		/// デバイスを開く
		/// </summary>
		/// <returns>オープンに成功したかどうか</returns>
		public abstract bool Open();

		/// <summary>
		/// デバイスを開く
		/// </summary>
		/// <returns>オープンに成功したかどうか</returns>
		public abstract bool OpenPrinterW(string printername);

		/// <summary>
		/// デバイスを再び開く
		/// </summary>
		/// <returns></returns>
		public abstract bool ReOpen();

		/// <summary>
		/// デバイスを閉じる
		/// </summary>
		/// <returns>クローズに成功したかどうか</returns>
		public abstract bool Close();

		/// <summary>
		/// デバイスが接続されているかどうかをコールする
		/// </summary>
		/// <returns></returns>
		public abstract bool IsConnected();

		/// <summary>
		/// 使用者定義のデバイス名
		/// </summary>
		public virtual string Name { get { return name; } }

		/// <summary>
		/// デバイス固有の名前
		/// </summary>
		public virtual string DeviceName { get { return deviceName; } }

		/// <summary>
		/// 読み込んだDLL名
		/// </summary>
		public virtual string DllName { get { return dllName; } }

		/// <summary>
		/// APIバージョン
		/// </summary>
		public virtual string APIVersion { get { return apiVersion; } }

		public abstract string[] EnumPrinter();

		public abstract string GetAPIVersion();

		public abstract string GetFirmwareVersion();

		public abstract uint GetStatus();

		public abstract string GetSummary();

		/// <summary>
		/// 最終機械イベント番号を取得
		/// </summary>
		/// <returns>件数</returns>
		public abstract long GetLastMachineEventNumber();

		/// <summary>
		/// 機械イベントデータを取得
		/// </summary>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public abstract byte[] GetMachineEvent(uint start, uint end);

		/// <summary>
		/// システムステータスを取得
		/// </summary>
		/// <returns></returns>
		public abstract byte[] GetSystemStatus();

		/// <summary>
		/// サービスステータスを取得
		/// </summary>
		/// <returns></returns>
		public abstract byte[] GetServiceStatus();

		/// <summary>
		/// リアルタイムステータスを取得
		/// </summary>
		/// <returns></returns>
		public abstract byte[] GetRealTimeStatus();

		/// <summary>
		/// ユーザー設定を取得
		/// </summary>
		/// <returns></returns>
		public abstract byte[] GetUserSetting();

		/// <summary>
		/// システム設定を取得
		/// </summary>
		/// <returns></returns>
		public abstract byte[] GetSystemSetting();

		/// <summary>
		/// ダイナミックリンクライブラリを読み込む
		/// </summary>
		protected abstract void LoadDll();

		/// <summary>
		/// ダイナミックリンクライブラリを解放する
		/// </summary>
		protected abstract void FreeDll();

		/// <summary>
		/// 固有のインスタンスID
		/// 他との識別のときに使用する
		/// </summary>
		public virtual string InstanceID
		{
			get
			{
				return instanceID;
			}
			set
			{
				instanceID = value;
			}
		}

		/// <summary>
		/// Each instance gets its own lock object, and the native function pointers start null.
		/// </summary>
		public DllDevice()
		{
			this.syncObject = new object();
			this.pGetAPIVersion = null;
			this.pOpen = null;
			this.pClose = null;
			this.pGetStatus = null;
			this.pGetFirmwareVersion = null;
		}

		#region DLL関数の呼び出し
		/// <summary>
		/// 文字列変換
		/// </summary>
		/// <param name="pStr">unsignedポインタ</param>
		/// <returns>文字列</returns>
		protected unsafe string ToManageString(sbyte* pStr)
		{
			if (pStr == null)
			{
				return null;
			}
			return Marshal.PtrToStringAnsi((IntPtr)pStr);
		}

		/// <summary>
		/// 文字列変換
		/// </summary>
		/// <param name="pStr">unsignedポインタ</param>
		/// <returns>文字列</returns>
		protected unsafe string ToManageStringInternal(sbyte* pStr)
		{
			if (pStr == null)
			{
				return null;
			}
			return Marshal.PtrToStringAnsi((IntPtr)pStr);
		}

		/// <summary>
		/// バイトブロックに変換
		/// </summary>
		/// <param name="s"></param>
		/// <param name="buffer"></param>
		/// <param name="bufferSize"></param>
		/// <returns></returns>
		protected unsafe int ToUnmanaged(string s, sbyte* buffer, uint bufferSize)
		{
			return ToUnmanagedInternal(s, buffer, bufferSize);
		}

		/// <summary>
		/// Copies the ANSI form of s into the caller's buffer of bufferSize bytes. Returns the byte
		/// count before the terminator, so "abc" gives 3. Multibyte code pages can make it larger
		/// than s.Length. It returns 0 if anything throws.
		/// </summary>
		protected unsafe int ToUnmanagedInternal(string s, sbyte* buffer, uint bufferSize)
		{
			sbyte* p;
			IntPtr pIntPtr;
			sbyte* pTo;
			int length;

			pIntPtr = Marshal.StringToHGlobalAnsi(s);
			length = 0;

			try
			{
				pTo = (sbyte*)pIntPtr.ToPointer();
				Module1.strcpy_s(buffer, bufferSize, pTo);

				// The length is counted on the temporary ANSI copy, not on the destination buffer.
				p = pTo;
				while (*p != '\0')
				{
					p++;
				}

				length = (int)(p - pTo);
			}
			catch (Exception e)
			{
				Debug.WriteLine("StringToHGGlobalAnsi failed!");
				Debug.WriteLine(e.ToString());
				return length;
			}
			finally
			{
				// The temporary ANSI copy is freed on every path, including the early return from
				// the catch.
				Marshal.FreeHGlobal(pIntPtr);
			}
			return length;
		}

		/// <summary>
		/// バイトブロックに変換
		/// </summary>
		/// <param name="pArray">unsignedポインタ</param>
		/// <param name="length">ブロック配列数</param>
		/// <returns>バイトブロック</returns>
		protected unsafe byte[] ToManageArray(byte* pArray, int length)
		{
			// Never returns null. A null pointer or a length of zero or less gives an empty array.
			List<byte> res = new List<byte>();

			if (pArray != null)
			{
				for (int i = 0; i < length; i++)
				{
					res.Add(*(pArray + i));
				}
			}

			return res.ToArray();
		}
		#endregion
	}
}
