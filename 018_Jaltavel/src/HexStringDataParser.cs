/*
 * Parses fields stored as hexadecimal text. The bytes are decoded to a string with the parser's
 * encoding and converted to binary at two characters per byte. The result goes to
 * BinaryDataParser's static GetValue with the same position, length rule and endianness.
 */
using System;
using System.Text;
namespace Jaltavel
{
	public class HexStringDataParser : BinaryDataParser
	{
		private const char KEYWORD_BIT = '.';
		private const string KEYWORD_END = "E";

		public HexStringDataParser(Encoding encoding)
			: base(encoding)
		{

		}
		public override T GetValue<T>(byte[] data, string position, DataLengthType lengthType, EndianType endian, int[] arrayLength)
		{
			return (T)GetValue(typeof(T), encoding, data, position, lengthType, endian, arrayLength); 
		}

		public static object GetValue(Type returnType, Encoding encoding, byte[] data, string position, DataLengthType lengthType, EndianType endian, int[] arrayLength)
		{
			string sRaw = encoding.GetString(data);
			byte[] hexData = HexStringDataParser.HexStringToBinary(sRaw);
			return BinaryDataParser.GetValue(returnType, encoding, hexData, position, lengthType, endian, arrayLength);
		}
		const char splitter = ':';
		/// <summary>
		/// An odd-length string has its last character padded with '0' on the right, so "ABC" gives
		/// AB C0. A non-hex character makes byte.Parse throw FormatException, and an empty string
		/// gives an empty array.
		/// </summary>
		public static byte[] HexStringToBinary(string hexString)
		{

			int count = hexString.Length % 2 == 0 ? hexString.Length / 2 : (hexString.Length / 2) + 1;
			byte[] raw = new byte[count];
			for (int i = 0; i < count; i++)
			{
				int startIndex = i * 2;
				string hexStr = null;

				if (startIndex + 1 < hexString.Length)
				{
					hexStr = hexString.Substring(startIndex, 2);
				}
				else
				{
					hexStr = hexString[startIndex] + "0";
				}
				raw[i] = byte.Parse(hexStr, System.Globalization.NumberStyles.HexNumber);

			}


			return raw;
		}
	}
}
