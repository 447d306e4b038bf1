/*
 * Abstract Component base that requires each subclass to expose an IReferenceDeviceInfoList
 * through a read-only property of the same name.
 */
namespace BranoZa.Components.Core
{
    ///
    /// <summary>
    /// 参照型のデバイス情報を取得する場合のコンポーネントの基底クラスです。
    /// </summary>
    ///
    public abstract class AbstractReferenceDeviceInfoComponent : Component
    {
        #region プロパティ
        public abstract IReferenceDeviceInfoList IReferenceDeviceInfoList { get; }
        #endregion
    }
}
