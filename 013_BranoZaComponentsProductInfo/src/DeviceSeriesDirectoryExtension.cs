namespace BranoZa.Components.ProductInfo
{
  using BranoZa.Components.DeviceSetting;

  /// <summary>
  /// Provides extension method for <see cref="DeviceSeriesDirectory"/>
  /// </summary>
  public static class DeviceSeriesDirectoryExtension
  {
    /// <summary>
    /// Creates the folder on device specified by series which is en empty string.
    /// </summary>
    /// <param name="devDir">The device dir.</param>
    /// <param name="series">The series.</param>
    /// <returns>シリーズのフォルダパス</returns>
    public static string CreateSeriesDirectoryIfNotExists(
      this DeviceSeriesDirectory devDir,
      DocumentLibrary.Series series)
    {
      var folderPath = devDir.FindSeriesDirectory(series.SeriesName);
      // When the series is not listed, the folder is placed under the device's system root folder
      // by series name (the program's own Device folder where the host has no system drive).
      if (folderPath == string.Empty)
      {
        folderPath = System.IO.Path.Combine(
          devDir.DeviceDirectoryPath_SystemRoot ?? devDir.DeviceDirectoryPath_Current,
          series.SeriesName);
      }

      // An existing folder is kept as is; CreateDirectory also makes any missing parent folders.
      if (!System.IO.Directory.Exists(folderPath))
      {
        System.IO.Directory.CreateDirectory(folderPath);
      }

      return folderPath;
    }
  }
}
