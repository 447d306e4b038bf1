/*
 * Abstract base for keys identified by Name, Position and Type, where derived classes supply the
 * runtime type through GetKeyType. Equality compares all three strings case-sensitively, while the
 * hash uses only the lower-cased Name.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;

namespace Jaltavel
{
    [Serializable]
    public abstract class Key : Information<Key>
    {
        public abstract System.Type GetKeyType ();

        public Key ()
        {
        }

        /// <summary>
        /// Position and Type are written straight to their fields; when the parameterless
        /// constructor is used, both keep their empty-string defaults.
        /// </summary>
        public Key (string name, string position, string type)
        {
            Name = name;
            this.position = position;
            this.type = type;
        }

        /// <summary>
        /// Hides the backing field in the debugger so that only the Position property is listed.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string position = string.Empty;

        public string Position {
            get {
                return position;
            }
            set {
                position = value;
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string type = string.Empty;

        public string Type {
            get {
                return type;
            }
            set {
                type = value;
            }
        }

        public override bool Equals (object obj)
        {
            Key key = obj as Key;
            if (key == null)
                return false;
            return Name == key.Name && Position == key.Position && Type == key.Type;
        }

        public override int GetHashCode ()
        {
            return Name.ToLower ().GetHashCode ();
        }

        public static bool operator == (Key x, Key y)
        {
            // Comparing as object avoids re-entering this operator; a null on only one side
            // returns false rather than throwing.
            if ((object)x == (object)y)
                return true;
            if ((object)x == null || (object)y == null)
                return false;
            return x.Name == y.Name && x.Position == y.Position && x.Type == y.Type;
        }

        public static bool operator != (Key x, Key y)
        {
            return !(x == y);
        }
    }
}
