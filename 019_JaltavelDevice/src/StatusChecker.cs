using System.Diagnostics;
using System.IO.Ports;

namespace Jaltavel.Device
{
	/// <summary>
	/// StatusCheckerのベースクラス
	/// 継承先のプロトコルバイナリ解析に必要なリソースを提供する
	/// </summary>
	public abstract class StatusChecker
	{
		/// <summary>
		/// キー割り当てテーブル
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected KeyTable[] keyTables;
		/// <summary>
		/// バイト整列
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		protected EndianType endian;

		/// <summary>
		/// 解析処理を実行
		/// </summary>
		/// <returns>解析結果</returns>
		/// <param name="timeout">解析処理タイムアウト</param>
		public abstract DeviceStatus GetStatus(uint timeout);

		/// <summary>
		/// 解析処理を実行
		/// </summary>
		/// <returns>解析結果</returns>
		public abstract DeviceStatus GetStatus();

		/// <summary>
		/// 解析処理タイムアウト
		/// </summary>
		public abstract uint Timeout
		{
			// Abstract, so each subclass provides the storage. The base class itself stores only
			// keyTables and endian, for the subclasses' parsing.
			get;
			set;
		}

		/// <summary>
		/// キー割り当てテーブル
		/// </summary>
		public KeyTable[] KeyTables
		{
			// 記憶域を提供する
			get { return keyTables; }
			// 記憶域を格納する
			set { keyTables = value; }
		}

	}
}
