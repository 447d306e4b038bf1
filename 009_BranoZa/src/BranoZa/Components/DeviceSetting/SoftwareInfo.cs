/*
 * Reads an installer description XML into SoftwareInfo records. Under the InstallerInfo root, each
 * DeviceInfo lists model names and the names of its software, and each name is looked up among the
 * top-level Software elements, which carry the details. One record is produced per matched pair,
 * so software listed under two DeviceInfo elements gives two records with different Models.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;

namespace BranoZa.Components.DeviceSetting
{
    internal class SoftwareInfo
    {
        internal string Name { get; private set; }
        internal string Activation { get; private set; }
        internal string URL { get; private set; }
        internal string Type { get; private set; }
        internal IEnumerable<string> Models { get; private set; }

        public override string ToString()
        {
            return string.Format("{0}", Name);
        }

        /// <summary>
        /// インストール情報XML 読み込み
        /// </summary>
        internal static IEnumerable<SoftwareInfo> Load(string file)
        {
            List<SoftwareInfo> info = new List<SoftwareInfo>();

            // Any failure, such as a missing file, malformed XML or a missing element whose .Value
            // throws, is swallowed. Records added before the failure are still returned, so the
            // result may be partial or empty but is never null.
            try
            {
                // XML読み込み
                XDocument document = XDocument.Load(file);

                // DeviceInfoグループを用意
                var deviceInfo = document
                                .Element("InstallerInfo")
                                .Elements("DeviceInfo");
                // Softwareグループを用意
                var software = document
                                .Element("InstallerInfo")
                                .Elements("Software");

                // DeviceInfoのループ
                foreach (var element in deviceInfo)
                {
                    // ModelNameリスト
                    var mibname = element.Element("MibNameList").Value;

                    // SoftwareListのループ
                    foreach (var software_name in element.Element("SoftwareList").Elements("Software"))
                    {
                        // SoftwareListの中から，現在のループで指定されているSoftwareのみ取得
                        var software_list = software.FirstOrDefault(st => (st.Element("Name").Value == software_name.Value));

                        // 該当するSoftwareが見つかった場合
                        if (software_list != null)
                        {
                            // Only the first top-level Software with an exactly equal,
                            // case-sensitive Name is used, and names without a match are dropped.
                            // Models splits MibNameList on commas without trimming, so "A,,B"
                            // gives A and B, while "A, B" keeps the leading space in " B".
                            info.Add(new SoftwareInfo
                            {
                                Name = software_list.Element("Name").Value,
                                Models = mibname.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries),
                                Type = software_list.Element("Type").Value,
                                Activation = software_list.Element("Activation").Value,
                                URL = software_list.Element("Url").Value,
                            });
                        }
                    }
                }
            }
            catch(Exception)
            {
            }

            return info;
        }
    }
}
