/*
 * Describes an update resource read from an XML element: names per language and a list of files,
 * each with a type, a latest version and an install path that may hold placeholder tokens. Load
 * first lets the base class read its part, then fills ResourceNames and LatestFileInfos, and
 * ResourceName picks a name by the current culture. Each LatestFileInfo turns its install path
 * into a real path on every AbsoluteInstallPath read. It tries a literal file, then the drive,
 * maker-folder, Program Files, XML-node and registry token forms in that order. An empty string
 * means not found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.IO;
using Microsoft.Win32;
using System.Xml;
using BranoZa.Common;
using BranoZa.Components.Core.Cryptography;

namespace BranoZa.Components.Update
{
    /// <summary>
    /// アップデートリソースクラス
    /// </summary>
    public class ExecutableResource : UpdateResource
    {
        /// <summary>
        /// One file entry of a resource as filled in by Load; its install path may contain tokens
        /// that AbsoluteInstallPath resolves against this machine.
        /// </summary>
        public class LatestFileInfo
        {
            /// <summary>
            /// Exe is the first member, so it is also the value an entry keeps when its type text
            /// in Load matches no case.
            /// </summary>
            public enum ResourceFileType { Exe, Dll, Xml, Fmi }
            /// <summary>
            /// Shared by every instance; built on the first read of ProgramFilesDirectries and
            /// never rebuilt, so drives attached later are not seen during the process.
            /// </summary>
            static List<string> programFilesDirectries;

            ResourceFileType type;
            string installPath;
            string latestVersion;

            public static List<string> ProgramFilesDirectries
            {
                get
                {
                    if (ExecutableResource.LatestFileInfo.programFilesDirectries == null)
                    {
                        ExecutableResource.LatestFileInfo.programFilesDirectries = new List<string>();
                        DriveInfo[] drives = DriveInfo.GetDrives();

                        foreach (DriveInfo di in drives)
                        {
                            // Only fixed drives are probed, and an error while checking one drive
                            // just leaves that drive out.
                            if (di.DriveType == DriveType.Fixed)
                            {
                                try
                                {
                                    // RootDirectory.Name is like "C:\", so this yields "C:\Program
                                    // Files".
                                    string dir = System.IO.Path.Combine(di.RootDirectory.Name, "Program Files");
                                    if (Directory.Exists(dir))
                                    {
                                        ExecutableResource.LatestFileInfo.programFilesDirectries.Add(dir);
                                    }
                                }
                                catch (Exception) { }
                            }
                        }
                    }
                    return programFilesDirectries;
                }
            }

            public ResourceFileType Type
            {
                get { return this.type; }
                set { this.type = value; }
            }

            public string InstallPath
            {
                get { return this.installPath; }
                set { this.installPath = value; }
            }

            /// <summary>
            /// Not cached: each read repeats the file, drive, XML and registry lookups, so callers
            /// that read it several times pay for each search.
            /// </summary>
            public string AbsoluteInstallPath
            {
                get
                {
                    return FindAbsoluteInstallPath(this.InstallPath);
                }
            }

            /// <summary>
            /// リソースの最新バージョンを取得／設定する
            /// </summary>
            public string LatestVersion
            {
                get { return this.latestVersion; }
                set { this.latestVersion = value; }
            }

            /// <summary>
            /// Returns the given path if that file exists, otherwise expands the first token form
            /// that matches; "" means nothing was found, which callers test for.
            /// </summary>
            static string FindAbsoluteInstallPath(string pathString)
            {
                if (File.Exists(pathString)) return pathString;

                DriveInfo[] drives = DriveInfo.GetDrives();

                // ディプロイ全ドライブ検索
                Match m = Regex.Match(pathString, @"\$\(AnyDrives\).+");
                // The pattern has no capture groups, so Groups.Count is 1 even without a match;
                // the non-empty whole-match value is what signals the token.
                if (m.Groups.Count == 1 && m.Groups[0].Value != "")
                {
                    foreach (DriveInfo di in drives)
                    {
                        if (di.DriveType == DriveType.Fixed)
                        {
                            // Example: "$(AnyDrives)\Tools\a.exe" becomes "C:\Tools\a.exe", then
                            // "D:\Tools\a.exe" and so on; the first existing file wins, and no hit
                            // on any drive returns "".
                            string path = di.RootDirectory.Name + pathString.Replace(@"$(AnyDrives)\", "");
                            if (File.Exists(path)) return path;
                        }
                    }
                    return "";
                }

                // ディプロイメーカーフォルダ
                m = Regex.Match(pathString, @"\$\(WelsalioFolder\).+");
                if (m.Groups.Count == 1 && m.Groups[0].Value != "")
                {
                    // The maker folder sits at the root of the system drive, e.g. "C:\Welsalio";
                    // unlike the other forms, file existence is not checked here.
                    string welsalio = Environment.GetFolderPath(Environment.SpecialFolder.System);
                    welsalio = Path.GetPathRoot(welsalio);
                    welsalio = Path.Combine(welsalio, "Welsalio");
                    return pathString.Replace(@"$(WelsalioFolder)", welsalio);
                }

                // ディプロイ任意のProgram Filesを探索する
                m = Regex.Match(pathString, @"\$\(AnyProgramFiles\).+");
                if (m.Groups.Count == 1 && m.Groups[0].Value != "")
                {
                    // Example: "$(AnyProgramFiles)\App\x.dll" is tried as "C:\Program
                    // Files\App\x.dll" for each cached directory in drive order.
                    foreach (string programFiles in ProgramFilesDirectries)
                    {
                        string path;

                        {
                            path = Path.Combine(programFiles, pathString.Replace(@"$(AnyProgramFiles)\", ""));
                            if (File.Exists(path)) return path;
                        }

                    }

                    return "";
                }

                // ディプロイXMLパス・ノードパス指定
                m = Regex.Match(pathString, @"(?<k1>\$\(\[)(?<path>\\.+)(?<c>,)(?<node>.+)(?<k2>\]\))");
                // Form "$([\relative\file.xml,NodeName])rest": the path must start with a
                // backslash, and the greedy path group runs to the last comma that still leaves a
                // node name before "])".
                if (m.Success)
                {
                    try
                    {
                        string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        // The path is appended to the roaming application-data folder (a Group
                        // formats as its matched text), and the node name is trimmed so
                        // "$([\a.xml, Dir])" looks up "Dir".
                        string xmlNodeValue = GetXmlNodeValueConsideringRcfCode(string.Format("{0}{1}", appData, m.Groups["path"]), m.Groups["node"].Value.Trim());
                        if (!string.IsNullOrEmpty(xmlNodeValue))
                        {
                            // Only the token is replaced: "$([\v\c.xml,Dir])\bin\a.exe" with Dir =
                            // "D:\App" gives "D:\App\bin\a.exe"; whether that file exists is not
                            // checked.
                            return pathString.Replace(m.Value, xmlNodeValue);
                        }
                    }
                    catch (Exception) { }
                    // A missing or unreadable XML file and an empty node value all end here as "".
                    return string.Empty;
                }

                // ディプロイレジストリ相対パス指定
                m = Regex.Match(pathString, @"\$\((.+)\)(.+)");
                // This pattern matches any "$(...)" text, so it must stay after the specific forms
                // above, or "$(AnyDrives)\x" would be read as a registry key; Groups.Count is
                // always 3, so the non-empty match is the real test.
                if (m.Groups.Count == 3 && m.Groups[0].Value != "")
                {
                    string parentKey = "";
                    // The last backslash-separated segment is the value name and the rest is the
                    // key under HKEY_LOCAL_MACHINE: "$(SOFTWARE\Vendor\App\Dir)\bin\a.exe" opens
                    // "SOFTWARE\Vendor\App" and reads "Dir".
                    string[] regParts = m.Groups[1].Value.Split('\\');
                    for (int i = 0; i < regParts.Length - 1; ++i)
                    {
                        if (i > 0) parentKey += "\\";
                        parentKey += regParts[i];
                    }

                    RegistryKey rKey = Registry.LocalMachine.OpenSubKey(parentKey);
                    if (rKey != null)
                    {
                        string value = rKey.GetValue(regParts[regParts.Length - 1]) as string;
                        // A missing value, or one that is not a string, gives "".
                        if (value == null) return "";
                        
                        // Leading backslashes are trimmed because Path.Combine returns a rooted
                        // second argument alone, which would drop the registry value.
                        return Path.Combine(value, m.Groups[2].Value.TrimStart('\\'));
                    }

                    return "";
                }

                // Text that is neither an existing file nor any token form yields "".
                return "";
            }

            /// <summary>
            /// instfileに書かれているパスがRcf暗号化されている場合は、復号して読み込みます。
            /// </summary>
            /// <param name="path">instfileに書かれているパス（拡張子末尾にRcfファイルの識別子がない、Rcf暗号化されているかもしれないパス）</param>
            /// <param name="nodeName">取得属性名</param>
            /// <returns></returns>
            internal static string GetXmlNodeValueConsideringRcfCode(string path, string nodeName)
            {
                XmlDocument rcfDocument = RcfCodecFile.LoadRcfOrPlain(path);
                // A null document becomes FileNotFoundException, which the XML-node branch of
                // FindAbsoluteInstallPath catches but GetFileVersion lets propagate.
                if (rcfDocument == null)
                {
                    throw new FileNotFoundException("XMLファイルが見つかりません。", path);
                }

                // Top-level nodes are searched in order, the first match in depth-first order
                // wins, and no match gives "" instead of FindNodeValue's null.
                foreach (XmlNode node in rcfDocument.ChildNodes)
                {
                    string retval = FindNodeValue(node, nodeName);
                    if (retval != null) return retval;
                }
                return string.Empty;
            }

            /// <summary>
            /// Plain-file variant with no Rcf handling; throws FileNotFoundException when the file
            /// is absent.
            /// </summary>
            static string GetXmlNodeValue(string xmlFilePath, string nodeName)
            {
                if (!File.Exists(xmlFilePath)) throw new FileNotFoundException();

                using (FileStream fs = new FileStream(xmlFilePath, FileMode.Open, FileAccess.Read))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(fs);

                    foreach (XmlNode node in doc.ChildNodes)
                    {
                        string retval = FindNodeValue(node, nodeName);
                        if (retval != null) return retval;
                    }
                }
                return string.Empty;
            }

            /// <summary>
            /// Pre-order depth-first search on node Name; null means not found, so a matching node
            /// with empty text still returns "" and ends the search.
            /// </summary>
            static string FindNodeValue(XmlNode node, string nodeName)
            {
                if (node.Name == nodeName) return node.InnerText;

                foreach (XmlNode childNode in node.ChildNodes)
                {
                    string retVal = FindNodeValue(childNode, nodeName);
                    if (retVal != null) return retVal;
                }

                return null;
            }
        }

        /// <summary>
        /// リソース名称のディクショナリ
        /// </summary>
        public Dictionary<string, string> ResourceNames
        {
            get;
            protected set;
        }

        /// <summary>
        /// アップデートリソースのファイル情報リスト
        /// </summary>
        public List<LatestFileInfo> LatestFileInfos
        {
            get;
            protected set;
        }

        /// <summary>
        /// アップデートリソース名称を取得
        /// </summary>
        public override string ResourceName
        {
            get
            {
                // Falls back from the current culture's two-letter code to "en" to the "" entry,
                // then null; with names for "en" and "ja", a German system gets the English name.
                Dictionary<string, string> dict = this.ResourceNames;
                if (dict.Keys.Contains(Application.CurrentCulture.TwoLetterISOLanguageName))
                {
                    return dict[Application.CurrentCulture.TwoLetterISOLanguageName];
                }
                else if (dict.Keys.Contains("en"))
                {
                    return dict["en"];
                }
                else if (dict.Keys.Contains(""))
                {
                    return dict[""];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Only the "" entry is written, and the getter checks it last, so setting it
                // changes the result only when no current-culture or "en" name exists.
                Dictionary<string, string> dict = this.ResourceNames;

                if (dict.Keys.Contains(""))
                {
                    dict[""] = value;
                }
                else
                {
                    dict.Add("", value);
                }
            }
        }

        public ExecutableResource(ResourceType type_)
            : base(type_)
        {
            // Both collections are created here because Load and the getters use them directly.
            this.ResourceNames = new Dictionary<string, string>();
            this.LatestFileInfos = new List<LatestFileInfo>();
        }

        public override void Load(XElement rootElement)
        {
            // The base class reads its own part of the element before the names and files below
            // are added.
            base.Load(rootElement);

            foreach (XElement nameNode in rootElement.Elements("ResourceName"))
            {
                string langCode = XmlLinqHelper.GetAttributeStringValue(nameNode, "Language");
                // Keyed by the Language attribute; a repeated language makes Dictionary.Add throw,
                // as does loading the same instance twice.
                this.ResourceNames.Add(langCode, nameNode.Value);
            }

            // LatestFileInfoList is required: if it is absent, Element returns null and the
            // Elements call throws NullReferenceException.
            foreach (XElement fileInfoElement in rootElement.Element("LatestFileInfoList").Elements("LatestFileInfo"))
            {
                LatestFileInfo latestFileInfo = new LatestFileInfo();

                string resourceFileType = XmlLinqHelper.GetElementStringValue(fileInfoElement, "ResourceFileType");
                // ToLower makes the match case-insensitive; text matching no case leaves Type at
                // its default, Exe.
                switch (resourceFileType.ToLower())
                {
                    case "exe":
                        latestFileInfo.Type = ExecutableResource.LatestFileInfo.ResourceFileType.Exe;
                        break;
                    case "dll":
                        latestFileInfo.Type = ExecutableResource.LatestFileInfo.ResourceFileType.Dll;
                        break;
                    case "xml":
                        latestFileInfo.Type = ExecutableResource.LatestFileInfo.ResourceFileType.Xml;
                        break;
                    case "fmi":
                        latestFileInfo.Type = ExecutableResource.LatestFileInfo.ResourceFileType.Fmi;
                        break;
                }

                latestFileInfo.InstallPath = XmlLinqHelper.GetElementStringValue(fileInfoElement, "InstallPath");
                latestFileInfo.LatestVersion = XmlLinqHelper.GetElementStringValue(fileInfoElement, "LatestVersion");

                // Entries keep document order, the order in which the checks in
                // UpdateResourceHelper visit them.
                this.LatestFileInfos.Add(latestFileInfo);
            }
        }
    }
}
