/*
 * Retrieves one device's status, choosing the query by the device's VerifyingDeviceType. Ethernet
 * devices are queried with a single shared Summary service descriptor, built once from a constant
 * OID. Every other device uses the Summary service port of the firmware version entry that matches
 * the device's own FmiVersion. Both paths end in StatusNotifyer.GetStatus with the device's
 * connection setting and the caller's timeout, and a null result means no status was obtained.
 */
using Jaltavel.Device;

namespace BranoZa.Components.DeviceSetting
{
    /// <summary>
    /// 接続を確認するクラス
    /// </summary>
    public static class ConnectionVerifier
    {
        /// <summary>
        /// デフォルトの追加データ採取対象 OID
        /// </summary>
        private const string DEFAULT_OID = "1, 3, 6, 1, 4, 1, 1229, 2, 2, 2, 1, 24, 1";


        /// <summary>
        /// デフォルトのSNMP取得情報
        /// </summary>
        private static ServicePortInfo snmpDefaultSetting = CreateSnmpDefaultSetting();

        /// <summary>
        /// 指定したデバイスのステータスを取得する。
        /// </summary>
        /// <param name="combinedDeviceInfo">デバイス情報</param>
        /// <param name="timeout_ms">タイムアウト[mS]</param>
        /// <returns>ステータス</returns>
        public static DeviceStatus GetDeviceStatus(CombinedDeviceInfo combinedDeviceInfo, uint timeout_ms)
        {
            DeviceStatus status = null;
            // The Ethernet branch never reads FirmwareInfo, so it works for devices whose firmware
            // data is incomplete or does not match.
            if (combinedDeviceInfo.DeviceInfo.VerifyingDeviceType == VerifyingDeviceType.Ethernet)
            {
                status = GetDeviceStatusViaEthernet(combinedDeviceInfo, timeout_ms);
            }
            else
            {
                status = null;
                // The device is contacted only if its FmiVersion is found in the list and that
                // version defines a Summary port; otherwise the method returns null without any
                // query.
                FirmwareVersionInfo fmiInfo = combinedDeviceInfo.FirmwareInfo.FirmwareVersionInfoList.Find(combinedDeviceInfo.DeviceInfo.FmiVersion);
                if (fmiInfo != null)
                {
                    ServicePortInfo servicePortInfo = fmiInfo.ServicePortInfoList[ServiceType.Summary];
                    if (servicePortInfo != null)
                    {
                        // The timeout is passed through unchanged, so the caller's value bounds
                        // this query.
                        status = StatusNotifyer.GetStatus(combinedDeviceInfo.DeviceInfo.ConnectionSetting, servicePortInfo, timeout_ms);
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// 指定したデバイスのステータスを取得する。Ethernet 経由でデフォルトのSNMP取得情報を使用する場合。
        /// </summary>
        /// <param name="combinedDeviceInfo">デバイス情報</param>
        /// <param name="timeout_ms">タイムアウト[mS]</param>
        /// <returns>ステータス</returns>
        public static DeviceStatus GetDeviceStatusViaEthernet(CombinedDeviceInfo combinedDeviceInfo, uint timeout_ms)
        {
            DeviceStatus status = StatusNotifyer.GetStatus(combinedDeviceInfo.DeviceInfo.ConnectionSetting, snmpDefaultSetting, timeout_ms);
            if(status == null)
            {
                return null;
            }
            return status;
        }

        /// <summary>
        /// SNMP取得情報の初期値を生成する。
        /// </summary>
        /// <returns>SNMP取得情報の初期値</returns>
        private static ServicePortInfo CreateSnmpDefaultSetting()
        {
            // The static field initializer runs this once, so every Ethernet query shares the same
            // ServicePortInfo instance.
            SnmpPortInfo snmpInfo = new SnmpPortInfo(DEFAULT_OID);
            return new ServicePortInfo(ServiceType.Summary, snmpInfo);
        }

    }
}
