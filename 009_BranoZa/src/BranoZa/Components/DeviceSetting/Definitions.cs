using BranoZa.Components.Core;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// 機器のステータスが変わった場合に呼ばれるデリゲート
    /// </summary>
    public delegate void DeviceStatusChangedHander(ICombinedDeviceInfo combinedDeviceInfo);

    /// <summary>
    /// 設定ページ移動を指示するイベントハンドラのデリゲート
    /// </summary>
    public delegate void SettingPageEventHandler(object sender, SettingPageEventArgs e);
}
