/*
 * Carries a login failure as an exception that holds a LoginFunctionResultCode and, for rejected
 * requests, the service's LoginResult. The login form reads both codes to choose its message and
 * the dialog's outcome.
 */
using System;
using System.Runtime.Serialization;
using BranoZa.Components.Common.BrivaVoIdAccountServiceReference;

namespace BranoZa.Components.Common.BrivaVoId
{
    public class LoginFunctionException : Exception
    {
        public LoginFunctionException()
        {
            this.ResultCode = LoginFunctionResultCode.UnknownError;
        }

        public LoginFunctionException(string message, LoginFunctionResultCode code )
            : base(message)
        {
            this.ResultCode = code;
        }

        public LoginFunctionException(string message, Exception inner, LoginFunctionResultCode code)
            : base(message, inner)
        {
            this.ResultCode = code;
        }

        protected LoginFunctionException(SerializationInfo info, StreamingContext context, LoginFunctionResultCode code)
            : base(info, context)
        {
            this.ResultCode = code;
        }

        public LoginFunctionResultCode ResultCode { get; set; }

        public LoginResult LoginResult { get; set; }

        public LoginResultCode LoginResultCode
        {
            get
            {
                // Returns UnknownError when no LoginResult was attached, as with every code other
                // than RequestRejected.
                if (this.LoginResult != null)
                {
                    return this.LoginResult.ResultCode;
                }

                return LoginResultCode.UnknownError;
            }
        }

    }
}
