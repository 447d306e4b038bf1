/*
 * Empty abstract Component base with only a protected constructor, usable solely through
 * inheritance.
 */
namespace BranoZa.Components.Core
{
    ///
    /// <summary>
    /// 参照型のデバイス情報と、サーバから取得するデバイス情報が混在し得るコンポーネントの基底クラスです。
    /// </summary>
    ///
    public abstract class AbstractCombinedDeviceInfoComponent : Component
    {
        protected AbstractCombinedDeviceInfoComponent() { }
    }
}
