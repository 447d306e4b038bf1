/*
 * Wraps codec failures; the one-argument constructor reuses the inner exception's message.
 */
using System;

namespace Jaltavel.RcfCodec
{
    public class RcfException : Exception
    {
        
        /// <summary>
        /// innerException must not be null, since its Message is read for the base constructor.
        /// </summary>
        public RcfException(Exception innerException) : 
                base(innerException.Message, innerException)
        {
        }
        
        public RcfException(string message, Exception innerException) : 
                base(message, innerException)
        {
        }
        
        public RcfException(string message) : 
                base(message)
        {
        }
        
        public RcfException()
        {
        }
    }
}
