using System;
using System.Reflection;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// デバイスパネルコンポーネント
    /// </summary>
    public abstract class DevicePanelComponent : ContentPanelComponent
    {
        /// <summary>
        /// コンポーネントを初期化する前に呼び出されます
        /// </summary>
        /// <param name="assembly">システム内の追加コンポーネント用のすべてのリソースを含むアセンブリ</param>
        /// <param name="owner">コンポーネントのオーナー</param>
        /// <exception cref="InvalidOperationException">常に発生する（統合デバイス情報の引数がある初期化関数を使用すること）</exception>
        public override void Initialize(Assembly assembly, BranoZaContext owner)
        {
            // Always throws so a device panel cannot be set up without a device information
            // component; callers must use the three-argument overload.
            throw new InvalidOperationException("DevicePanelComponentの初期化は統合デバイス情報の引数があるInitialize関数を実装してください。");
        }

        /// <summary>
        /// コンポーネントを初期化する前に呼び出されます 
        /// </summary>
        /// <param name="assembly">システム内の追加コンポーネント用のすべてのリソースを含むアセンブリ</param>
        /// <param name="owner">コンポーネントのオーナー</param>
        /// <param name="abstractDeviceInfoComponent">デバイス情報コンポーネント</param>
        /// <exception cref="ArgumentException">初期化引数のデバイス情報コンポーネントがnull</exception>
        public virtual void Initialize(Assembly assembly, BranoZaContext owner, AbstractCombinedDeviceInfoComponent abstractDeviceInfoComponent)
        {
            // Null is rejected before base initialization, so a failed call leaves the component
            // uninitialized.
            if (abstractDeviceInfoComponent == null)
            {
                throw new ArgumentException("デバイス情報コンポーネントがnullです。", "abstractDeviceInfoComponent");
            }
            // The component argument is only checked here, not stored; a subclass that needs it
            // must keep it itself.
            base.Initialize(assembly, owner);
        }
    }
}
