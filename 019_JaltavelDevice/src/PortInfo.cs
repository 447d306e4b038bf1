/*
 * Holds the settings for a DLL-backed port: library name, driver name, API version and interface
 * type. DllPortInfo is a PortInfo, which derives from Information<PortInfo>. The properties read
 * and write the fields directly, and Clone builds a separate DllPortInfo with the same values.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Jaltavel.Device
{
	/// <summary>
	/// 接続形式クラス
	/// </summary>
	[Serializable]
	public abstract class PortInfo : Information<PortInfo>
	{
		public PortInfo()
		{

		}
	}

	/// <summary>
	/// ダイナミックリンクライブラリを使用するデバイスのポート情報
	/// </summary>
	[Serializable]
	public class DllPortInfo : PortInfo
	{
		/// <summary>
		/// 使用するダイナミックリンクライブラリ名
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string dllName;
		/// <summary>
		/// ドライバ名
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string driverName;
		/// <summary>
		/// ダイナミックリンクライブラリAPIバージョン
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string apiVersion;
		/// <summary>
		/// インターフェース区分
		/// 一意
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected string interfaceType;

		/// <summary>
		/// DllName and InterfaceType start as empty strings rather than null, and Clone relies on
		/// this because it calls Clone on both. driverName and apiVersion stay null until set and
		/// are copied by plain assignment.
		/// </summary>
		public DllPortInfo()
		{
			this.dllName = String.Empty;
			this.interfaceType = String.Empty;
		}

		/// <summary>
		/// 使用するダイナミックリンクライブラリ名
		/// </summary>
		public string DllName
		{
			get { return this.dllName; }
			set { this.dllName = value; }
		}

		/// <summary>
		/// ドライバ名
		/// </summary>
		public string DriverName
		{
			get { return this.driverName; }
			set { this.driverName = value; }
		}

		/// <summary>
		/// ダイナミックリンクライブラリAPIバージョン
		/// </summary>
		public string ApiVersion
		{
			get { return this.apiVersion; }
			set { this.apiVersion = value; }
		}

		/// <summary>
		/// インターフェース区分
		/// </summary>
		public string InterfaceType
		{
			get { return this.interfaceType; }
			set { this.interfaceType = value; }
		}

		/// <summary>
		/// ディクショナリ設定用
		/// </summary>
		/// <returns></returns>
		public override object Clone()
		{
			DllPortInfo res = new DllPortInfo();
			// String.Clone returns the same instance, so the copy shares these strings; this has
			// no effect because strings cannot be changed.
			res.Name = (String)base.Name.Clone();
			res.dllName = (String)this.dllName.Clone();
			res.interfaceType = (String)this.interfaceType.Clone();
			res.driverName = this.driverName;
			res.apiVersion = this.apiVersion;

			return res;
		}
	}

}
