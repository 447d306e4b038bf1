namespace Jaltavel {
	/// <summary>
	/// Byte order for multi-byte values; BigEndian is the default as it is 0.
	/// </summary>
	public enum EndianType {
		BigEndian = 0,
		LittleEndian = 1,
	}
}
