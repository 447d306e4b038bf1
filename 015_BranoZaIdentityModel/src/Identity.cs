using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Win32;

namespace BranoZa.IdentityModel
{
    public class Identity
    {
        public DateTime Creation { get; set; }

        public string ModelName { get; set; }

        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string Dhy { get; set; }

        public string CpuId { get; set; }

        public string MacAddress { get; set; }

        public string MachineName { get; set; }

        public FunctionType Function { get; set; }

        public bool IsInstalledVersaworks { get; set; }

        public string VersaworksVersion { get; set; }

        public string PublishID { get; set; }

        public string Type { get; set; }

        public Identity()
        {
        }

        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var p in this.GetType().GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
            {
                var v = p.GetValue(this, null);
                sb.AppendLine(string.Format("{0}\t{1}", p.Name, v == null ? "null" : v.ToString()));
            }

            return sb.ToString();
        }

        public static string GetVersaWorksInstallDir()
        {
            var r32 = @"SOFTWARE\Welsalio\Welsalio VersaWorks PLUS\Installer";
            var r64 = @"SOFTWARE\Wow6432Node\Welsalio\Welsalio VersaWorks PLUS\Installer";

            var path = string.Empty;

            try
            {
                var rkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(r32);
                if (rkey != null)
                {
                    path = rkey.GetValue("InstallPath") as string;
                }
            }
            catch (Exception)
            {
            }

            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    var rkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(r64);
                    if (rkey != null)
                    {
                        path = rkey.GetValue("InstallPath") as string;
                    }
                }
            }
            catch (Exception)
            {
            }

            return path;
        }

        public static bool IsInstalledVersaWorks
        {
            get
            {
                var dir = GetVersaWorksInstallDir();
                var exe = Path.Combine(dir, @"VersaWorks\Welsalio VersaWorks PLUS.exe");
                var dll = Path.Combine(dir, @"VersaWorks\ACE.dll");

                return File.Exists(exe) && File.Exists(dll);
            }
        }

        public static string VersaWorksVersion
        {
            get
            {
                var version = string.Empty;
                try
                {
                    var dir = GetVersaWorksInstallDir();
                    var exe = Path.Combine(dir, @"VersaWorks\Welsalio VersaWorks PLUS.exe");
                    if (File.Exists(exe))
                    {
                        version = System.Diagnostics.FileVersionInfo.GetVersionInfo(exe).ProductVersion;
                    }
                }
                catch (Exception)
                {
                }

                return version;
            }
        }

        public static string GeneratePublishID()
        {
            var b = (byte)(new Random((int)(DateTime.Now.Ticks / 23)).Next(0, 255));

            return b.ToString();
        }
    }

    public enum FunctionType : byte
    {
        Unknown = 0xff,
        Activate = 0x00,
        Deactivate = 0x01,
        Register = 0x02,
        VersaworksExport = 0x03,
    }
}

namespace BranoZa.IdentityModel
{
    public static class IdentityFile
    {
        public static void Write(string filepath, Identity[] ids)
        {
            var bytes = Write(ids);
            File.WriteAllBytes(filepath, bytes);
        }

        public static byte[] Write(Identity[] ids)
        {
            byte[] result = null;
            var xs = new XmlSerializer(typeof(Identity[]));
            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, ids);
                result = Crypt.Encrypt(ms.ToArray());
            }

            return result;
        }

        public static Identity[] OpenRead(string filePath)
        {
            return Read(File.ReadAllBytes(filePath));
        }

        public static Identity[] Read(byte[] bytes)
        {
            Identity[] result = null;
            var xs = new XmlSerializer(typeof(Identity[]));
            using (var ms = new MemoryStream(Crypt.Decrypt(bytes)))
            {
                result = xs.Deserialize(ms) as Identity[];
            }

            return result;
        }
    }
}
