/*
 * Exception that carries the AuthenticationResult behind a failed authentication, so a catcher can
 * read that outcome alongside the message and inner exception.
 */
using System;
using BranoZa.Common;

namespace BranoZa.Components.Common.BrivaVoId
{
    public class AuthenticationFailedException : Exception
    {
        public AuthenticationResult Result { get; protected set; }

        /// <summary>
        /// Passes an empty message, so Message is blank rather than the default Exception text.
        /// </summary>
        public AuthenticationFailedException(AuthenticationResult result)
            :base("")
        {
            this.Result = result;
        }

        public AuthenticationFailedException(AuthenticationResult result, string message)
            : base(message)
        {
            this.Result = result;
        }

        public AuthenticationFailedException(AuthenticationResult result, string message, Exception inner)
            : base(message, inner)
        {
            this.Result = result;
        }
    }
}
