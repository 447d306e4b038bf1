/*
 * Finds firmware description files for each device series and loads them. Initialize scans the
 * application's Device folder first and then the system drive's Welsalio\Device folder, treats
 * each subfolder as a series and keeps the .fmi/.fmic files it holds; the first folder to supply a
 * series name wins. The scan fills two dictionaries keyed by upper-case series name. The indexer
 * and FindSeriesDirectory read the directory map, so they return empty strings until Initialize
 * has run. LoadDetectedFmi must also follow Initialize; it parses every listed file into
 * FirmwareInfo objects kept sorted by file path.
 */
using Jaltavel;
using Jaltavel.Device;
using Jaltavel.RcfCodec;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.DeviceSetting
{
    public class DeviceSeriesDirectory
    {
        public const string WELSALIO_DIR_NAME = "Welsalio";
        public const string DEVICE_DIR_NAME = "Device";
        public const string FMI_FILE_EXT = ".fmi";
        public const string FMIC_FILE_EXT = ".fmic";
        
        /// <summary>
        /// 機種:FMIファイルリスト
        /// </summary>
        private Dictionary<string, List<string>> seriesToFmiFileList = new Dictionary<string, List<string>>();

        /// <summary>
        /// 機種: Series機種名ディレクトリ
        /// </summary>
        private Dictionary<string, string> seriesDirectoryPathList = new Dictionary<string, string>();

        /// <summary>
        /// 機種: 機種情報
        /// </summary>
        private SortedDictionary<string, FirmwareInfo> firmwareInfoList = new SortedDictionary<string, FirmwareInfo>();

        public DeviceSeriesDirectory()
        {
        }

        // 登録されているシリーズ機種名ディレクトリ
        public string[] SeriesDirectoryPathList
        {
            get
            {
                return seriesDirectoryPathList.Values.ToArray();
            }
        }

        // シリーズの名前列挙
        public void Initialize()
        {
            CreateSeriesDirectoryPathList();
        }

        // Deviceの中のシリーズ名を指定して，そのパスを返します．
        public string this[string key]
        {
            get
            {
                return FindSeriesDirectory(key);
            }
        }

        // カレントディレクトリのDeviceフォルダのパスを取得．
        public string DeviceDirectoryPath_Current
        {
            get
            {
                // Application.StartupPath is the executable's folder, so this is the Device folder
                // next to the program.
                return Path.Combine(Application.StartupPath, DEVICE_DIR_NAME);
            }
        }

        public string DeviceDirectoryPath_ProgramFiles
        {
            get
            {
                return Path.Combine(Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles), WELSALIO_DIR_NAME), DEVICE_DIR_NAME);
            }
        }

        public string DeviceDirectoryPath_SystemRoot
        {
            get
            {
                // Host guard: where there is no system folder (Mono on Linux) there is no system
                // drive, and CreateSeriesDirectoryPathList skips the null path.
                if (Environment.GetFolderPath(System.Environment.SpecialFolder.System).Length == 0)
                    return null;
                // Uses only the drive root of the system folder: C:\Windows\system32 gives C:\,
                // and the result is C:\Welsalio\Device.
                return Path.Combine(Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(System.Environment.SpecialFolder.System)), WELSALIO_DIR_NAME), DEVICE_DIR_NAME);
            }

        }

        public string DeviceDirectoryPath_SystemRoot_User
        {
            get
            {
                // Same drive root as DeviceDirectoryPath_SystemRoot, but with a User subfolder
                // instead of Device.
                return Path.Combine(Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(System.Environment.SpecialFolder.System)), WELSALIO_DIR_NAME), "User");
            }

        }

        public string DeviceDirectoryPath_Environment
        {
            get
            {
                // Reads only the machine-level variable, so a user-level or process-level
                // WELSALIO_ROOT_PATH has no effect here. An unset or empty value gives null.
                string path = Environment.GetEnvironmentVariable("WELSALIO_ROOT_PATH", EnvironmentVariableTarget.Machine);
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }

                path = Path.Combine(path, DEVICE_DIR_NAME);
                return path;
            }
        }

        // セットされているフォルダから，FMIファイルをすべて列挙します．
        protected void CreateSeriesDirectoryPathList()
        {
            // Only these two roots are scanned, in this order, so a series in the application
            // folder shadows a series of the same name on the system drive. A null root, which
            // DeviceDirectoryPath_SystemRoot returns when there is no system folder, is skipped.
            string[] paths = { DeviceDirectoryPath_Current, DeviceDirectoryPath_SystemRoot };

            seriesToFmiFileList.Clear();
            foreach (string path in paths)
            {
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }

                if (Directory.Exists(path))
                {
                    foreach (var pair in GetDeviceSeriesDirectories(path))
                    {
                        // 後から見つけた（＝別の場所の）同名シリーズは無視します．
                        string upperSeries = pair.Key.ToUpper();
                        // Series names are compared after ToUpper, so folders named Abc and ABC
                        // count as the same series.
                        if (seriesToFmiFileList.ContainsKey(upperSeries))
                        {
                            continue;
                        }

                        seriesToFmiFileList[upperSeries] = pair.Value;
                    }
                }
            }

            // シリーズ機種名リストを作成しておきます．シリーズの数繰り返される処理を，固定回の処理になるようにしています．
            seriesDirectoryPathList.Clear();
            foreach (var val in seriesToFmiFileList)
            {
                string key = val.Key;
                // Every list here is non-empty, because folders without FMI files never get an
                // entry. All of a list's files sit directly in the series folder, so the first
                // file's directory is that folder.
                string directory = Path.GetDirectoryName(val.Value[0]);
                seriesDirectoryPathList.Add(key, directory);
            }
        }

        // 指定したフォルダからFMIファイルを探します．
        protected Dictionary<string, List<string>> GetDeviceSeriesDirectories(string searchFolderPath)
        {
            Dictionary<string, List<string>> seriesToFmiFiles = new Dictionary<string, List<string>>();

            // FMIファイルだけ読む
            string query = string.Format("*{0}*", FMI_FILE_EXT);

            DirectoryInfo diSeries = new DirectoryInfo(searchFolderPath);
            if (diSeries.Exists)
            {
                // Device以下のシリーズを回す
                foreach (DirectoryInfo folder in diSeries.GetDirectories())
                {
                    // Only immediate subfolders count as series, and files are taken from that
                    // folder alone, not from deeper levels.
                    string seriesName = folder.Name;
                    List<string> fmis = new List<string>();

                    // The pattern *.fmi* also matches names such as x.fmi.bak. The exact extension
                    // check keeps only .fmi and .fmic, and because it is case-sensitive it also
                    // drops X.FMI, even though the search matched it.
                    foreach (FileInfo file in folder.GetFiles(query))
                    {
                        // Search between .fmi and .fmic
                        if (file.Extension == FMI_FILE_EXT || file.Extension == FMIC_FILE_EXT)
                        {
                            fmis.Add(file.FullName);
                        }
                    }

                    // 見つかったFMIのうち，暗号化されたものはときだす．
                    if (fmis.Count > 0)
                    {
                        List<string> ret = new List<string>();
                        foreach (string fmi in fmis)
                        {
                            // An encrypted .fmic is kept only when no .fmi with the same path and
                            // name exists. Example: A.fmi, A.fmic and B.fmic give [A.fmi, B.fmic].
                            if (Path.GetExtension(fmi) == FMIC_FILE_EXT)
                            {
                                string unencryptedFmi = Path.ChangeExtension(fmi, FMI_FILE_EXT);
                                // 暗号化FMIが存在する一方で，非暗号化FMIが見つからないのなら，暗号化FMIに置き換えます．
                                if (!fmis.Contains(unencryptedFmi))
                                {
                                    ret.Add(fmi);
                                }
                            }
                            else
                            {
                                ret.Add(fmi);
                            }
                        }
                        // The key keeps the folder's original case; CreateSeriesDirectoryPathList
                        // upper-cases it.
                        seriesToFmiFiles.Add(seriesName, ret);
                    }
                }
            }

            return seriesToFmiFiles;
        }

        // 指定したシリーズ機種名定を格納しているフォルダのパスを返します．
        public string FindSeriesDirectory(string seriesName)
        {
            // ToUpper makes the lookup match the upper-case keys. A null seriesName throws
            // NullReferenceException, and an unknown name returns an empty string, not null.
            string key = seriesName.ToUpper();
            if (this.seriesDirectoryPathList.ContainsKey(key))
            {
                return this.seriesDirectoryPathList[key];
            }
            return string.Empty;
        }

        #region デバッグ用のダンプメソッド

        // シリーズ機種名ディレクトリ情報
        // シリーズ機種名ごとの，発見されたシリーズ機種名
        [Conditional("DEBUG")]
        private void Dump()
        {

            // Because of the Conditional attribute, calls to Dump are compiled out of builds
            // without DEBUG; the loops only walk the two maps.
            foreach (var value in seriesDirectoryPathList)
            {
            }

            foreach (var pair in seriesToFmiFileList)
            {
                foreach (var path in pair.Value)
                {
                    string fileName = System.IO.Path.GetFileName(path);
                }
            }

        }

        #endregion

        // 機種情報リストを取得します．
        public FirmwareInfo[] FirmwareInfoList
        {
            get
            {
                // The values come out ordered by full file path, because the SortedDictionary is
                // keyed by path.
                return firmwareInfoList.Values.ToArray();
            }
        }

        // FMIファイルのリストを元に，FMIファイルを読み込みます．
        public FirmwareInfo[] LoadDetectedFmi()
        {
            // Loads every file of every series, so a series holding A.fmi and C.fmic adds two
            // entries. Entries are added or replaced by path and never removed here.
            foreach (var pair in seriesToFmiFileList)
            {
                foreach (var filePath in pair.Value)
                {
                    var fmi = LoadFmi(filePath);
                    // Files that are missing or fail to parse are left out without notice, because
                    // LoadFmi returns null for them.
                    if (fmi != null)
                    {
                        this.firmwareInfoList[filePath] = fmi;
                    }
                }
            }
            return this.FirmwareInfoList;
        }

        protected FirmwareInfo LoadFmi(string filename)
        {
            FirmwareInfo firmwareInfo = null;

            // ファイルチェック
            if (!File.Exists(filename))
            {
                return null;
            }

            // Load
            string tempFile = string.Empty;
            try
            {
                firmwareInfo = new FirmwareInfo();
                // Records the folder that holds the file; for D:\Device\S\a.fmi it is D:\Device\S.
                firmwareInfo.ExtLibraryBasePath = Path.GetDirectoryName(filename);

                // A file with any other extension skips both branches and comes back as a
                // FirmwareInfo with only ExtLibraryBasePath set.
                if (Path.GetExtension(filename) == FMIC_FILE_EXT)
                {
                    byte[] data = null;
                    string filePath = string.Empty;
                    // The encrypted file is decoded into memory, and the decoded bytes are read
                    // through a MemoryStream instead of from disk.
                    Rcf.Decode(filename, out data, out filePath);
                    MemoryStream ms = new MemoryStream(data);
                    ms.Seek(0, SeekOrigin.Begin);
                    firmwareInfo.Read(ms);
                    // FilePath is assigned after Read, so it ends up as the .fmic path.
                    firmwareInfo.FilePath = filename;
                    ms.Close();
                }
                else if (Path.GetExtension(filename) == FMI_FILE_EXT)
                {
                    firmwareInfo.Read(filename);
                }
            }
            catch (System.Exception)
            {
                // Any exception from decoding or parsing becomes a null result, which
                // LoadDetectedFmi skips.
                firmwareInfo = null;
            }
            finally
            {
                //暗号化ファイルの場合は，一時ファイルを削除します．
                if (File.Exists(tempFile))
                {
                    File.Delete(tempFile);
                }
            }

            return firmwareInfo;
        }

        /// <summary>
        /// Fills a blank SeriesName from the file name, so S\PRO.fmi gives PRO; a name that is
        /// already set is kept.
        /// </summary>
        private void TakeMeasuresPreviousFmiFormat(string filename, FirmwareInfo firmwareInfo)
        {
            // シリーズ名
            if (string.IsNullOrEmpty(firmwareInfo.SeriesName))
                firmwareInfo.SeriesName = Path.GetFileNameWithoutExtension(filename);
        }
    }
}
