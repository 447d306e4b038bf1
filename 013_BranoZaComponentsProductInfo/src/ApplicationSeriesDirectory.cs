namespace BranoZa.Components.ProductInfo
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics;
  using System.IO;

  /// <summary>
  /// アプリケーションシリーズディレクトリを提供します。
  /// </summary>
  public class ApplicationSeriesDirectory
  {
    /// <summary>
    /// The application folder name
    /// </summary>
    public const string ApplicationFolderName = "Application";

    /// <summary>
    /// Keys are series names upper-cased, so lookups ignore case; values are full folder paths.
    /// </summary>
    private Dictionary<string, string> seriesDirectoryPathList = new Dictionary<string, string>();

    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationSeriesDirectory"/> class.
    /// </summary>
    public ApplicationSeriesDirectory()
    {
      // The list is built once here; folders added on disk later are not seen until Append is
      // called.
      this.CreateSeriesDirectoryPathList();
    }

    #region プロパティ

    /// <summary>
    /// シリーズ名から、ディレクトリパスを取得するインデクサです。
    /// </summary>
    /// <param name="key">検索対象のシリーズ名を指します。</param>
    /// <returns>見つかったディレクトリパスを返します。見つからない場合は、<see cref="String.Empty" />を返します。</returns>
    public string this[string key]
    {
      get
      {
        return this.FindSeriesDirectory(key);
      }
    }

    /// <summary>
    /// 実行フォルダの、ディレクトリパスを取得します。
    /// </summary>
    /// <value>
    /// 実行フォルダのディレクトリパスを返します。
    /// </value>
    public string DirectoryPath_Current
    {
      get
      {
        return System.IO.Path.Combine(
          System.Windows.Forms.Application.StartupPath,
          ApplicationFolderName);
      }
    }

    /// <summary>
    /// システムドライブのディレクトリパスを取得します。
    /// </summary>
    /// <value>
    /// システムドライブのディレクトリパスを返します。
    /// </value>
    public string DirectoryPath_SystemRoot
    {
      get
      {
        // C:\Welsalio\Application
        // Host guard: where there is no system folder (Mono on Linux) there is no system drive,
        // and CreateSeriesDirectoryPathList skips the null path.
        if (Environment.GetFolderPath(Environment.SpecialFolder.System).Length == 0)
          return null;
        return Path.Combine(
          Path.Combine(
            Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)),
            @"Welsalio"),
          ApplicationFolderName);
      }
    }
    #endregion

    /// <summary>
    /// パスリストへの追加を行います。
    /// </summary>
    /// <param name="seriesName">シリーズ名</param>
    /// <remarks>システムドライブ配下にCreate対象に追加する場合に利用します。</remarks>
    public void Append(string seriesName)
    {
      // Used to register a series that may not exist yet, under the system drive folder; ignored
      // if the name is already listed.
      var folderPath = Path.Combine(this.DirectoryPath_SystemRoot, seriesName);
      this.Append(seriesName, folderPath);
    }

    /// <summary>
    /// パスリストへの追加を行います。
    /// </summary>
    /// <param name="seriesName">シリーズ名</param>
    /// <param name="folderPath">フォルダパス</param>
    public void Append(
      string seriesName,
      string folderPath)
    {
      // A null series name throws here.
      var targetKey = seriesName.ToUpper();
      // The first path recorded for a name wins. The program folder is scanned before the system
      // drive folder, so it takes priority.
      if (!this.seriesDirectoryPathList.ContainsKey(targetKey))
      {
        this.seriesDirectoryPathList[targetKey] = folderPath;
      }
    }

    /// <summary>
    /// パスリスト作成を行います。
    /// </summary>
    protected void CreateSeriesDirectoryPathList()
    {
      // directoryList内にアプリ配置ディレクトリパスを追加すればシリーズを増やせる仕組み
      string[] directoryList = new string[]
      {
        this.DirectoryPath_Current,
        this.DirectoryPath_SystemRoot };

      // Clearing first makes a rebuild replace the list, while keeping the first-wins order of the
      // scan.
      this.seriesDirectoryPathList.Clear();

      // ディレクトリパスが製品にふさわしい階層で定義されており、
      // (パス/シリーズ名 シリーズによって検索可能なディレクトリパス)
      // 実在のディレクトリならば、見つかったものを使用します。
      // ソフトは運用でRolandシリーズをサポートするはずなので、
      // 3パターン目や4パターン目を追加する際は、修正対象です。
      foreach (var serverPath in directoryList)
      {
        if (string.IsNullOrEmpty(serverPath))
        {
          continue;
        }

        // A missing base folder is skipped, so having neither folder leaves the list empty and
        // every lookup returns an empty string.
        if (!Directory.Exists(serverPath))
        {
          continue;
        }

        var seriesNameList = this.GetSeriesDirectories(serverPath);

        // C, HOME, VS-0, SD-0, SR-0..GR-55Cなど複数の名前が返されるので、ディレクトリパスに変換して保持する
        foreach (var seriesName in seriesNameList)
        {
          this.Append(seriesName.Key, seriesName.Value);
        }
      }
    }

    /// <summary>
    /// 指定フォルダで見つかった「シリーズ名」と、対象の「ディレクトリパス」で構成される ディクショナリを <see cref="Dictionary" />で返します。
    /// </summary>
    /// <param name="searchFolderPath">シリーズディレクトリのパスを指定します。</param>
    /// <returns>
    /// 見つかったシリーズ名とフルパスのディクショナリを <see cref="Dictionary" />で返送します。
    /// </returns>
    protected Dictionary<string, string> GetSeriesDirectories(string searchFolderPath)
    {
      var seriesDirectoryList = new Dictionary<string, string>();
      var di = new DirectoryInfo(searchFolderPath);
      if (!di.Exists)
      {
        return seriesDirectoryList;
      }

      foreach (var diSub in di.GetDirectories())
      {
        // Folder names are unique within one directory, so Add cannot see a duplicate key;
        // case-only clashes across the two bases are resolved by Append.
        seriesDirectoryList.Add(diSub.Name, diSub.FullName);
      }

      return seriesDirectoryList;
    }

    /// <summary>
    /// シリーズ名から、対象の「ディレクトリパス」を返します。
    /// </summary>
    /// <param name="seriesName">検索対象の「シリーズ名」を指定します。</param>
    /// <returns>
    /// 結果のディレクトリパスを返します。
    /// 見つからない場合は、<see cref="string.Empty" />を返します。
    /// </returns>
    public string FindSeriesDirectory(string seriesName)
    {
      // Upper-casing matches Append, so "gr-55" and "GR-55" find the same entry. A null name
      // throws.
      var targetKey = seriesName.ToUpper();
      if (this.seriesDirectoryPathList.ContainsKey(targetKey))
      {
        return this.seriesDirectoryPathList[targetKey];
      }

      // An empty string, not null, means not found; callers compare against string.Empty.
      return string.Empty;
    }

    [Conditional("DEBUG")]
    private void Dump()
    {
      foreach (var value in this.seriesDirectoryPathList)
      {
      }
    }
  }
}
