/*
 * Extracts named fields from a raw byte record laid out as name:value entries separated by ';',
 * and decodes them into typed values. Subclasses declare each field with AddFormat, giving its
 * length rule, encoding and endianness. GetValue then finds the field's bytes in RawData through
 * GetTableData, picks one of three shared parsers by the field's encoding, and passes on any array
 * lengths stored with AddArrayLength for that field and position. The parsers are static, so the
 * last Encoding set on any instance is the one they use for every instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

namespace Jaltavel
{
	public abstract class DataObject
	{
		private byte[] rawData;
		private const char separetor1 = ':';
		private const char separetor2 = ';';


		/// <summary>
		/// Shared by all instances; GetValue chooses among them by the field's EncodeType.
		/// </summary>
		private static readonly AsciiDataParser asciiParser = new AsciiDataParser(Encoding.UTF8);
		private static readonly HexStringDataParser hexParser = new HexStringDataParser(Encoding.UTF8);
		private static readonly BinaryDataParser binParser = new BinaryDataParser(Encoding.UTF8);

        private System.Text.Encoding encoding = System.Text.Encoding.ASCII;
        [XmlIgnore]
        public System.Text.Encoding Encoding
        {
            get { return encoding; }
            set
            {
                encoding = value;
                // Each parser is updated in its own try block, so a failure on one still lets the
                // others receive the encoding.
                try
                {
                    asciiParser.Encoding = value;

                }
                catch (Exception) { }
                try
                {
                    hexParser.Encoding = value;
                }
                catch (Exception) { }
                try
                {
                    binParser.Encoding = value;
                }
                catch (Exception) { }
            }
        }
        /// <summary>
        /// Maps a field name to its format; AddFormat uses Dictionary.Add, so declaring the same
        /// name twice throws ArgumentException.
        /// </summary>
        protected Dictionary<string, DataObjectFormat> formatTable = new Dictionary<string, DataObjectFormat>();

		#region PositionOnTable
		/// <summary>
		/// Key pairing a table (field) name with a position string, used for arrayLengthTable.
		/// </summary>
		protected class PositionOnTable
		{
			private string position = string.Empty;
			public string Position
			{
				get { return position; }
				set { position = value; }
			}
			private string table = string.Empty;

			public string Table
			{
				get { return table; }
				set { table = value; }
			}

			public PositionOnTable(string table, string position)
			{
				this.table = table;
				this.position = position;
			}

		}

		private class KeyComparer : IEqualityComparer<PositionOnTable>
		{
			public bool Equals(PositionOnTable x, PositionOnTable y)
			{
				if (x == y)
					return true;
				else if (x == null && y != null || y != null && x == null)
					return false;
				else if (string.Compare(x.Position, y.Position) == 0 && string.Compare(y.Table, y.Table) == 0)
					return true;
				else
					return false;
			}
			public int GetHashCode(PositionOnTable obj)
			{
				return (obj.Table + obj.Position).ToLower().GetHashCode();
			}

		}
		#endregion
		/// <summary>
		/// Lookups go through KeyComparer rather than reference equality, so a freshly built key
		/// can find a stored one.
		/// </summary>
		protected Dictionary<PositionOnTable, int[]> arrayLengthTable = new Dictionary<PositionOnTable, int[]>(new KeyComparer());
		public DataObject()
			: base()
		{
			
		}

		public DataObject(byte[] rawData, Encoding encoding)
		{
			this.rawData = rawData;
			// Assigned through the property so the shared parsers receive the encoding too.
			this.Encoding = encoding;
		}


		public DataObject(Encoding encoding)
		{
			this.Encoding = encoding;
		}


		protected void AddFormat(string name, DataLengthType lengthType, EncodeType encode, EndianType endian)
		{
			DataObjectFormat format = new DataObjectFormat(name, lengthType, encode, endian);
			formatTable.Add(name,format);
		}

		private byte[] GetTableData(string name, DataLengthType lengthType)
		{

			if (this.rawData == null || this.rawData.Length < 0)
				return null;

			byte[] result = null;

			ASCIIEncoding enc = new ASCIIEncoding();
			// ASCII decoding yields one char per byte, so any index found in rawText is also a
			// valid index into rawData.
			string rawText = enc.GetString(this.rawData);

			int foundRoot = 0;
		

			foundRoot = 0;
			while (true)
			{
				int currentIndex = foundRoot;
				int dataStartIndex = 1;
				// A match preceded by ';' is tried first so the name is found at an entry
				// boundary; dataStartIndex then skips that ';'.
				string searchName = ";" + name + ":";
				try
				{
					foundRoot = rawText.IndexOf(searchName,currentIndex);
				}
				catch (Exception)
				{
					// IndexOf throws once currentIndex passes the end of the text; -2 skips the
					// fallback search below and ends the loop.
					foundRoot = -2;
				}
				if (foundRoot == -1)
				{
					// Fallback for an entry with no leading ';', such as the first entry in the
					// record.
					searchName = name + ":";
					try
					{
						foundRoot = rawText.IndexOf(searchName,currentIndex);
					}
					catch (Exception)
					{
					}
					dataStartIndex = 0;
				}
				if (foundRoot < 0)
					break;
				foundRoot = foundRoot + dataStartIndex;
				// The entry runs to the next ';', and its name ends at the first ':' within that
				// span.
				int nextSepIndex = rawText.IndexOf(separetor2, foundRoot);
				if (nextSepIndex != -1)
				{
					int foundSepIndex =rawText.IndexOf(separetor1, foundRoot, nextSepIndex - foundRoot);
					if (foundSepIndex != -1)
					{
						// The length prefix after ':' is one byte when it is 127 or less;
						// otherwise it is 15 bits spread over two bytes, so 0x82 0x00 gives 512,
						// and the data starts after both bytes.
						if (lengthType == DataLengthType.VariableField1Or2ByteLength)
						{
							byte info = this.rawData[foundSepIndex + 1];
							int len = 0;
							int dataIndex = foundSepIndex + 1;
							if (info <= 127)
							{
								len = info;
								dataIndex++;
							}
							else
							{
								dataIndex = dataIndex + 2;
								len = (info & 0x7F) << 8;
								len += this.rawData[foundSepIndex + 2];
							}
							result = new byte[len];
							Array.Copy(this.rawData, dataIndex, result, 0, len);
						}
						else if (lengthType == DataLengthType.VariableField1ByteLength)
						{
							// A single length byte follows ':' and the data follows it, so up to
							// 255 bytes can be taken.
							int len = this.rawData[foundSepIndex + 1];
							result = new byte[len];
							Array.Copy(this.rawData, foundSepIndex + 2, result, 0, len);
						}
						else if (lengthType == DataLengthType.FixedLength)
						{
							// The value is the text between ':' and ';'. For "A:xyz;B:12;" and
							// name B, foundRoot is 6, nextSepIndex 10 and foundSepIndex 7, so len
							// is 10 - 6 - 2 = 2 and "12" is copied.
							int len = nextSepIndex - foundRoot - (foundSepIndex + 1 - foundRoot);
							result = new byte[len];
							Array.Copy(this.rawData, foundSepIndex + 1, result, 0, len);
						}
					
						if (result != null)
							break;
					}
					
				}
				// With no result, the search resumes one character further on, so a later
				// occurrence of the name can still match.
				foundRoot++;
			}

			return result;
		}

		/// <summary>
		/// Replaces any length already stored for the same table and position.
		/// </summary>
		public void AddArrayLength(string tableName, string position, int[] length)
		{
			PositionOnTable pot = new PositionOnTable(tableName, position);
			if (arrayLengthTable.ContainsKey(pot))
			{
				arrayLengthTable.Remove(pot);
			}
			arrayLengthTable.Add(pot, length);
			
		}

		public bool TryGetArrayLength(string tableName, string position, out int[] length)
		{
			length = null;
			PositionOnTable pot = new PositionOnTable(tableName, position);

			if (arrayLengthTable.ContainsKey(pot))
			{
				length = arrayLengthTable[pot];
				return true;
			}
			return false;
		}

		/// <summary>
		/// Linear search using exact, case-sensitive string equality; returns the stored key
		/// object, or null.
		/// </summary>
		protected PositionOnTable FindPositionOnTable(string tableName, string position)
		{
			foreach (KeyValuePair<PositionOnTable, int[]> item in arrayLengthTable)
			{
				if (item.Key.Table == tableName && item.Key.Position == position)
					return item.Key;
			}
			return null;
			
		}

		[XmlIgnore]
		public byte[] RawData
		{
			get { return rawData; }
			set { rawData = value; }

		}

		
		
		/// <summary>
		/// Throws DataObjectException when name has no format or its encoding has no parser, and
		/// returns default(T) when RawData is null or the field is not found. The field name
		/// doubles as the table name for the array-length lookup, and length stays null when none
		/// was stored.
		/// </summary>
		public T GetValue<T>(string name, string position)
		{
			DataObjectFormat format = formatTable.FindKey(name);
			if (format == null)
				throw new DataObjectException("Not Found " + name);

			byte[] info = GetTableData(name, format.LengthType);

			if (info != null)
			{
				DataParser parser = null;
				switch (format.Encode)
				{
					case EncodeType.Ascii:
						parser = asciiParser;
						break;
					case EncodeType.Binary:
						parser = binParser;
						break;
					case EncodeType.HexString:
						parser = hexParser;
						break;
				}

				if (parser == null)
				{
					throw new DataObjectException("Not Supported Data " + name + "(" + format.Encode.ToString() + ")");
				}

				int[] length = null;
				int[] sizeArray;
				if (TryGetArrayLength(name, position, out sizeArray))
				{
					length = sizeArray;
				}
				

				return parser.GetValue<T>(info, position, format.LengthType, format.Endian, length);
			}
			
			return default(T);
		}

	}

	public static class FormatTableKeyFinder
	{
		/// <summary>
		/// Returns the format for name, or null where the indexer would throw KeyNotFoundException.
		/// </summary>
		public static DataObjectFormat FindKey(this Dictionary<string,DataObjectFormat> dic, string name)
		{
			if (dic.ContainsKey(name))
				return dic[name];
			else
				return null;
		}
	}
}
