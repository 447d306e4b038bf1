using System.Runtime.InteropServices;

namespace Jaltavel.Device {
    /// <summary>
    /// Each bool method marshals as a one-byte value, so the native side must return a single byte
    /// per result, not a four-byte BOOL.
    /// </summary>
    public interface IDllDevice {
        /// <summary>
        /// プリンター名
        /// </summary>
        string Name { get; }

        /// <summary>
        /// デバイス名
        /// </summary>
        string DeviceName { get; }

        /// <summary>
        /// DLL名
        /// </summary>
        string DllName { get; }

        /// <summary>
        /// インタフェース
        /// </summary>
        string InterfaceType { get; }

        /// <summary>
        /// API バージョン
        /// </summary>
        string APIVersion { get; }

        /// <summary>
        /// インスタンスID
        /// </summary>
        string InstanceID { get; set; }

        /// <summary>
        /// API インスンス有効
        /// </summary>
        /// <returns>有効</returns>
        [return: MarshalAs(UnmanagedType.U1)] bool IsValid();

        /// <summary>
        /// オープン。Name を使用。
        /// </summary>
        /// <returns>オープンできたか。</returns>
        [return: MarshalAs(UnmanagedType.U1)] bool Open();

        /// <summary>
        /// オープン
        /// </summary>
        /// <param name="printername">プリンター名</param>
        /// <returns>オープンできたか。</returns>
        [return: MarshalAs(UnmanagedType.U1)] bool OpenPrinterW(string printername);

        /// <summary>
        /// 再オープン
        /// </summary>
        /// <returns>再オープン成功</returns>
        [return: MarshalAs(UnmanagedType.U1)] bool ReOpen();

        /// <summary>
        /// クローズ
        /// </summary>
        /// <returns>クローズできたか？</returns>
        [return: MarshalAs(UnmanagedType.U1)] bool Close();

        /// <summary>
        /// 接続状態
        /// </summary>
        /// <returns>接続状態</returns>
        [return: MarshalAs(UnmanagedType.U1)] bool IsConnected();

        /// <summary>
        /// These getters take no printer name, so they act on the device opened by Open,
        /// OpenPrinterW or ReOpen.
        /// </summary>
        string GetAPIVersion();
        string GetFirmwareVersion();
        uint GetStatus();

        string[] EnumPrinter();

        string GetSummary();

        long GetLastMachineEventNumber();
        /// <summary>
        /// start and end are unsigned event numbers, while GetLastMachineEventNumber returns a
        /// signed long, so callers must convert between them.
        /// </summary>
        byte[] GetMachineEvent(uint start, uint end);

        /// <summary>
        /// The status and setting getters return raw bytes for the caller to decode.
        /// </summary>
        byte[] GetSystemStatus();
        byte[] GetServiceStatus();
        byte[] GetRealTimeStatus();
        byte[] GetUserSetting();
        byte[] GetSystemSetting();
    }
}
