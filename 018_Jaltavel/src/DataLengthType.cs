namespace Jaltavel {
	/// <summary>
	/// データ長の形態を表す列挙です。
	/// </summary>
	public enum DataLengthType {
		/// <summary>
		/// 固定長
		/// </summary>
		FixedLength = 0,
		/// <summary>
		/// 可変長（１バイト長）
		/// </summary>
		VariableField1ByteLength,
		/// <summary>
		/// 可変長（１～２バイト長）
		/// </summary>
		VariableField1Or2ByteLength,
	}
}
