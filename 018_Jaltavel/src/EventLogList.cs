/*
 * Parses a binary event log into a list of EventLog entries and otherwise acts as a plain list
 * over innerList. Each record is a 4-byte number, a 4-byte time and a 2-byte event id, all
 * big-endian, then a 1- or 2-byte payload length and the payload. The first constructor call
 * discovers event types by reflection into the static typeDic, which maps an id to the Event
 * subclass built for it; ids with no entry go to the type named UnknownEvent. Records whose event
 * cannot be built or decoded are skipped, and parsing stops at the first truncated record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;
using System.Reflection;


namespace Jaltavel
{
	public class EventLogList : IList<EventLog>
	{
		public class TypeInfo
		{
			private Assembly asm;
			private Type type;
			
			public TypeInfo(Type type, Assembly asm)
			{
				this.type = type;
				this.asm = asm;
			}

			public Assembly Assembly
			{
				get { return asm; }
			}
			public Type Type
			{
				get { return type; }
			}
		}
		/// <summary>
		/// Built only once, using the lengthType and endian of the first list created, and shared
		/// by all lists.
		/// </summary>
		private static Dictionary<ushort, TypeInfo> typeDic = null;
		private static TypeInfo unknownEventType = null;


		private byte[] data = null;
		private DataLengthType lengthType;
		private EndianType endian;
		private Encoding encoding;
		private DataParser parser = null;
		private const int NUMBER_LEN = 4;
		private const int TIME_LEN = 4;
		private const int EVENT_ID_LEN = 2;
		private const int DATA_LEN_LEN_1 = 1;
		private const int DATA_LEN_LEN_2 = 2;

		/// <summary>
		/// コンストラクタ　
		/// </summary>
		public EventLogList(byte[] data, DataLengthType lengthType, EndianType endian, Encoding encoding)
		{
			// data must not be null, since Parse reads data.Length straight away.
			this.data = data;
			parser = new BinaryDataParser(encoding);
			this.lengthType = lengthType;
			this.endian = endian;
			this.encoding = encoding;
			if (typeDic == null)
				Initialize();
			Parse();
		}


		/// <summary>
		/// コンストラクタ　
		/// </summary>
		public EventLogList(string hexString, DataLengthType lengthType, EndianType endian, Encoding encoding)
		{
			parser = new BinaryDataParser(encoding);
			this.lengthType = lengthType;
			this.endian = endian;
			this.encoding = encoding;
			if (typeDic == null)
				Initialize();
			// A string that is not valid hex leaves data null and the list empty.
			try
			{
				data = HexStringDataParser.HexStringToBinary(hexString);
			}
			catch (Exception)
			{

				data = null;
			}
			if(data != null)
				Parse();
		}

		
		private void Parse()
		{
			// Example: 00 00 00 01, 00 00 00 3C, 00 05, 02, AA BB decodes as number 1, time 60, id
			// 5 and payload AA BB, and the next record starts at index 13. The endian field is not
			// used for these header fields.
			int dataIndex = 0;
			//1 num
			//2 time 2000/1/1からの秒
			//3 eid event id
			//4 LEN

			while (true)
			{
				// Start of the current record; each event receives the bytes from here through its
				// payload as its RawData.
				int stahtIndex = -1;
				//1
				if (data.Length < dataIndex + NUMBER_LEN)
					break;
				uint numData = GetUInt32(dataIndex, EndianType.BigEndian);
				stahtIndex = dataIndex;
				dataIndex = dataIndex + NUMBER_LEN;
				//2
				if (data.Length < dataIndex + TIME_LEN)
					break;//pass
				uint timeData = GetUInt32(dataIndex, EndianType.BigEndian);
				dataIndex = dataIndex + TIME_LEN;

				//3
				if (data.Length < dataIndex + EVENT_ID_LEN)
					break;//pass
				ushort eventId = GetUInt16(dataIndex, EndianType.BigEndian);
				dataIndex = dataIndex + EVENT_ID_LEN;

				//4
				if (data.Length < dataIndex + DATA_LEN_LEN_1 || (data[dataIndex] > 0x7F && data.Length < dataIndex + DATA_LEN_LEN_2))
					break;//pass
				int len = GetLen(dataIndex);
				// A first byte with its high bit set means two length bytes, so 0x81 0x02 gives 258.
				dataIndex = (data[dataIndex] & 0x80) != 0 ? dataIndex + DATA_LEN_LEN_2 : dataIndex + DATA_LEN_LEN_1;

				if (data.Length < dataIndex + len)
					break;//pass
				int dataStartIndex = dataIndex;
				dataIndex = dataIndex + len;
				Event logEvent = null;
				if (typeDic.ContainsKey(eventId))
				{
					
					TypeInfo eventType = typeDic[eventId];
					try
					{
						int count = dataIndex - stahtIndex;
						byte[] rawData = new byte[count];
						Array.Copy(data, stahtIndex, rawData, 0, count);
						// These arguments must match a constructor of the registered type that
						// takes raw bytes, length type, endianness and parser; unknown events also
						// receive the id.
						object[] c = new object[] { rawData,this.lengthType, endian, parser };
						logEvent = eventType.Assembly.CreateInstance(eventType.Type.FullName, true, BindingFlags.Default, null, c, null, null) as Event;
						logEvent.SetValue(this.data, dataStartIndex);
					}
					catch (Exception)
					{
						// Any failure while creating or decoding drops only this record, including
						// a type that has no matching constructor.
						logEvent = null;
					}
				}
				else
				{
					
					// If no UnknownEvent type was found this is null, the call below throws, and
					// the record is dropped.
					TypeInfo eventType = unknownEventType;
					try
					{
						int count = dataIndex - stahtIndex;
						byte[] rawData = new byte[count];
						Array.Copy(data, stahtIndex, rawData, 0, count);
						object[] c = new object[] { rawData,eventId, this.lengthType, endian, parser };
						logEvent = eventType.Assembly.CreateInstance(eventType.Type.FullName, true, BindingFlags.Default, null, c, null, null) as Event;
						logEvent.SetValue(this.data, dataStartIndex);
					}
					catch (Exception)
					{
						logEvent = null;
					}
				}
				if (logEvent != null)
				{
					EventLog item = new EventLog(numData, timeData, logEvent);
					innerList.Add(item);
				}
			}
		}

		/// <summary>
		/// BitConverter reads temp in the machine's byte order, so the stored bytes are reversed
		/// when their order differs from the machine's and copied as stored otherwise.
		/// </summary>
		private uint GetUInt32(int index, EndianType endian)
		{
			byte[] temp = new byte[4];
			if ((endian == EndianType.LittleEndian) != BitConverter.IsLittleEndian)
			{
				temp[0] = data[index + 3];
				temp[1] = data[index + 2];
				temp[2] = data[index + 1];
				temp[3] = data[index];
			}
			else
			{
				temp[0] = data[index];
				temp[1] = data[index + 1];
				temp[2] = data[index + 2];
				temp[3] = data[index + 3];
			}
			return BitConverter.ToUInt32(temp, 0);

		}
		private ushort GetUInt16(int index, EndianType endian)
		{
			byte[] temp = new byte[2];
			if ((endian == EndianType.LittleEndian) != BitConverter.IsLittleEndian)
			{
				temp[0] = data[index + 1];
				temp[1] = data[index];
			}
			else
			{
				temp[0] = data[index];
				temp[1] = data[index + 1];
			}
			return BitConverter.ToUInt16(temp, 0);
		}


		/// <summary>
		/// Same rule as the length check in Parse: up to 127 fits in one byte, otherwise 15 bits
		/// span two bytes, so 0x80 0x7F gives 127.
		/// </summary>
		private int GetLen(int index)
		{
			byte info = data[index];
			int len = 0;

			if (info <= 127)
			{
				len = info;
			}
			else
			{
				len = (data[index] & 127) << 8;
				len += data[index + 1];
			}
			return len;
		}

		/// <summary>
		/// Uses the first non-GAC assembly that defines any type named EventFlag and stops there;
		/// if none is found, typeDic stays empty and every record takes the UnknownEvent path.
		/// </summary>
		private void Initialize()
		{
			typeDic = new Dictionary<ushort, TypeInfo>();

			foreach (var item in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!item.GlobalAssemblyCache)//システムは除外
				{
					foreach (var item2 in item.GetTypes())
					{
						if (item2.Name == "EventFlag")
						{
							CreateDictionary(item);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Each public concrete Event subclass is probed with a throwaway instance, built with null
		/// raw data and a null parser, to read its EventId. A later type with the same id replaces
		/// the earlier one, and types whose probe throws are left out. The registered types are
		/// also passed to TypeParser.Register.
		/// </summary>
		private void CreateDictionary(Assembly asm)
		{

			Type[] typeArray = asm.GetTypes();
			List<Type> typeList = new List<Type>();

			foreach (var item in typeArray)
			{
				ushort evnetId = 0;
				bool isType = true;
				try
				{
					if (item.IsClass && item.IsPublic && !item.IsAbstract && item.IsSubclassOf(typeof(Event)))
					{
							if (item.Name == "UnknownEvent")
							{
								unknownEventType = new TypeInfo(item, asm);
								isType = false;
								continue;
							}

							object[] param = new object[] { null, this.lengthType, endian, null };

							object obj = asm.CreateInstance(item.FullName, true, BindingFlags.Default, null, param, null, null);
							// The key comes from the probe instance, so a type's id must be known
							// from construction alone.
							evnetId = (ushort)item.BaseType.GetProperty("EventId").GetValue(obj, null);
							if (typeDic.ContainsKey(evnetId))
							{
								typeDic.Remove(evnetId);
							}
					}
					else
						isType = false;
				}
				catch (Exception)
				{
					isType = false;
				}

				
				if (isType)
				{
					typeList.Add(item);
					typeDic.Add(evnetId, new TypeInfo(item, asm));
				}

			}
			TypeParser.Register(typeList.ToArray());
		}



		public virtual int Count
		{
			get { return innerList.Count; }
		}

		public virtual bool IsReadOnly
		{
			get { return false; }
		}


		public virtual void Add(EventLog item)
		{
			innerList.Add(item);
		}

		public virtual void Clear()
		{
			innerList.Clear();
		}

		public virtual bool Contains(EventLog item)
		{
			return innerList.Contains(item);
		}

		public virtual void CopyTo(EventLog[] array, int arrayIndex)
		{
			innerList.CopyTo(array, arrayIndex);
		}

		public virtual bool Remove(EventLog item)
		{
			return innerList.Remove(item);
		}

		public virtual IEnumerator<EventLog> GetEnumerator()
		{
			return innerList.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return innerList.GetEnumerator();
		}


		/// <summary>
		/// Linear search returning the first entry with that number, or null.
		/// </summary>
		public EventLog Find(uint number)
		{
			foreach (EventLog item in innerList)
			{
				if (item.Number == number)
					return item;
			}
			return null;
		}

		/// <summary>
		/// Writes one entry per line, each ended with CRLF.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (EventLog item in innerList)
			{
				sb.AppendFormat("{0}".PadLeft(2),item);
				sb.Append("\r\n");
			}
			return sb.ToString();
		}

		#region IList<EventLog> メンバ
		private List<EventLog> innerList = new List<EventLog>();

		public int IndexOf(EventLog item)
		{
			return innerList.IndexOf(item);
		}

		public void Insert(int index, EventLog item)
		{
			innerList.Insert(index, item);
		}

		public void RemoveAt(int index)
		{
			innerList.RemoveAt(index);
		}

		public EventLog this[int index]
		{
			get
			{
				return innerList[index];
			}
			set
			{
				innerList[index] = value;
			}
		}

		#endregion
	}
}
