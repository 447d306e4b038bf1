using System;

namespace Jaltavel
{
    /// <summary>
    /// Thrown by DataObject when a value has no registered format or its encoding is not supported.
    /// </summary>
    public class DataObjectException : Exception
    {
        public DataObjectException(string message) :
                base(message)
        {
        }
    }
}
