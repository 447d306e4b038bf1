/*
 * Wraps a string-keyed Dictionary of Key objects behind the IDictionary interface and adds two
 * table-level settings, encoding and data length, alongside the name inherited from Information.
 * Most dictionary members pass straight through to the inner dictionary, while overloads that take
 * a Key use its Name as the lookup key. Equality, through both Equals and ==, compares the two
 * settings, the entry count and then every entry by key. Clone builds a new table with cloned
 * entries and copied settings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Jaltavel
{
    [Serializable]
    public class KeyTable: Information<KeyTable> , IDictionary<string,Key>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DataLengthType dataLengthType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<string, Key> innerDic = new Dictionary<string, Key>();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private EncodeType encodeType = EncodeType.Binary;
        #region Constructor
        public KeyTable()
        {
        }

        public KeyTable(string name)
        {
            Name = name;
        }
        #endregion
        #region Key table functions
        public void Add(string key, Key value)
        {
            innerDic.Add(key, value);
        }

        /// <summary>
        /// The entry is filed under key.Name, so two keys with the same name cannot both be stored
        /// and the second Add throws ArgumentException.
        /// </summary>
        public void Add(Key key)
        {
            innerDic.Add(key.Name, key);
        }

        /// <summary>
        /// Keys are added one at a time, so if a later key has a duplicate name, the earlier ones
        /// stay in the table when the exception escapes.
        /// </summary>
        public void AddRange(IEnumerable<Key> keys)
        {
            foreach (var key in keys) Add(key);
        }

        public bool ContainsKey(string key)
        {
            return innerDic.ContainsKey(key);
        }

        public bool ContainsKey(Key key)
        {
            return innerDic.ContainsKey(key.Name);
        }

        public ICollection<string> Keys
        {
            get
            {
                return innerDic.Keys;
            }
        }

        /// <summary>
        /// Returns the same collection as Keys under another name.
        /// </summary>
        public ICollection<string> KeyList
        {
            get
            {
                return Keys;
            }
        }

        public bool Remove(string key)
        {
            return innerDic.Remove(key);
        }

        public bool Remove(Key key)
        {
            return innerDic.Remove(key.Name);
        }

        public bool TryGetValue(string key, out Key value)
        {
            return innerDic.TryGetValue(key, out value);
        }

        public ICollection<Key> Values
        {
            get
            {
                return innerDic.Values;
            }
        }

        /// <summary>
        /// Reading a missing name throws KeyNotFoundException, while assigning replaces an existing
        /// entry or inserts a new one without the duplicate check that Add performs.
        /// </summary>
        public Key this[string key]
        {
            get
            {
                return innerDic[key];
            }
            set
            {
                innerDic[key] = value;
            }
        }

        public void Add(KeyValuePair<string, Key> item)
        {
            innerDic.Add(item.Key, item.Value);
        }

        public void Clear()
        {
            innerDic.Clear();
        }

        public bool Contains(KeyValuePair<string, Key> item)
        {
            // Both the name and the stored Key must match, with the value compared by the default
            // equality comparer, so a pair whose name exists but whose Key differs gives false.
            return innerDic.TryGetValue(item.Key, out var value) && EqualityComparer<Key>.Default.Equals(value, item.Value);
        }

        public void CopyTo(KeyValuePair<string, Key>[] array, int arrayIndex)
        {
            ((ICollection<KeyValuePair<string, Key>>)innerDic).CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                return innerDic.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public bool Remove(KeyValuePair<string, Key> item)
        {
            // Deletes only when the exact pair is present, so a matching name with a different Key
            // leaves the table unchanged and returns false.
            return Contains(item) && innerDic.Remove( item.Key);
        }

        public IEnumerator<KeyValuePair<string, Key>> GetEnumerator()
        {
            // The cast boxes the dictionary's struct enumerator and yields the entries in the
            // dictionary's own order.
            return (IEnumerator<KeyValuePair<string, Key>>)innerDic.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (System.Collections.IEnumerator)innerDic.GetEnumerator();
        }
        #endregion
        #region Key table properties
        /// <summary>
        /// Aliases the inherited Name, so setting either one changes both.
        /// </summary>
        public String KeyTableName
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        public EncodeType EncodeType { get => encodeType; set => encodeType = value; }

        public DataLengthType DataLengthType { get => dataLengthType; set => dataLengthType = value; }

        #endregion
        #region Object functions
        public override bool Equals(object obj)
        {
            var rhs = obj as KeyTable;
            if (rhs == null) return false;

            // Cheap field and count checks come first, so tables with different settings or sizes
            // are rejected before any entry is looked up.
            if (encodeType != rhs.encodeType ||
            dataLengthType != rhs.dataLengthType ||
            Count != rhs.Count)return false;

            foreach (var entry in innerDic)
            {
                // Because the counts already match, finding every key of this table in rhs with an
                // equal value means rhs holds exactly the same names.
                if (!rhs.ContainsKey(entry.Key)) return false;
                // Values are compared with Key's != operator.
                if (rhs[entry.Key] != entry.Value) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Uses only fields that Equals also checks, so equal tables hash alike, while tables
            // that share settings and count but hold different entries collide.
            return encodeType.GetHashCode() ^ (dataLengthType.GetHashCode() * 31) ^ Count;
        }

        /// <summary>
        /// Follows the same rules as Equals, and the reference check makes two nulls equal. The
        /// casts to object keep the null tests from calling this operator again.
        /// </summary>
        public static bool operator ==(KeyTable x, KeyTable y)
        {
            //Check if refer to physical object
            if (ReferenceEquals(x, y)) return true;
            //null != X != null 
            if (((object)x == null) || ((object)y == null)) return false;
            //Check inner values;
            if (x.encodeType != y.encodeType ||
                x.dataLengthType != y.dataLengthType ||
                x.Count != y.Count)
                return false;
            //Check key by key
            foreach (var entry in x.innerDic)
            {
                if (!y.ContainsKey(entry.Key)) return false;
                if (y[entry.Key] != entry.Value) return false;
            }
            return true;
        }

        public static bool operator !=(KeyTable x, KeyTable y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Each entry's name and Key are cloned, and the two settings are copied by value.
        /// </summary>
        public override object Clone()
        {
            var x = new KeyTable();
            // string.Clone returns the same instance, which strings allow because they are
            // immutable.
            x.Name = Name.Clone() as string;
            foreach (var entry in innerDic)
            {
                x.innerDic.Add(entry.Key.Clone() as string,
                               entry.Value.Clone() as Key);
            }
            x.encodeType = encodeType;
            x.dataLengthType = dataLengthType;
            return x;
        }
        #endregion
    }
}
