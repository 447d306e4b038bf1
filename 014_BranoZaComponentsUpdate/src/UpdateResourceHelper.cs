/*
 * Decides which parsed update resources apply to this PC and reads installed file versions.
 * SelectInstalledResource skips firmware resources and judges device resources by comparing local
 * firmware info with the resource's latest versions. Application and driver resources count when
 * any of their files resolves to an install path. Both device checks key local and latest entries
 * by the same normalized path, so a file is compared only with its own counterpart. GetFileVersion
 * reads a version by file type, and ToDisplayVersionString shortens four-part versions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BranoZa.Components.DeviceSetting;
using Jaltavel.Device;
using System.IO;
using System.Diagnostics;
using System.Xml.Linq;
using System.Windows.Forms;
using BranoZa.Components.Update;
using BranoZa.Components.Core.Cryptography;
using System.Xml;

namespace BranoZa.Components.Update
{
    public class UpdateResourceHelper
    {
        /// <summary>
        /// Created with SourceLevels.Off, so the TraceInformation calls emit nothing unless the
        /// switch level is raised; the Trace.WriteLine calls below go to the global Trace listeners
        /// instead.
        /// </summary>
        private TraceSource tracer = new TraceSource("UpdateResourceHelper", SourceLevels.Off);
        public UpdateResourceHelper()
        {
        }

        /// <summary>
        /// Returns the applicable resources in list order and, as a side effect, stores IsUpdatable
        /// on each device resource.
        /// </summary>
        public virtual List<ExecutableResource> SelectInstalledResource(CombinedDeviceInfoList combDevInfoList, UpdateResourceList updateResourceList)
        {
            this.tracer.TraceInformation("■SelectInstalledResource");

            List<ExecutableResource> updatableResourceList = new List<ExecutableResource>();

            foreach(UpdateResource updateResource in updateResourceList)
            {
                this.tracer.TraceInformation("[{0}] Name={1}", updateResource.Type, updateResource.ResourceName);
                // Firmware resources are never included; everything else is treated as an
                // ExecutableResource.
                if (updateResource is FirmwareReosurce) continue;

                ExecutableResource exeResource = updateResource as ExecutableResource;

                // Device resources are judged by version comparison against the firmware list
                // carried by combDevInfoList, not by whether their files exist.
                if (exeResource.Type == ExecutableResource.ResourceType.Device)
                {
                    bool isUpdatable = this.InspectExecutableDeviceResource(exeResource, combDevInfoList.FirmwareInfoList);

                    if (isUpdatable)
                    {
                        updatableResourceList.Add(exeResource);
                    }

                    DeviceResource deviceResource = exeResource as DeviceResource;
                    // Written in both outcomes, so a false result also replaces a true left by an
                    // earlier call.
                    deviceResource.IsUpdatable = isUpdatable;
                    continue;
                }

                // Any one resolving file entry is enough, and the break keeps the resource from
                // being added once per matching file.
                foreach (ExecutableResource.LatestFileInfo info in exeResource.LatestFileInfos)
                {
                    // Each read of AbsoluteInstallPath redoes the file and registry search.
                    if ("" != info.AbsoluteInstallPath)
                    {
                        updatableResourceList.Add(exeResource);
                        break;
                    }
                }
            }

            return updatableResourceList;
        }
        /// <summary>
        /// Marked Obsolete; matches by local firmware paths, rereads each matching FMI from disk
        /// for its version, and records the found versions on the DeviceResource.
        /// </summary>
        [Obsolete]
        private bool InspectExecutableDeviceResource(ExecutableResource exeResource, CombinedDeviceInfoList combDevInfoList)
        {
            bool exists = false;
            // With no local devices there is nothing to compare, so no update.
            if (combDevInfoList.Count == 0) return exists;

            Dictionary<string, FirmwareInfo> firmwareInfoList = new Dictionary<string, FirmwareInfo>();

            this.tracer.TraceInformation("自デバイスFMIリスト");
            foreach (CombinedDeviceInfo combInfo in combDevInfoList)
            {
                string path = RcfCodecFile.RemoveExtensionSuffix(combInfo.FirmwareInfo.FilePath);
                this.tracer.TraceInformation(
                    "  Version={0}, Path={1}",
                    combInfo.FirmwareInfo.Version,
                    combInfo.FirmwareInfo.FilePath
                );
                FirmwareInfo info = combInfo.FirmwareInfo;
                // Keys get RcfCodecFile.RemoveExtensionSuffix and lowercasing, the same
                // normalization as the latest-file keys, so matching ignores case.
                path = RcfCodecFile.RemoveExtensionSuffix(path).ToLower();
                // Indexer assignment: a later device with the same normalized path replaces the
                // earlier one.
                firmwareInfoList[path] = info;
            }

            Dictionary<string, ExecutableResource.LatestFileInfo> latestFileInfos = new Dictionary<string, ExecutableResource.LatestFileInfo>();

            foreach (ExecutableResource.LatestFileInfo latestInfo in exeResource.LatestFileInfos)
            {
                string path = latestInfo.AbsoluteInstallPath;
                if (!string.IsNullOrEmpty(path))
                {
                    string path_ = RcfCodecFile.RemoveExtensionSuffix(path).ToLower();
                    // Entries whose install path does not resolve are left out and can never
                    // match.
                    latestFileInfos[path_] = latestInfo;
                }
            }

            // 自デバイスファームウェアリストをループ
            foreach (KeyValuePair<string, FirmwareInfo> kv in firmwareInfoList)
            {
                string ownFmiPath = kv.Key;
                ExecutableResource.LatestFileInfo info;
                latestFileInfos.TryGetValue(ownFmiPath, out info);
                // A local file with no entry in this resource is not part of the comparison.
                if (info == null) continue;

                FirmwareInfo localFMIInfo;
                try
                {
                    // The version comes from the FMI file on disk, not from combInfo.FirmwareInfo;
                    // a load failure is logged and that device is skipped.
                    localFMIInfo = this.LoadFmi(ownFmiPath);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine("UpdateResourceHelper: FMIの読み込みに失敗しました。");
                    Trace.WriteLine(ex.Message);
                    localFMIInfo = null;
                }

                if (localFMIInfo != null)
                {
                    try
                    {
                        // Version取得
                        Version currFMIVer = new Version(localFMIInfo.Version);
                        // System.Version compares each part numerically: local "1.2.0" against
                        // latest "1.10.0" is older, so an update is found; a malformed string
                        // throws and is logged.
                        Version newFMIVer = new Version(info.LatestVersion);

                        this.tracer.TraceInformation("比較: now={0} now={1}", currFMIVer, newFMIVer);

                        if (currFMIVer < newFMIVer)
                        {
                            this.tracer.TraceInformation(" -> 最新発見");
                            exists = true;
                            // Only the first outdated device is recorded: both versions and the
                            // FMI file name without extension go onto the resource, and the loop
                            // stops.
                            DeviceResource deviceResource = (DeviceResource)exeResource;
                            deviceResource.CurrentVersion = currFMIVer.ToString();
                            deviceResource.LatestVersion = newFMIVer.ToString();
                            deviceResource.MiscMessage = Path.GetFileNameWithoutExtension(kv.Value.FilePath);
                            break;
                        }
                    }
                    catch  (Exception ex)
                    {
                        Trace.WriteLine("UpdateResourceHelper: バージョン比較に失敗しました。");
                        Trace.WriteLine(ex.Message);
                    }
                }
            }

            return exists;
        }

        /** ファイルパスよりFMIInfoを読み込む */
        private FirmwareInfo LoadFmi(string fmicPath)
        {
            FirmwareInfo fmiInfo;
            // The file is loaded encrypted or plain, then reserialized to UTF-8 bytes because
            // FirmwareInfo.Read takes a stream; if the loader yields null, OuterXml throws and the
            // caller's catch treats the file as unreadable.
            XmlDocument fmiDocument = RcfCodecFile.LoadRcfOrPlain(RcfCodecFile.RemoveExtensionSuffix(fmicPath));

            using (MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(fmiDocument.OuterXml)))
            {
                fmiInfo = new FirmwareInfo();
                fmiInfo.Read(ms);
                ms.Close();
            }

            return fmiInfo;
        }

        /// <summary>
        /// Uses the versions already held in fmiList without rereading files, and walks the
        /// resource's latest entries rather than the local list.
        /// </summary>
        private bool InspectExecutableDeviceResource(ExecutableResource exeResource, IEnumerable<FirmwareInfo> fmiList)
        {
            bool exists = false;

            /** ------------------------------ 自機情報収集 ------------------------------ */
            Dictionary<string, FirmwareInfo> firmwareInfoList = new Dictionary<string, FirmwareInfo>();
            this.tracer.TraceInformation("----- 自PCのFMIリスト -----");
            foreach (FirmwareInfo info in fmiList)
            {
                string path = RcfCodecFile.RemoveExtensionSuffix(info.FilePath);
                // Same key normalization as the latest entries below, so a local FMI and its
                // latest entry land on equal keys.
                path = RcfCodecFile.RemoveExtensionSuffix(path).ToLower();
                firmwareInfoList[path] = info;

                this.tracer.TraceInformation(
                    " [{0,-15}] Ver={1}, Path={2}",
                    Path.GetFileNameWithoutExtension(info.FilePath),
                    info.Version,
                    path
                );
            }

            /** 最新ファームの情報収集 */
            Dictionary<string, ExecutableResource.LatestFileInfo> latestFileInfos = new Dictionary<string, ExecutableResource.LatestFileInfo>();

            this.tracer.TraceInformation("----- 最新リスト -----");
            foreach (ExecutableResource.LatestFileInfo latestInfo in exeResource.LatestFileInfos)
            {
                string path = latestInfo.AbsoluteInstallPath;
                if (!string.IsNullOrEmpty(path))
                {
                    string path_ = RcfCodecFile.RemoveExtensionSuffix(path).ToLower();
                    // A later entry with the same normalized path overwrites the earlier one.
                    latestFileInfos[path_] = latestInfo;
                    this.tracer.TraceInformation(
                        " [{0,-15}] Ver={1}, Path={2}",
                        Path.GetFileNameWithoutExtension(latestInfo.AbsoluteInstallPath),
                        latestInfo.LatestVersion,
                        path_
                    );
                }
            }

            /** 比較 */
            this.tracer.TraceInformation("----- バージョン比較 -----");
            // Stops at the first latest entry that is either newer than its local file or has no
            // local file at all.
            foreach (KeyValuePair<string, ExecutableResource.LatestFileInfo> kv in latestFileInfos)
            {
                string latestPath = kv.Key;
                ExecutableResource.LatestFileInfo info = kv.Value;

                this.tracer.TraceInformation(
                    "最新情報：FMI={0}, Ver={1}",
                    Path.GetFileNameWithoutExtension(latestPath),
                    info.LatestVersion
                );

                FirmwareInfo localFmi = null;
                // A missing key leaves localFmi null, handled below as a model that is not on this
                // PC yet.
                firmwareInfoList.TryGetValue(latestPath, out localFmi);

                if (localFmi != null)
                {
                    try
                    {
                        Version currFMIVer = new Version(localFmi.Version);
                        Version newFMIVer = new Version(info.LatestVersion);

                        this.tracer.TraceInformation("  比較: curr={0} new={1}", currFMIVer, newFMIVer);

                        // Equal versions, such as "3.0.1" against "3.0.1", do not count; only a
                        // strictly newer latest version does.
                        if (currFMIVer < newFMIVer)
                        {
                            this.tracer.TraceInformation(" -> 最新発見");
                            // Unlike the obsolete overload, no versions are written to the
                            // DeviceResource, so its CurrentVersion keeps its earlier value.
                            exists = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("UpdateResourceHelper: バージョン比較に失敗しました。");
                        Trace.WriteLine(ex.Message);
                    }
                }
                else
                {
                    // A resolved latest file with no local FMI counts as a new model and makes the
                    // resource updatable.
                    this.tracer.TraceInformation(" -> 新機種発見");
                    exists = true;
                    break;
                }
            }

            return exists;
        }


        /// <summary>
        /// 指定したファイルのファイルバージョンを取得する
        /// </summary>
        /// <param name="path">ファイルパス</param>
        /// <param name="type">アップデートリソースのファイルタイプ</param>
        /// <returns>ファイルバージョン</returns>
        public string GetFileVersion(string path, BranoZa.Components.Update.ExecutableResource.LatestFileInfo.ResourceFileType type)
        {
            this.tracer.TraceInformation("GetFileVersion");
            this.tracer.TraceInformation("  {0}:{1}", type, path);
            string value = "";

            // A null, empty or missing path yields "" before any type-specific read.
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                this.tracer.TraceInformation("ファイルが存在しません。");
                return "";
            }

            switch (type)
            {
                case ExecutableResource.LatestFileInfo.ResourceFileType.Exe:
                case ExecutableResource.LatestFileInfo.ResourceFileType.Dll:
                    {
                        // FileVersion comes from the file's version resource and may be null when
                        // the file has none.
                        FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
                        value = versionInfo.FileVersion;
                    }
                    break;
                case ExecutableResource.LatestFileInfo.ResourceFileType.Xml:
                    {
                        XElement root = XElement.Load(path);
                        // The root's Version attribute is preferred over strVersion, else "";
                        // these branches return directly and skip the final trace line.
                        if (root.Attribute("Version") != null)
                        {
                            return root.Attribute("Version").Value;
                        }
                        else if (root.Attribute("strVersion") != null)
                        {
                            return root.Attribute("strVersion").Value;
                        }
                        return "";
                    }
                case ExecutableResource.LatestFileInfo.ResourceFileType.Fmi:
                    {
                        // The Rcf suffix is removed before the Rcf-aware lookup of a "Version"
                        // node; a FileNotFoundException from that lookup is not caught here.
                        path = RcfCodecFile.RemoveExtensionSuffix(path);
                        value = ExecutableResource.LatestFileInfo.GetXmlNodeValueConsideringRcfCode(path, "Version");
                    }
                    break;
            }

            this.tracer.TraceInformation("  Version={0}", value);
            return value;
        }

        public static string ToDisplayVersionString(string value)
        {
            // Null or empty input is returned unchanged.
            if (string.IsNullOrEmpty(value)) return value;

            try
            {
                Version version = new Version(value);

                if (version.Revision >= 0)
                {
                    value = string.Format("{0}.{1}.{2}", version.Major, version.Minor, version.Build);
                }

                return value;
            }
            catch (Exception)
            {
                // Text that is not a version, such as "---", is returned as is.
                return value;
            }
        }
    }    
}
