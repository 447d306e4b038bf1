/*
 * Turns a device status string into values. The string is a list of "key:value" pairs separated by
 * semicolons. From these pairs the parser takes the model name, firmware version, serial number
 * and FMI version. When key tables are given, each matching pair also becomes a StatusTable whose
 * values are decoded from the pair's value text. Parsing runs only inside the constructors; after
 * that the properties simply hold values and setting one never parses again. Equality compares
 * only the status tables, by name and raw text, in order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Jaltavel.Device {
    /// <summary>
    /// One decoded status entry. It holds the key-table name it matched, the raw value text for
    /// that key, and a dictionary from Key to decoded value that SetValue fills.
    /// </summary>
    public class StatusTable {
        public StatusTable(string name, string rawData) {
            this.name = name;
            this.rawData = rawData;
            this.table = new Dictionary<Key, object>();
        }

        public string Name {
            get {
                return name;
            }
            set {
                name = value;
            }
        }
        /// <summary>
        /// The dictionary is handed out directly and can be changed. SetValue adds to this same
        /// instance.
        /// </summary>
        public Dictionary<Key, object> Table {
            get {
                return table;
            }
        }
        public string RawData {
            get {
                return rawData;
            }
        }
        public override string ToString() {
            return name;
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string rawData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<Key, object> table;
    }
    /// <summary>
    /// デバイスステータス
    /// </summary>
    [Serializable()]
    public class DeviceStatus : IEquatable<DeviceStatus>
    {
        #region " private data "
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private byte[] rawData;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string rawDataString;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<StatusTable> statusTables;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string modelName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string firmwareVersion;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string serialNumber;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string fmiVersion;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char sp1 = ';';
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char sp2 = ':';
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char sp3 = '.';
        /// <summary>
        /// splitter1 separates the pairs and splitter2 separates a key from its value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char[] splitter1 = new char[] { sp1 };
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char[] splitter2 = new char[] { sp2 };
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly char[] splitter3 = new char[] { sp3 };

        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string KEYWORD_BIT = ":";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string KEYWORD_END = "E";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string MDL = "MDL";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string VER = "VER";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string FMI = "FMI";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string SN = "SN";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static readonly string SID = "SID";
        /// <summary>
        /// Every constructor uses this encoding to turn the raw string into the RawData bytes and
        /// into the bytes that are decoded. Changing the Encoding property later does not redo that
        /// work.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private static Encoding DEFAULT_ENCODING = Encoding.ASCII;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Encoding encoding;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private EndianType endian;
        #endregion

        /// <summary>
        /// Built from empty text with no key tables, so its tables stay null and its fields keep
        /// the defaults ("" and FMI "1.00"). This one instance is shared, and its setters are
        /// public, so a value written through any holder of None is seen by every other holder.
        /// </summary>
        public static readonly DeviceStatus None = new DeviceStatus(String.Empty, null, EndianType.BigEndian);

        #region " private methods "
        /// <summary>
        /// Splits the text on ';' and each part on ':'. A part is used only when it splits into
        /// exactly two pieces, so "A:B:C" and "flag" are skipped. The first occurrence of a key
        /// wins. For example, "MDL:X1;VER:2.0;SID:12;SN:34;MDL:X2" gives the model X1, the version
        /// 2.0 and the serial 12.
        /// </summary>
        private static void Parse(string data, Encoding encoding, EndianType endian, ref string modelName, ref string firmwareVersion, ref string serialNumber, ref string fmiVersion) {
            if (false == String.IsNullOrEmpty(data)) {
                var dic = new Dictionary<string, string>();
                string[] keyValue;
                string[] array = data.Split(splitter1);

                for (int i = 0, len = array.Length; i < len; ++i) {
                    keyValue = array[i].Split(splitter2);
                    if (keyValue.Length == 2) {
                        // SN and SID share one slot. Whichever of the two comes first sets the
                        // serial number, and any later SN or SID is ignored.
                        if (keyValue[0] == SN || keyValue[0] == SID) {
                            if (!dic.ContainsKey(SN) && !dic.ContainsKey(SID)) {
                                dic[keyValue[0]] = keyValue[1];
                                serialNumber = keyValue[1];
                            }
                        }
                        else if (false == dic.ContainsKey(keyValue[0])) {
                            dic[keyValue[0]] = keyValue[1];
                            if (keyValue[0] == MDL) {
                                modelName = keyValue[1];
                            }
                            else if (keyValue[0] == VER) {
                                firmwareVersion = keyValue[1];
                            }
                            else if (keyValue[0] == FMI) {
                                fmiVersion = keyValue[1];
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Does the same first pass as the other Parse, then builds one StatusTable for each key
        /// table whose Name appeared as a key. It returns null when the data is empty or keyTables
        /// is null, and an empty list when nothing matches.
        /// </summary>
        private static List<StatusTable> Parse(string data, KeyTable[] keyTables, Encoding encoding, EndianType endian, ref string modelName, ref string firmwareVersion, ref string serialNumber, ref string fmiVersion) {
            if (false == String.IsNullOrEmpty(data) && keyTables != null) {
                var dic = new Dictionary<string, string>();
                string[] keyValue;
                string[] array = data.Split(splitter1);
                KeyTable keyTable;
                StatusTable table;
                List<StatusTable> list = new List<StatusTable>();

                for (int i = 0, len = array.Length; i < len; ++i) {
                    keyValue = array[i].Split(splitter2);
                    if (keyValue.Length == 2) {
                        if (keyValue[0] == SN || keyValue[0] == SID) {
                            if (!dic.ContainsKey(SN) && !dic.ContainsKey(SID)) {
                                dic[keyValue[0]] = keyValue[1];
                                serialNumber = keyValue[1];
                            }
                        } else if (false == dic.ContainsKey(keyValue[0])) {
                            dic[keyValue[0]] = keyValue[1];
                            if (keyValue[0] == MDL) {
                                modelName = keyValue[1];
                            } else if (keyValue[0] == VER) {
                                firmwareVersion = keyValue[1];
                            } else if (keyValue[0] == FMI) {
                                fmiVersion = keyValue[1];
                            }
                        }
                    }
                }

                // Tables come out in the order of the keyTables array, not the order of the data.
                // Equals relies on that order, because it compares the lists index by index.
                for (int i = 0, len = keyTables.Length; i < len; ++i) {
                    keyTable = keyTables[i];
                    if (dic.ContainsKey(keyTable.Name)) {
                        table = new StatusTable(keyTable.Name, dic[keyTable.Name]);
                        SetValue(dic[keyTable.Name], keyTable, table, encoding, endian);
                        list.Add(table);
                    }
                }
                return list;
            }
            return null;
        }
        /// <summary>
        /// Encodes the value text to bytes once, then decodes every Key in the key table from those
        /// bytes. Each Key is decoded at its own Position, with the table's encode type and length
        /// type. UnknownType keys are skipped and get no entry at all.
        /// </summary>
        private static void SetValue(string data, KeyTable keyTable, StatusTable table, Encoding encoding, EndianType endian) {
            object value;
            Type type;
            byte[] buffer = encoding.GetBytes(data);
            foreach (KeyValuePair<string, Key> kv in keyTable) {
                type = kv.Value.GetKeyType();
                if (typeof(UnknownType) == type)
                    continue;
                int[] dim = null;
                // An array type takes its dimensions from an ArrayTypeKey. If the key is not an
                // ArrayTypeKey, null dimensions are passed to the parser.
                if (type.IsArray) {
                    var arrType = kv.Value as ArrayTypeKey;
                    if (arrType != null) {
                        dim = arrType.Length;
                    }
                }
                value = null;
                try {
                    // An EncodeType other than these three leaves the value null, and the key is
                    // still added.
                    switch (keyTable.EncodeType) {
                        case EncodeType.Ascii: {
                                value = AsciiDataParser.GetValue(type, encoding, buffer, kv.Value.Position, keyTable.DataLengthType, endian, dim);
                            }
                            break;

                        case EncodeType.Binary: {
                                value = BinaryDataParser.GetValue(type, encoding, buffer, kv.Value.Position, keyTable.DataLengthType, endian, dim);
                            }
                            break;

                        case EncodeType.HexString: {
                                value = HexStringDataParser.GetValue(type, encoding, buffer, kv.Value.Position, keyTable.DataLengthType, endian, dim);
                            }
                            break;
                    }
                }catch(System.Exception e) {
                    value = null;
                    System.Diagnostics.Debug.WriteLine(e);
                }
                // Dictionary.Add throws ArgumentException if an equal Key is already present, and
                // that exception is not caught here.
                table.Table.Add(kv.Value, value);
            }
        }
        #endregion

        #region " ctors "
        /// <summary>
        /// Builds a status without tables: statusTables stays null, and the endian is fixed to
        /// big-endian. A null rawData makes Encoding.GetBytes throw ArgumentNullException.
        /// </summary>
        public DeviceStatus(string rawData) {
            string modelName = null;
            string firmwareVersion = null;
            string serialNumber = null;
            string fmiVersion = null;

            this.encoding = DEFAULT_ENCODING;
            this.rawDataString = rawData;
            this.rawData = this.encoding.GetBytes(rawData);

            this.modelName = String.Empty;
            this.firmwareVersion = String.Empty;
            this.serialNumber = String.Empty;
            this.fmiVersion = "1.00";

            this.endian = EndianType.BigEndian;

            // The locals are reset to empty so that only the values Parse actually finds are set.
            modelName = String.Empty;
            firmwareVersion = String.Empty;
            serialNumber = String.Empty;
            fmiVersion = String.Empty;

            Parse(rawData, encoding, endian, ref modelName, ref firmwareVersion, ref serialNumber, ref fmiVersion);

            // Only non-empty parsed values replace the defaults. For example, "MDL:" with no value
            // leaves ModelName as "", and data with no FMI key keeps "1.00".
            if (false == String.IsNullOrEmpty(modelName)) {
                this.modelName = modelName;
            }
            if (false == String.IsNullOrEmpty(firmwareVersion)) {
                this.firmwareVersion = firmwareVersion;
            }
            if (false == String.IsNullOrEmpty(serialNumber)) {
                this.serialNumber = serialNumber;
            }
            if (false == String.IsNullOrEmpty(fmiVersion)) {
                this.fmiVersion = fmiVersion;
            }
        }
        /// <summary>
        /// Same as the single-argument constructor, but it also builds the status tables and passes
        /// the given endian to the value decoders. With null or empty input, statusTables becomes
        /// null.
        /// </summary>
        public DeviceStatus(string rawData, KeyTable[] keyTables, EndianType endian) {
            string modelName = null;
            string firmwareVersion = null;
            string serialNumber = null;
            string fmiVersion = null;

            this.encoding = DEFAULT_ENCODING;
            this.rawDataString = rawData;
            this.rawData = this.encoding.GetBytes(rawData);

            this.modelName = String.Empty;
            this.firmwareVersion = String.Empty;
            this.serialNumber = String.Empty;
            this.fmiVersion = "1.00";

            this.endian = endian;

            modelName = String.Empty;
            firmwareVersion = String.Empty;
            serialNumber = String.Empty;
            fmiVersion = String.Empty;

            this.statusTables = Parse(rawData, keyTables, encoding, endian, ref modelName, ref firmwareVersion, ref serialNumber, ref fmiVersion);

            if (false == String.IsNullOrEmpty(modelName)) {
                this.modelName = modelName;
            }
            if (false == String.IsNullOrEmpty(firmwareVersion)) {
                this.firmwareVersion = firmwareVersion;
            }
            if (false == String.IsNullOrEmpty(serialNumber)) {
                this.serialNumber = serialNumber;
            }
            if (false == String.IsNullOrEmpty(fmiVersion)) {
                this.fmiVersion = fmiVersion;
            }
        }
        /// <summary>
        /// Parses nothing: RawData, RawDataString and the status tables are all null.
        /// </summary>
        public DeviceStatus() {
            this.rawData = null;
            this.rawDataString = null;
            this.modelName = String.Empty;
            this.firmwareVersion = String.Empty;
            this.serialNumber = String.Empty;
            this.fmiVersion = "1.00";
            this.endian = EndianType.BigEndian;
            this.encoding = DEFAULT_ENCODING;
        }
        #endregion

        #region " public methods "
        /// <summary>
        /// A linear search that returns the first table with an equal name. It returns null when
        /// there is no match or when no tables were built.
        /// </summary>
        public StatusTable GetTable(string tableName) {
            if (this.statusTables != null) {
                foreach(var table in this.statusTables) {
                    if (table.Name == tableName) {
                        return table;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Setting this does not reparse the data, so the parsed fields and tables keep describing
        /// the data given at construction.
        /// </summary>
        public byte[] RawData {
            get {
                return rawData;
            }
            set {
                rawData = value;
            }
        }
        public string RawDataString {
            get {
                return rawDataString;
            }
            set {
                rawDataString = value;
            }
        }
        public string ModelName {
            get {
                return modelName;
            }
            set {
                modelName = value;
            }
        }
        public string FirmwareVersion {
            get {
                return firmwareVersion;
            }
            set {
                firmwareVersion = value;
            }
        }
        public string SerialNumber {
            get {
                return serialNumber;
            }
            set {
                serialNumber = value;
            }
        }
        public string FmiVersion {
            get {
                return fmiVersion;
            }
            set {
                fmiVersion = value;
            }
        }
        /// <summary>
        /// Each call returns a new array. The StatusTable objects inside it are shared, not copied.
        /// </summary>
        public StatusTable[] StatusTables {
            get {
                return this.statusTables == null ? null : this.statusTables.ToArray();
            }
        }
        public Encoding Encoding {
            get {
                return this.encoding;
            }
            set {
                this.encoding = value;
            }
        }
        #endregion
        /// <summary>
        /// Model name, versions and serial number take no part in the comparison. Two statuses with
        /// no tables are equal whatever their raw data, so any two built with the single-argument
        /// constructor compare equal. A null list and an empty list are not equal, and the same
        /// tables in a different order are not equal either.
        /// </summary>
        public virtual bool Equals(DeviceStatus other) {
            if (other == null) {
                return false;
            }
            if (this.statusTables == null && other.statusTables == null) {
                return true;
            }
            else if (this.statusTables != null && other.statusTables != null) {
                int count = this.statusTables.Count;
                if (count != other.statusTables.Count) {
                    return false;
                }
                for (int i = 0; i < count; ++i) {
                    if (this.statusTables[i].Name != other.statusTables[i].Name) {
                        return false;
                    }
                    if (this.statusTables[i].RawData != other.statusTables[i].RawData) {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        public override string ToString() {
            return String.Format("ModelName={0},FirmwareVersion={1},SerialNumber={2},FmiVersion={3}",
                                modelName,
                                firmwareVersion,
                                serialNumber,
                                fmiVersion);
        }
    }
}
