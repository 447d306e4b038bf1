/*
 * Keeps one process-wide table of DLL-backed devices keyed by device name, so terminals that ask
 * for the same name share one device object. The four-argument GetDevice looks up or creates and
 * registers a device while holding a lock on the table. The one-argument GetDevice only looks up,
 * and Remove closes devices and drops them from the table.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jaltavel.Device
{
	/// <summary>
	/// ダイナミックリンクライブラリを使用するデバイスの設定が格納されたXMLファイルを読み込んで展開する
	/// </summary>
	public sealed class DllDeviceManager
	{
		/// <summary>
		/// 管理するデバイスのリスト
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private static Dictionary<string, IDllDevice> instances;

		static DllDeviceManager()
		{
			instances = new Dictionary<string, IDllDevice>();
		}

		public static IDllDevice GetDevice(string deviceName)
		{
			if (instances.ContainsKey(deviceName))
			{
				return instances[deviceName];
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// The device registered under deviceName, made on first use for the interface type
		/// (Type0, Type1 or Type2). An unknown interface type gives null.
		/// </summary>
		public static IDllDevice GetDevice(string dllName, string interfaceType, string deviceName, string apiVersion)
		{
			lock (instances)
			{
				IDllDevice device;
				// A name that is already registered returns the existing device, even when
				// dllName, interfaceType or apiVersion differ from the values it was made with.
				if (instances.TryGetValue(deviceName, out device))
				{
					return device;
				}
				switch (interfaceType)
				{
				case "Type0":
					device = new DllPort_Type0(dllName, deviceName, apiVersion);
					break;
				case "Type1":
					device = new DllPort_Type1(dllName, deviceName, apiVersion);
					break;
				case "Type2":
					device = new DllPort_Type2(dllName, deviceName, apiVersion);
					break;
				default:
					return null;
				}
				// Each created device gets a fresh GUID string, so trace lines can tell apart
				// devices made under the same name at different times.
				device.InstanceID = Guid.NewGuid().ToString();
				instances.Add(deviceName, device);
				Trace.WriteLine(string.Format("Add Device {0} {1}", deviceName, device.InstanceID));
				return device;
			}
		}

		public static void Remove(IEnumerable<string> devices)
		{
			foreach (var e in devices)
			{
				// Null or empty names are skipped, and names not in the table are ignored.
				if (String.IsNullOrEmpty(e))
				{
					continue;
				}
				if (instances.ContainsKey(e))
				{
					var device = instances[e];
					var id = device.InstanceID;
					device.Close();
					instances.Remove(e);
					Trace.WriteLine(string.Format("Remove Device {0} {1}", e, id));
				}
			}
		}

	}
}
