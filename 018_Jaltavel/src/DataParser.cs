/*
 * Base for parsers that turn a field's bytes into a typed value, given a position string, a length
 * rule and an endianness, with helpers for bit-level positions. DataOffset is a byte and bit pair
 * parsed from text such as "3:5". DataRange adds a size in bits to a start offset and is parsed
 * from "3:5,12", "3:5" or "3:5,E". Subclasses implement the array-length GetValue, and the
 * single-length overload wraps its argument in a one-element array.
 */
using System;
using System.Text;
namespace Jaltavel
{
	public abstract class DataParser
	{
		public System.Text.Encoding Encoding
		{
			get { return encoding; }
			set { encoding = value; }
		}

		protected System.Text.Encoding encoding = System.Text.Encoding.ASCII;

		public DataParser(Encoding encoding)
		{
			this.encoding = encoding;
		}
		/// <summary>
		/// バイナリデータから、指定された位置の値を取得する
		/// </summary>
		/// <typeparam name="T">取得したい値の型。デフォルトでbyte,byte[],int,uint,sbyte,ushortをサポート。</typeparam>
		/// <param name="value">データの入っているパラメータ</param>
		/// <param name="position">1の目の位置は1:0,2の目の位置はByte:1</param>
		/// <param name="endian">Littel->引数のポジション表記1:0が先頭になる。Big->引数のポジション表記1:0が最終になる。dw　etc...</param>
		/// <returns>指定の値</returns>
		public abstract T GetValue<T>( byte[] value, string position, DataLengthType lengthType, EndianType endian,int[] arrayLength);

		public T GetValue<T>( byte[] value, string position, DataLengthType lengthType, EndianType endian, int arrayLength)
		{
			return GetValue<T>(value, position, lengthType, endian, new int[] { arrayLength });
		}


		protected struct DataRange
		{
			private static readonly char[] separator = new char[] { ',' };
			private static readonly string toEndSymbol = "E";

			public DataRange(int offset_Byte, int offset_Bit, int size)
			{
				start = new DataOffset(offset_Byte, offset_Bit);
				this.size = size;
			}

			public DataRange(DataOffset start, int size)
			{
				this.start = start;
				this.size = size;
			}
			private DataOffset start;
			public DataOffset Start
			{
				get { return start; }
				set { start = value; }
			}
			/// <summary>
			/// Last bit of the range, inclusive: start 1:6 with size 4 gives offData 3 and
			/// resultBit 9, so End is 2:1 and ByteCount is 2. A size of zero or less gives -1:-1.
			/// </summary>
			public DataOffset End
			{
				get
				{
					if (size <= 0)
						return new DataOffset(-1, -1);
					else
					{
						int offData = size - 1;
						int byte_s = offData / 8;
						int bit_s = offData % 8;
						int resultByte = start.Byte + byte_s;
						int resultBit = start.Bit + bit_s;
						// The carry is taken only once, which is enough while Start.Bit stays in
						// 0..7, because bit_s is at most 7.
						if (resultBit >= 8)//オーバー
						{
							resultByte++;
							resultBit = resultBit - 8;
						}

						return new DataOffset(resultByte, resultBit);
					}
				}
			}


			/// <summary>
			/// Moves Start forward by size bits and keeps Size, so 1:6 moved by 4 becomes 2:2; a
			/// zero or negative size leaves it unchanged.
			/// </summary>
			public void Offset(int size)
			{
				
				if (size <= 0)
					return;
				int offData = size;
				int byte_s = offData / 8;
				int bit_s = offData % 8;
				int resultByte = start.Byte + byte_s;
				int resultBit = start.Bit + bit_s;
				if (resultBit >= 8)//オーバー
				{
					resultByte++;
					resultBit = resultBit - 8;
				}
				Start = new DataOffset(resultByte, resultBit);
			}

			private int size;
			public int Size
			{
				get { return size; }
				set { size = value; }
			}

			public int ByteCount
			{
				get { return End.Byte - Start.Byte + 1; }
			}

			public bool IsEmpty
			{
				// Parsing "0:0" gives size -1, so such a range does not count as empty.
				get { return start.IsEmpty && size == 0; }
			}

			public override string ToString()
			{
				return string.Format("Start = {0} End = {1} Size = {2}",Start,End,Size);
			}

			public static bool TryParse(string s, out DataRange dataRange)
			{
				dataRange = new DataRange(0,0,0);
				string[] sp = s.Split(separator);
				if (sp.Length != 1 && sp.Length != 2)
					return false;

				DataOffset start;
				if (DataOffset.TryParse(sp[0], out start))
					dataRange.start = start;
				else
					return false;
				

				// -1 marks a range with no size given and int.MaxValue a range that runs to the
				// end; both are markers rather than bit counts.
				if (sp.Length == 1)
					dataRange.size = -1;//すべて
				else if (string.Compare(sp[1].Trim(), toEndSymbol,true) == 0)
					dataRange.size = int.MaxValue;//到達
				else
				{
					int num;
					// int.TryParse accepts surrounding spaces by default, while the E marker is
					// trimmed explicitly.
					if (int.TryParse(sp[1], out num))
						dataRange.size = num;
					else
						return false;
				}

				return true;
			}



		}
		protected struct DataOffset
		{
			private static readonly char[] Separator = new char[] { ':' };
			public DataOffset(int Byte, int Bit)
			{
				_byte = Byte;
				_bit = Bit;
			}
			private int _byte;
			public int Byte
			{
				get { return _byte; }
				set { _byte = value; }
			}
			private int _bit;

			public int Bit
			{
				get { return _bit; }
				set { _bit = value; }
			}
			public bool IsEmpty
			{
				get { return (_byte == 0 && _bit == 0); }
			}
			public override string ToString()
			{
				return string.Format("{0}:{1}", Byte, Bit);
			}

			/// <summary>
			/// A missing bit part means bit 0, so "3" gives 3:0; more than one ':' fails, and the
			/// values are not range-checked.
			/// </summary>
			public static bool TryParse(string s, out DataOffset offset)
			{
				offset = new DataOffset(0,0);
				string[] sp = s.Split(Separator);
				if (sp.Length != 1 && sp.Length != 2)
					return false;


				int num = 0;

				if (int.TryParse(sp[0], out num))
					offset._byte = num;
				else
					return false;

				if (sp.Length == 1)
					offset._bit = 0;
				else
				{
					if (int.TryParse(sp[1], out num))
						offset._bit = num;
					else
						return false;
				}
				return true;
				
			}
			
		}

	}
}
