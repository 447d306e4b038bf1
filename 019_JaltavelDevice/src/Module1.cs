using System;
using System.Runtime.InteropServices;

namespace Jaltavel.Device
{
	/// <summary>
	/// Native module handle, as the loader returns it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct HINSTANCE__
	{
		public int unused;
	}

	/// <summary>
	/// Loader helpers for the printer DLLs and the reply frame the service port uses.
	/// </summary>
	internal static unsafe class Module1
	{
		[DllImport("kernel32", EntryPoint = "LoadLibraryW", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern IntPtr NativeLoadLibrary(string fileName);

		[DllImport("kernel32", EntryPoint = "FreeLibrary", SetLastError = true)]
		private static extern int NativeFreeLibrary(IntPtr module);

		[DllImport("kernel32", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
		private static extern IntPtr NativeGetProcAddress(IntPtr module, string procName);

		public static HINSTANCE__* LoadLibrary(string fileName)
		{
			return (HINSTANCE__*)NativeLoadLibrary(fileName);
		}

		public static int FreeLibrary(HINSTANCE__* module)
		{
			return NativeFreeLibrary((IntPtr)module);
		}

		/// <summary>
		/// Null when the module does not export procName.
		/// </summary>
		public static void* GetProcAddress(HINSTANCE__* module, string procName)
		{
			return (void*)NativeGetProcAddress((IntPtr)module, procName);
		}

		/// <summary>
		/// Copies the zero-terminated src into dest, cutting it to size - 1 bytes. Returns 0, or
		/// 22 (EINVAL) when dest is null or size is 0.
		/// </summary>
		public static int strcpy_s(sbyte* dest, uint size, sbyte* src)
		{
			if (dest == null || size == 0)
				return 22;
			uint i = 0;
			if (src != null)
			{
				for (; i < size - 1 && src[i] != 0; i++)
					dest[i] = src[i];
			}
			dest[i] = 0;
			return 0;
		}

		/// <summary>
		/// Frame as the service port sends it and ServicePortDataFactory reads it: channel, length
		/// high byte, length low byte, data, and a checksum that makes the byte sum of the whole
		/// frame 0xFF.
		/// </summary>
		public static byte[] CreatePacket(byte[] data, int channel)
		{
			byte[] packet = new byte[data.Length + 4];
			packet[0] = (byte)channel;
			packet[1] = (byte)(data.Length >> 8);
			packet[2] = (byte)data.Length;
			Array.Copy(data, 0, packet, 3, data.Length);
			byte sum = 0;
			for (int i = 0; i < data.Length + 3; i++)
				sum += packet[i];
			packet[data.Length + 3] = (byte)(0xFF - sum);
			return packet;
		}
	}
}
