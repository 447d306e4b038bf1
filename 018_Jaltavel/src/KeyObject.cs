using System;
using System.Text;
using System.Diagnostics;

namespace Jaltavel {
	/// <summary>
	/// Reads typed values by table and key name, using key tables that map each key to a position,
	/// type and, for arrays, a length, on top of the position-based reads of DataObject.
	/// </summary>
	public class KeyObject : DataObject {
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private KeyTable[] keyTables;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EndianType endianType;

		public KeyObject(Encoding encoding)
			: base(encoding) {
		}

		#region implements DataObject
		/// <summary>
		/// Hides the base GetValue and never throws for a missing key or a failed read of a scalar:
		/// a non-nullable T gets zero or false, a nullable T gets null, a string gets an empty
		/// string.
		/// </summary>
		public new T GetValue<T>(string tableName, string keyName) {
			var type = typeof(T);
			var key = FindKey(tableName, keyName);

			if (type == typeof(sbyte) || type == typeof(sbyte?)) {
				object val = GetSByteValue(tableName, key);
				if (val == null && type == typeof(sbyte)) {
					val = (sbyte)0;
				}
				return (T)val;
			}
			else if (type == typeof(byte) || type == typeof(byte?)) {
				object val = GetByteValue(tableName, key);
				if (val == null && type == typeof(byte)) {
					val = (byte)0;
				}
				return (T)val;
			}
			else if (type == typeof(short) || type == typeof(short?)) {
				object val = GetShortValue(tableName, key);
				if (val == null && type == typeof(short)) {
					val = (short)0;
				}
				return (T)val;
			}
			else if (type == typeof(ushort) || type == typeof(ushort?)) {
				object val = GetUShortValue(tableName, key);
				if (val == null && type == typeof(ushort)) {
					val = (ushort)0;
				}
				return (T)val;
			}
			else if (type == typeof(int) || type == typeof(int?)) {
				object val = GetIntValue(tableName, key);
				if (val == null && type == typeof(int)) {
					val = 0;
				}
				return (T)val;
			}
			else if (type == typeof(uint) || type == typeof(uint?)) {
				object val = GetUIntValue(tableName, key);
				if (val == null && type == typeof(uint)) {
					val = (uint)0;
				}
				return (T)val;
			}
			else if (type == typeof(long) || type == typeof(long?)) {
				object val = GetLongValue(tableName, key);
				if (val == null && type == typeof(long)) {
					val = (long)0;
				}
				return (T)val;
			}
			else if (type == typeof(ulong) || type == typeof(ulong?)) {
				object val = GetULongValue(tableName, key);
				if (val == null && type == typeof(ulong)) {
					val = (ulong)0;
				}
				return (T)val;
			}
			else if (type == typeof(float) || type == typeof(float?)) {
				object val = GetFloatValue(tableName, key);
				if (val == null && type == typeof(float)) {
					val = (float)0;
				}
				return (T)val;
			}
			else if (type == typeof(double) || type == typeof(double?)) {
				object val = GetDoubleValue(tableName, key);
				if (val == null && type == typeof(double)) {
					val = (double)0;
				}
				return (T)val;
			}
			else if (type == typeof(bool) || type == typeof(bool?)) {
				object val = GetBoolValue(tableName, key);
				if (val == null && type == typeof(bool)) {
					val = false;
				}
				return (T)val;
			}
			else if (type == typeof(string)) {
				// A key that is not found gives null for string, not an empty string, which
				// differs from GetValue(string, Key) used by ToString.
				if (key != null) {
					// An enum key is stored as an int and shown by member name; an int that
					// matches no member, or a failed read, gives an empty string.
					if (key is EnumIntKey) {
						var intVal = (int?)GetIntValue(tableName, key);
						if (intVal != null) {
							foreach (var member in (key as EnumIntKey).EnumMembers) { 
								if (member.Value == intVal) {
									return (T)(object)(member.Name);
								}
							}
							return (T)(object)string.Empty;
						}
						else {
							return (T)(object)string.Empty;
						}
					}
					else {
						return (T)(object)GetStringValue(tableName, key);
					}
				}
				else {
					return default(T);
				}
			}
			else if(type.IsArray) {
				object val = null;
				try {
					val = base.GetValue<T>(tableName, key.Position);
				}
				catch (Exception) {
					val = null;
				}
				return (T)val;
			}
			// Any other T reaches the base read with no null check on key and no catch, so it can
			// throw.
			return base.GetValue<T>(tableName, key.Position);
		}

