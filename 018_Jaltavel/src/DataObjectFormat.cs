/*
 * Holds how one named field is stored: its length rule, encoding and endianness, which
 * DataObject.GetValue reads to pick a parser and to extract the bytes. The setters are internal,
 * so outside the assembly a format is read-only once built. The parameterless constructor leaves
 * FixedLength and Binary as the defaults.
 */
namespace Jaltavel
{
	public class DataObjectFormat
	{
		private string name = string.Empty;
		public string Name
		{
			get { return name; }
			internal set { name = value; }  
		}
		private DataLengthType lengthType = DataLengthType.FixedLength;
		public DataLengthType LengthType
		{
			get { return lengthType; }
			internal set { lengthType = value; }
		}
		private EncodeType encode = EncodeType.Binary;
		public EncodeType Encode
		{
			get { return encode; }
			internal set { encode = value; }
		}

		private EndianType endian;
		public EndianType Endian
		{
			get { return endian; }
			internal set { endian = value; }
		}

		public DataObjectFormat(string name, DataLengthType lengthType,EncodeType encode, EndianType endian)
		{
			this.name = name;
			this.lengthType = lengthType;
			this.encode = encode;
			this.endian = endian;
		}
		internal DataObjectFormat()
		{

		}

	}
}
