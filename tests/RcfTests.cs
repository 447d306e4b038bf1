using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using BranoZa.Components.Core.Cryptography;
using Jaltavel;
using Jaltavel.RcfCodec;
using Xunit;

namespace BranoZa.Tests
{
    public class RcfTests : IDisposable
    {
        private readonly string dir = Path.Combine(Path.GetTempPath(), "rcf-" + Guid.NewGuid().ToString("N"));

        public RcfTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private string EncodeToFile(string name, byte[] contents)
        {
            string plain = Path.Combine(dir, name);
            File.WriteAllBytes(plain, contents);
            // Adds "c" to the plain name, as the program's ".settings" becomes ".settingsc".
            string encoded = plain + "c";
            using (Stream stream = Rcf.Encode(plain))
            using (FileStream file = File.Create(encoded))
            {
                stream.CopyTo(file);
            }
            return encoded;
        }

        [Fact]
        public void EncodedFileDecodesToSameBytesAndName()
        {
            byte[] contents = Encoding.UTF8.GetBytes("<Settings><Language>ja</Language></Settings>");
            string encoded = EncodeToFile("User.settings", contents);

            Rcf.Decode(encoded, out byte[] data, out string name);

            Assert.Equal(contents, data);
            // The container keeps the plain file's name.
            Assert.Equal("User.settings", name);
        }

        [Fact]
        public void TreeWithFoldersRoundTripsThroughRoot()
        {
            var root = new MemoryRoot();
            IFile a = root.CreateFile("a.txt", root.RootDirectory);
            a.Write("first");
            root.RootDirectory.AddFile(a);
            IDirectory sub = root.CreateDirectory("sub", root.RootDirectory);
            root.RootDirectory.AddDirectory(sub);
            IFile b = root.CreateFile("b.bin", sub);
            b.Write(new byte[] { 1, 2, 3 }, 0, 3);
            sub.AddFile(b);
            string path = Path.Combine(dir, "tree.rcf");

            new Rcf().Encode(path, root);
            var decoded = new MemoryRoot();
            new Rcf().Decode(path, decoded);

            // The root's name is taken from the container file's name without its extension.
            Assert.Equal("tree", decoded.Name);
            Assert.Equal("first", Encoding.UTF8.GetString(decoded.RootDirectory.FindByName("a.txt").FileDate));
            // The recursive search reaches b.bin inside "sub".
            Assert.Equal(new byte[] { 1, 2, 3 }, decoded.FindFiles("b.bin", decoded.RootDirectory, true)[0].FileDate);
        }

        [Fact]
        public void NotAContainerIsRejected()
        {
            string path = Path.Combine(dir, "plain.xml");
            File.WriteAllText(path, "<Settings />");

            // A plain XML file is not a container: decoding throws rather than returning its
            // bytes.
            Assert.Throws<RcfException>(() => Rcf.Decode(path, out byte[] data, out string name));
        }

        [Fact]
        public void SettingsReadPrefersEncodedFileThenPlainFile()
        {
            string plain = Path.Combine(dir, "App.settings");
            // Null when neither the encoded nor the plain file exists.
            Assert.Null(RcfCodecFile.LoadRcfOrPlain(plain));

            File.WriteAllText(plain, "<BranoZa Edition=\"plain\" />");
            Assert.Equal("plain", RcfCodecFile.LoadRcfOrPlain(plain).DocumentElement.GetAttribute("Edition"));

            RcfCodecFile.Save(plain, "<BranoZa Edition=\"encoded\" />");
            // Once the encoded file exists it wins, even though the plain file is still there.
            Assert.Equal("encoded", RcfCodecFile.LoadRcfOrPlain(plain).DocumentElement.GetAttribute("Edition"));
        }

        private static int RunDecoder(params string[] args)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "RcfCodecFileDecoder", "RcfCodecFileDecoder.exe");
            // The arguments are joined into one command line, so callers quote paths that may hold
            // spaces.
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", args)) { UseShellExecute = false };
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void DecoderProgramWritesDecodedFile()
        {
            byte[] contents = Encoding.UTF8.GetBytes("device list");
            string encoded = EncodeToFile("DeviceList.xml", contents);
            string decoded = Path.Combine(dir, "out.xml");

            Assert.Equal(0, RunDecoder("\"" + encoded + "\"", "\"" + decoded + "\""));
            Assert.Equal(contents, File.ReadAllBytes(decoded));
        }

        [Fact]
        public void DecoderProgramWithoutOutputArgumentExitsMinusOne()
        {
            string encoded = EncodeToFile("DeviceList.xml", new byte[] { 1 });

            // The process exit status keeps the low byte: -1 reads as 255 here.
            Assert.Equal(-1 & 0xFF, RunDecoder("\"" + encoded + "\"") & 0xFF);
        }
    }
}