		/// <summary>
		/// This and the helpers below box a nullable value, so null means either "key not found" or
		/// "base read threw", and the caller cannot tell which.
		/// </summary>
		private object GetSByteValue(string tableName, Key key) {
			sbyte? val = null;
			if (key != null) {
				bool res = true;
				sbyte work = 0;
				try {
					work = base.GetValue<sbyte>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetByteValue(string tableName, Key key) {
			byte? val = null;
			if (key != null) {
				bool res = true;
				byte work = 0;
				try {
					work = base.GetValue<byte>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res) 
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetShortValue(string tableName, Key key) {
			short? val = null;
			if (key != null) {
				bool res = true;
				short work = 0;
				try {
					work = base.GetValue<short>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetUShortValue(string tableName, Key key) {
			ushort? val = null;
			if (key != null) {
				bool res = true;
				ushort work = 0;
				try {
					work = base.GetValue<ushort>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetIntValue(string tableName, Key key) {
			int? val = null;
			if (key != null) {
				bool res = true;
				int work = 0;
				try {
					work = base.GetValue<int>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetUIntValue(string tableName, Key key) {
			uint? val = null;
			if (key != null) {
				bool res = true;
				uint work = 0;
				try {
					work = base.GetValue<uint>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetLongValue(string tableName, Key key) {
			long? val = null;
			if (key != null) {
				bool res = true;
				long work = 0;
				try {
					work = base.GetValue<long>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetULongValue(string tableName, Key key) {
			ulong? val = null;
			if (key != null) {
				bool res = true;
				ulong work = 0;
				try {
					work = base.GetValue<ulong>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetFloatValue(string tableName, Key key) {
			float? val = null;
			if (key != null) {
				bool res = true;
				float work = 0;
				try {
					work = base.GetValue<float>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetDoubleValue(string tableName, Key key) {
			double? val = null;
			if (key != null) {
				bool res = true;
				double work = 0;
				try {
					work = base.GetValue<double>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private object GetBoolValue(string tableName, Key key) {
			bool? val = null;
			if (key != null) {
				bool res = true;
				bool work = false;
				try {
					work = base.GetValue<bool>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res)
					val = work;
				else
					val = null;
			}
			else {
				val = null;
			}
			return val;
		}

		private string GetStringValue(string tableName, Key key) {
			string str = string.Empty;
			if (key != null) {
				bool res = true;
				try {
					str = base.GetValue<string>(tableName, key.Position);
				}
				catch (Exception) {
					res = false;
				}

				if (res) {
					return str;
				}
				else {
					return string.Empty;
				}
				
			}
			return string.Empty;
		}
		#endregion

		/// <summary>
		/// Returns the key from the first table whose name matches and that holds the key, so with
		/// duplicate table names the earlier table wins.
		/// </summary>
		private Key FindKey(string tableName, string name) {
			if (keyTables == null) {
				return null;
			}

			foreach (var table in keyTables) {
				if (table.Name == tableName && table.ContainsKey(name)) {
					return table[name];
				}
			}
			return null;
		}

		public bool ContainsKey(string tableName, string keyName) {
			if (keyTables == null) {
				return false;
			}

			foreach (var table in keyTables) {
				if (table.Name == tableName && table.ContainsKey(keyName)) {
					return true;
				}
			}
			return false;
		}

		public KeyTable[] KeyTables {
			get { 
				return keyTables;
			}

			// Setting the tables rebuilds the format and array-length tables right away, so
			// EndianType should be set first, or set again afterwards, for new formats to carry
			// it.
			set {
				keyTables = value;
				SetupDataFormat();
			}
		}

		public EndianType EndianType {
			get {
				return endianType;
			}
			set {
				endianType = value;
				SetupEndian();
			}
		}

		/// <summary>
		/// A null value clears both tables; a non-null value only adds or overwrites entries, so
		/// tables dropped from the new array keep their old formats.
		/// </summary>
		private void SetupDataFormat() {
			if (keyTables == null) {
				formatTable.Clear();
				arrayLengthTable.Clear();
				return;
			}

			foreach (var table in keyTables) {
				var format = new DataObjectFormat(table.Name, table.DataLengthType, table.EncodeType, endianType);
				if (formatTable.ContainsKey(table.Name)) {
					formatTable[table.Name] = format;
				}
				else {
					formatTable.Add(table.Name, format);
				}

				// array定義の長さ情報を最新にする。
				foreach(var kv in table) {
					var arrKey = kv.Value as ArrayTypeKey;
					if (arrKey != null) {
						var px = FindPositionOnTable(table.Name, arrKey.Position);
						if (px == null) {
							AddArrayLength(table.Name, arrKey.Position, arrKey.Length);
						}
						else {
							arrayLengthTable[px] = arrKey.Length;
						}
					}
				}
			}
		}

		/// <summary>
		/// Changes the byte order of formats already built without rebuilding them.
		/// </summary>
		private void SetupEndian() {
			foreach (var kv in formatTable) {
				kv.Value.Endian = endianType;
			}
		}

		/// <summary>
		/// Chooses the read type from the key's own type instead of a type argument; used by
		/// ToString. Scalars fall back to zero or false as in GetValue&lt;T&gt;.
		/// </summary>
		private object GetValue(string tableName, Key key) {
			var type = key.GetKeyType();
			if (type == null) {
				return null;
			}

			if (type == typeof(sbyte)) {
				object val = GetSByteValue(tableName, key);
				if (val == null && type == typeof(sbyte)) {
					val = (sbyte)0;
				}
				return val;
			}
			else if (type == typeof(byte)) {
				object val = GetByteValue(tableName, key);
				if (val == null && type == typeof(byte)) {
					val = (byte)0;
				}
				return val;
			}
			else if (type == typeof(short)) {
				object val = GetShortValue(tableName, key);
				if (val == null && type == typeof(short)) {
					val = (short)0;
				}
				return val;
			}
			else if (type == typeof(ushort)) {
				object val = GetUShortValue(tableName, key);
				if (val == null && type == typeof(ushort)) {
					val = (ushort)0;
				}
				return val;
			}
			else if (type == typeof(int)) {
				object val = GetIntValue(tableName, key);
				if (val == null && type == typeof(int)) {
					val = 0;
				}
				return val;
			}
			else if (type == typeof(uint)) {
				object val = GetUIntValue(tableName, key);
				if (val == null && type == typeof(uint)) {
					val = (uint)0;
				}
				return val;
			}
			else if (type == typeof(long)) {
				object val = GetLongValue(tableName, key);
				if (val == null && type == typeof(long)) {
					val = (long)0;
				}
				return val;
			}
			else if (type == typeof(ulong)) {
				object val = GetULongValue(tableName, key);
				if (val == null && type == typeof(ulong)) {
					val = (ulong)0;
				}
				return val;
			}
			else if (type == typeof(float)) {
				object val = GetFloatValue(tableName, key);
				if (val == null && type == typeof(float)) {
					val = (float)0;
				}
				return val;
			}
			else if (type == typeof(double)) {
				object val = GetDoubleValue(tableName, key);
				if (val == null && type == typeof(double)) {
					val = (double)0;
				}
				return val;
			}
			else if (type == typeof(bool)) {
				object val = GetBoolValue(tableName, key);
				if (val == null && type == typeof(bool)) {
					val = false;
				}
				return val;
			}
			else if (type == typeof(string)) {
				if (key != null) {
					if (key is EnumIntKey) {
						var intVal = (int?)GetIntValue(tableName, key);
						if (intVal != null) {
							foreach (var member in (key as EnumIntKey).EnumMembers) { 
								if (member.Value == intVal) {
									return (member.Name);
								}
							}
							return string.Empty;
						}
						else {
							return string.Empty;
						}
					}
					else {
						return GetStringValue(tableName, key);
					}
				}
				else {
					return string.Empty;
				}
			}
			else if(type.IsArray) {
				object val = null;
				// The element type comes from the key's type string; an element type not listed
				// below gives null.
				var arrayType = TypeParser.ParseArryaBaseTypeString(key.Type);
				if (arrayType == typeof(sbyte)) {
					try {
						val = base.GetValue<sbyte[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(byte)) {
					try {
						val = base.GetValue<byte[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(short)) {
					try {
						val = base.GetValue<short[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(ushort)) {
					try {
						val = base.GetValue<ushort[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(int)) {
					try {
						val = base.GetValue<int[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(uint)) {
					try {
						val = base.GetValue<uint[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(long)) {
					try {
						val = base.GetValue<long[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(ulong)) {
					try {
						val = base.GetValue<ulong[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(float)) {
					try {
						val = base.GetValue<float[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(double)) {
					try {
						val = base.GetValue<double[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				else if (arrayType == typeof(bool)) {
					try {
						val = base.GetValue<bool[]>(tableName, key.Position);
					}
					catch (Exception) {
						val = null;
					}
					return val;
				}
				return val;
			}
			return null;
		}

		/// <summary>
		/// Writes one line per key as "table:key(Type) = value", with array elements separated by
		/// spaces and a trailing space.
		/// </summary>
		public override string ToString() {
			StringBuilder sb = new StringBuilder();
			if (keyTables == null) {
				return sb.ToString();
			}
			foreach (var table in keyTables) {
				foreach (var kv in table) {
					object val = GetValue(table.Name, kv.Value);
					var valType = kv.Value.GetKeyType();
					string valueStr = string.Empty;
					// A key whose type cannot be resolved has a null GetKeyType here, so
					// valType.IsArray would throw for it.
					if (valType.IsArray) {
						var arry = (Array)val;
						if (arry != null) {
							foreach(var obj in arry) {
								valueStr = valueStr + obj.ToString() + " ";
							}
						}
					}
					else {
						if (val != null) {
							valueStr = val.ToString();
						}
					}
					string str = string.Format("{0}:{1}({2}) = {3}", table.Name, kv.Key, valType.Name, valueStr);
					sb.AppendLine(str);
				}
			}
			return sb.ToString();
		}

	}
}
