/*
 * Lists outcomes a login function can report, from unknown error to service client failure.
 */
namespace BranoZa.Components.Common.BrivaVoId
{
	public enum LoginFunctionResultCode
	{
		UnknownError,
		Success,
		RequestRejected,
		ConnectionUrlIsNull,
		AllReadyLogined,
        ServiceClientError,
	}
}
