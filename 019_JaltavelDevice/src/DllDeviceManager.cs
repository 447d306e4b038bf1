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

		/// <summary>
		/// An unknown name gives null. A null name throws from the dictionary.
		/// </summary>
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
		/// Null, empty and unknown names are skipped. Each device is closed before it is dropped
		/// from the list.
		/// </summary>
		public static void Remove(IEnumerable<string> devices)
		{
			foreach (var e in devices)
			{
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
