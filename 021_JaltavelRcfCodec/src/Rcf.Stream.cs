using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Jaltavel.RcfCodec
{
    /// <summary>
    /// The container layout: a 4-byte little-endian length of the index, the UTF-8 "volume" XML
    /// index, then the data area that the index's offsets point into.
    /// </summary>
    public partial class Rcf
    {
        public virtual void Decode(Stream stream, Root rootFolder)
        {
            BinaryReader reader = new BinaryReader(stream);
            // BinaryReader reads little-endian. A stream shorter than 4 bytes gives -1 and is
            // rejected.
            int indexLength = stream.Length >= 4 ? reader.ReadInt32() : -1;
            // The check counts from the stream's start, so the stream is expected at position 0.
            if (indexLength <= 0 || indexLength > stream.Length - 4) {
                throw new RcfException(new InvalidDataException("RCF_FAILED : RCF_RESULT_E_UNSUPPORTED_FORMAT"));
            }
            XmlDocument document = new XmlDocument();
            document.LoadXml(Encoding.UTF8.GetString(reader.ReadBytes(indexLength)));
            // The rest of the stream is the data area. The int cast limits it to 2 GB.
            byte[] data = reader.ReadBytes((int)(stream.Length - stream.Position));
            this.SetupRootFolder(document, rootFolder, data);
        }

        public unsafe virtual void Encode(Stream stream, Root rootFolder)
        {
            XmlDocument document = new XmlDocument();
            XmlNode volume = document.AppendChild(document.CreateElement("volume"));
            // One offset runs through every node, files first, then directories. It must add up in
            // the same order the data is appended.
            int offset = 0;
            foreach (IFile file in rootFolder.RootDirectory.GetFiles()) {
                volume.AppendChild(this.CreateFileNode(document, file, &offset));
            }
            foreach (IDirectory directory in rootFolder.RootDirectory.GetDirectories()) {
                volume.AppendChild(this.CreateDirectoryNode(document, directory, &offset));
            }
            // The index precedes the data, and offsets count from the start of the data area.
            WriteIndex(stream, document);
            this.AppendFileDataToRcf(stream, rootFolder.RootDirectory);
        }

        /// <summary>
        /// Decodes a container and returns its first top-level file and that file's name.
        /// </summary>
        public static void Decode(string rcfFilePath, out byte[] data, out string name)
        {
            MemoryRoot root = new MemoryRoot();
            new Rcf().Decode(rcfFilePath, root);
            IFile[] files = root.RootDirectory.GetFiles();
            // An empty container gives the same error as a bad format.
            if (files.Length == 0) {
                throw new RcfException(new InvalidDataException("RCF_FAILED : RCF_RESULT_E_UNSUPPORTED_FORMAT"));
            }
            // Only the first top-level file is returned; other files and all directories are
            // ignored.
            data = files[0].FileDate;
            name = files[0].Name;
        }

        /// <summary>
        /// Encodes the file or directory at path into a container held in the returned stream.
        /// </summary>
        public static unsafe Stream Encode(string path)
        {
            XmlDocument document = new XmlDocument();
            XmlNode volume = document.AppendChild(document.CreateElement("volume"));
            int offset = 0;
            if (File.Exists(path)) {
                volume.AppendChild(CreateFileNode(document, path, &offset));
            }
            else if (System.IO.Directory.Exists(path)) {
                volume.AppendChild(CreateDirectoryNode(document, path, &offset));
            }
            else {
                throw new RcfException(new FileNotFoundException(path));
            }
            MemoryStream stream = new MemoryStream();
            WriteIndex(stream, document);
            AppendFileDataToRcf(stream, path);
            // Rewound so the caller reads from the start.
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        private static void WriteIndex(Stream stream, XmlDocument document)
        {
            byte[] index = Encoding.UTF8.GetBytes(document.OuterXml);
            // BitConverter uses the machine's byte order, which on little-endian machines matches
            // ReadInt32.
            stream.Write(BitConverter.GetBytes(index.Length), 0, 4);
            stream.Write(index, 0, index.Length);
        }
    }
}
