using BranoZa.Components.DeviceSetting;

namespace BranoZa.Components.EventMail.StateMachine
{
    /// <summary>
    /// 状態機械・・・
    /// </summary>
    public interface IStateMachine
    {
        /// <summary>
        /// ディスパッチ
        /// </summary>
        /// <param name="combinedDeviceInfo"></param>
        void Dispatch(CombinedDeviceInfo combinedDeviceInfo);
    }

}
