/*
 * None marks models outside extra processing; otherwise Once or Repeat.
 */
namespace BranoZa.Components.DeviceSetting.ExtraProcess
{
	internal enum ExtraProcessType
	{
		None, // 拡張機能対象外機種
		Once,
		Repeat
	}
}
