/*
 * Exposes a settable bitmap file path and a read-only working folder name.
 */
namespace BranoZa.Components.Core
{
    /// <summary>
    /// フォルダ管理の参照機を表すインターフェイスを提供します。
    /// </summary>
    public interface IReferenceDeviceInfo
    {
        string BitmapFilePath { get; set; }
        string WorkingFolderName { get; }
    }
}
