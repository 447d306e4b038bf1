/*
 * Client result codes; UnknownError is zero, so a default value reads as unknown error.
 */
namespace BranoZa.Components.DeviceSetting.FieldService
{
	public enum FieldServiceClientResultCode
	{
		UnknownError = 0,
		Success,
		Cancel,
		ServiceClientError,
		InvalidDevice,
		FileNotFound,
		FileAccessFailed
	}
}
