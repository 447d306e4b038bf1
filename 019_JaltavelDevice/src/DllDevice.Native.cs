using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Jaltavel.Device
{
	/// <summary>
	/// Function table a printer DLL hands out from its GetType0Instance, GetType1Instance or
	/// GetType2Instance export. Buffers are the caller's; each call returns the byte count it
	/// wrote, or a negative value on failure.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public unsafe struct DllPortApi
	{
		public delegate* unmanaged[Cdecl]<byte> IsConnected;
		public delegate* unmanaged[Cdecl]<sbyte*, int, int> GetSummary;
		public delegate* unmanaged[Cdecl]<long> GetLastMachineEventNumber;
		public delegate* unmanaged[Cdecl]<uint, uint, byte*, int, int> GetMachineEvent;
		/// <summary>
		/// kind is the service command: 0x10 system status, 0x11 service status, 0x12 real-time
		/// status, 0x13 user setting, 0x14 system setting.
		/// </summary>
		public delegate* unmanaged[Cdecl]<int, byte*, int, int> GetData;
		/// <summary>
		/// The printer name at index, or a negative value past the last one.
		/// </summary>
		public delegate* unmanaged[Cdecl]<int, sbyte*, int, int> EnumPrinter;
	}

	/// <summary>
	/// Entry points of the loaded DLL and the calls every port type shares.
	/// </summary>
	public unsafe abstract partial class DllDevice
	{
		private const int StringBufferSize = 1024;
		private const int DataBufferSize = 0x10000;

		protected delegate* unmanaged[Cdecl]<sbyte*> pGetAPIVersion;
		protected delegate* unmanaged[Cdecl]<sbyte*, byte> pOpen;
		protected delegate* unmanaged[Cdecl]<byte> pClose;
		protected delegate* unmanaged[Cdecl]<uint> pGetStatus;
		protected delegate* unmanaged[Cdecl]<sbyte*> pGetFirmwareVersion;
		protected delegate* unmanaged[Cdecl]<DllPortApi*> pGetType0Instance;
		protected delegate* unmanaged[Cdecl]<DllPortApi*> pGetType1Instance;
		protected delegate* unmanaged[Cdecl]<DllPortApi*> pGetType2Instance;

		/// <summary>
		/// Loads dllName and takes the common entry points; instanceProc names the export that
		/// gives this interface type's function table.
		/// </summary>
		protected void LoadEntryPoints(string instanceProc, ref delegate* unmanaged[Cdecl]<DllPortApi*> pInstance)
		{
			if (hHandle != null)
				return;
			hHandle = Module1.LoadLibrary(dllName);
			if (hHandle == null)
				return;
			pGetAPIVersion = (delegate* unmanaged[Cdecl]<sbyte*>)Module1.GetProcAddress(hHandle, "GetAPIVersion");
			pOpen = (delegate* unmanaged[Cdecl]<sbyte*, byte>)Module1.GetProcAddress(hHandle, "Open");
			pClose = (delegate* unmanaged[Cdecl]<byte>)Module1.GetProcAddress(hHandle, "Close");
			pGetStatus = (delegate* unmanaged[Cdecl]<uint>)Module1.GetProcAddress(hHandle, "GetStatus");
			pGetFirmwareVersion = (delegate* unmanaged[Cdecl]<sbyte*>)Module1.GetProcAddress(hHandle, "GetFirmwareVersion");
			pInstance = (delegate* unmanaged[Cdecl]<DllPortApi*>)Module1.GetProcAddress(hHandle, instanceProc);
		}

		/// <summary>
		/// Valid when the DLL is loaded, exports Open and Close, and its API version is the one the
		/// .fmi names (any version when none is named).
		/// </summary>
		protected bool IsValidCore(delegate* unmanaged[Cdecl]<DllPortApi*> pInstance)
		{
			if (hHandle == null || pOpen == null || pClose == null || pInstance == null)
				return false;
			return string.IsNullOrEmpty(apiVersion) || apiVersion == GetAPIVersionCore();
		}

		protected bool OpenCore(string printerName)
		{
			if (pOpen == null)
				return false;
			sbyte* buffer = stackalloc sbyte[StringBufferSize];
			ToUnmanaged(printerName ?? string.Empty, buffer, StringBufferSize);
			lock (syncObject)
			{
				return pOpen(buffer) != 0;
			}
		}

		protected bool CloseCore()
		{
			if (pClose == null)
				return false;
			lock (syncObject)
			{
				return pClose() != 0;
			}
		}

		protected string GetAPIVersionCore()
		{
			return pGetAPIVersion == null ? null : ToManageString(pGetAPIVersion());
		}

		protected string GetFirmwareVersionCore()
		{
			return pGetFirmwareVersion == null ? null : ToManageString(pGetFirmwareVersion());
		}

		protected uint GetStatusCore()
		{
			return pGetStatus == null ? 0u : pGetStatus();
		}

		protected static bool IsConnectedCore(DllPortApi* api)
		{
			return api != null && api->IsConnected != null && api->IsConnected() != 0;
		}

		protected string GetSummaryCore(DllPortApi* api)
		{
			if (api == null || api->GetSummary == null)
				return null;
			sbyte* buffer = stackalloc sbyte[StringBufferSize];
			int length;
			lock (syncObject)
			{
				length = api->GetSummary(buffer, StringBufferSize);
			}
			return length < 0 ? null : ToManageString(buffer);
		}

		protected static long GetLastMachineEventNumberCore(DllPortApi* api)
		{
			return api == null || api->GetLastMachineEventNumber == null ? -1L : api->GetLastMachineEventNumber();
		}

		protected byte[] GetMachineEventCore(DllPortApi* api, uint start, uint end)
		{
			if (api == null || api->GetMachineEvent == null)
				return null;
			byte[] buffer = new byte[DataBufferSize];
			int length;
			fixed (byte* p = buffer)
			{
				lock (syncObject)
				{
					length = api->GetMachineEvent(start, end, p, buffer.Length);
				}
				return length < 0 ? null : ToManageArray(p, length);
			}
		}

		protected byte[] GetDataCore(DllPortApi* api, ServiceType kind)
		{
			if (api == null || api->GetData == null)
				return null;
			byte[] buffer = new byte[DataBufferSize];
			int length;
			fixed (byte* p = buffer)
			{
				lock (syncObject)
				{
					length = api->GetData((int)kind, p, buffer.Length);
				}
				return length < 0 ? null : ToManageArray(p, length);
			}
		}

		protected string[] EnumPrinterCore(DllPortApi* api)
		{
			var names = new List<string>();
			if (api != null && api->EnumPrinter != null)
			{
				sbyte* buffer = stackalloc sbyte[StringBufferSize];
				for (int i = 0; api->EnumPrinter(i, buffer, StringBufferSize) >= 0; i++)
					names.Add(ToManageString(buffer));
			}
			return names.ToArray();
		}

		/// <summary>
		/// Opens the printer on the first call and counts the later ones, so the status checker
		/// and a terminal can hold the same device open together.
		/// </summary>
		protected bool OpenCounted(ref int count, string instanceProc, ref delegate* unmanaged[Cdecl]<DllPortApi*> pInstance)
		{
			lock (syncObject)
			{
				if (count > 0)
				{
					count++;
					return true;
				}
				LoadEntryPoints(instanceProc, ref pInstance);
				if (!IsValidCore(pInstance) || !OpenCore(deviceName))
					return false;
				count = 1;
				return true;
			}
		}

		/// <summary>
		/// Closes the printer when the last open is closed.
		/// </summary>
		protected bool CloseCounted(ref int count)
		{
			lock (syncObject)
			{
				if (count == 0)
					return false;
				if (--count > 0)
					return true;
				return CloseCore();
			}
		}
	}
}
