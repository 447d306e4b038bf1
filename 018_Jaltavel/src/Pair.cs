/*
 * Holds two values of independent types as mutable First and Second properties set by the
 * constructor, and ToString shows both.
 */
using System;
using System.Xml.Serialization;

namespace Jaltavel
{
    [Serializable]
    public class Pair<T, U>
    {
        private T first;
        public T First
        {
            get 
            {
                return first;
            }
            set 
            {
                first = value;
            }
        }
    
        private U second;
        public U Second
        {
            get
            {
                return second;
            }
            set
            {
                second = value;
            }
        }
    
        public Pair (T first, U second) 
        {
            this.first = first;
            this.second = second;
        }

        /// <summary>
        /// For a Pair&lt;int, string&gt; of 1 and "a" this gives "F:1 S:a", and a null member
        /// prints as nothing.
        /// </summary>
        public override string ToString ()
        {
            return string.Format ("F:{0} S:{1}", first, second);
        }
    }
}
