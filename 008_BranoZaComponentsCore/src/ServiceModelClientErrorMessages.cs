/*
 * Turns exceptions from WCF client calls into user-facing messages whose texts come from
 * ResourceService. GetMessage picks a fixed text for endpoint-not-found, server-side faults and
 * timeouts. Otherwise it builds an unknown-error message, with details appended by
 * FormatUnknownErrorMessage.
 */
using System;
using System.ServiceModel;
using System.Text;

namespace BranoZa.Components.Core
{
    public static class ServiceModelClientErrorMessages
    {
        public static string UnknownError { get { return ResourceService.GetString("ServiceReferenceError_UnknownError"); } }
        public static string CommunicationError { get { return ResourceService.GetString("ServiceReferenceError_CommunicationError"); } }
        public static string ServerError { get { return ResourceService.GetString("ServiceReferenceError_ServerError"); } }
        public static string Timeout { get { return ResourceService.GetString("ServiceReferenceError_Timeout"); } }

        /// <summary>
        /// Only communication and timeout exceptions count as client errors, including subclasses
        /// such as FaultException.
        /// </summary>
        public static bool IsClientException(Exception error)
        {
            if (error is CommunicationException || error is TimeoutException) return true;
            return false;
        }

        public static string GetMessage(Exception error)
        {
            string result;
            if (error is CommunicationException)
            {
                // The cast gives the argument the static type CommunicationException, so the
                // specialized overload is chosen instead of this one recursing.
                result = GetMessage(error as CommunicationException);
            }
            else if (error is TimeoutException)
            {
                result = Timeout;
            }
            else
            {
                result = FormatUnknownErrorMessage(error.Message);
            }
            return result;
        }

        public static string GetMessage(CommunicationException error)
        {
            string message;
            if (error is EndpointNotFoundException)
            {
                message = CommunicationError;
            }
            else if (error is FaultException)
            {
                var fault = (FaultException)error;
                // A sender fault becomes an unknown error that lists the exception type, fault
                // code name and subcode name, each on its own line. A receiver fault gets the
                // generic server-error text.
                if (fault.Code.IsSenderFault)
                {
                    // ※デバッグ時に必要となりそうな情報を開示する
                    var sb = new StringBuilder();
                    sb.AppendFormat("Exception: {0}", error.GetType().FullName);
                    if (fault.Code != null)
                    {
                        sb.AppendLine();
                        sb.AppendFormat(" Code: {0}", fault.Code.Name);
                        if (fault.Code.SubCode != null)
                        {
                            sb.AppendLine();
                            sb.AppendFormat(" SubCode: {0}", fault.Code.SubCode.Name);
                        }
                    }
                    message = FormatUnknownErrorMessage(sb.ToString());
                }
                else
                {
                    message = ServerError;
                }
            }
            else
            {
                message = FormatUnknownErrorMessage(error.Message);
            }
            return message;
        }

        public static string FormatUnknownErrorMessage(object message)
        {
            var sb = new StringBuilder();
            // Example: message "X" yields the UnknownError text, a newline and "[X]". A null
            // message, or one whose ToString is empty, yields the UnknownError text alone.
            sb.AppendFormat("{0}", UnknownError);
            if (message != null)
            {
                var text = message.ToString();
                if (text.Length > 0) sb.AppendFormat("\n[{0}]", text);
            }
            return sb.ToString();
        }
    }
}
