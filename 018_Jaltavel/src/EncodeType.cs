namespace Jaltavel {
	/// <summary>
	/// Text or raw form of the field bytes, passed to DataObjectFormat for each table.
	/// </summary>
	public enum EncodeType {
		Ascii = 0,
		Binary = 1,
		HexString = 2,
	}
}
