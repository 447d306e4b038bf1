/*
 * Packs a directory tree into an XML table of contents, whose "file" entries carry name, size and
 * offset attributes, plus a block of file bytes, and unpacks it again. Encoding walks the tree
 * twice in the same order, files before subdirectories at every level. The first walk builds the
 * "file" and "dir" nodes while a shared running offset advances by each file's length. The second
 * walk appends the bytes, so each recorded offset points at that file's data. Decoding reads the
 * "volume" element and copies each slice back into virtual files or onto disk, with extracted
 * paths confined to the output directory.
 */
using System;
using System.IO;
using System.Xml;
using System.Runtime.CompilerServices;

namespace Jaltavel.RcfCodec
{
    public partial class Rcf : ICodec
    {
        public Rcf()
        {
        }
        
        #region ICodec Members
        
        /// <summary>
        /// Loads the whole file into memory, names the root after the file when it has no name yet,
        /// and hands the bytes to the stream overload. Any failure is logged, both streams are
        /// closed, and the same exception object is then thrown to the caller.
        /// </summary>
        public virtual void Decode(string rcfFilePath, Root rootFolder)
        {
            // A null root is rejected before any file is opened.
            if (rootFolder == null) {
                throw new RcfException(new NullReferenceException());
            }
            FileStream fs = null;
            MemoryStream ms = null;
            bool isSucceed = true;
            Exception exception = null;
            try {
                fs = new FileStream(rcfFilePath, FileMode.Open, FileAccess.Read);
                int fileSize = ((int)(fs.Length));
                // An empty file is rejected as an unsupported format; this throw is caught below
                // and rethrown after cleanup.
                if (fileSize <= 0) {
                    throw new RcfException(new InvalidDataException("RCF_FAILED : RCF_RESULT_E_UNSUPPORTED_FORMAT"));
                }
                byte[] data = new byte[fileSize];
                fs.Seek(0, SeekOrigin.Begin);
                fs.Read(data, 0, fileSize);
                ms = new MemoryStream(data);
                // Example: "C:\data\pack.rcf" gives "pack"; an existing root name is kept.
                string rootName = Path.GetFileNameWithoutExtension(rcfFilePath);
                if (string.IsNullOrEmpty(rootFolder.Name)) {
                    rootFolder.Name = rootName;
                }
                this.Decode(ms, rootFolder);
            }
            catch (Exception e) {
                isSucceed = false;
                exception = e;
                System.Diagnostics.Debug.WriteLine(e);
            }
            finally {
                if (fs != null) {
                    fs.Close();
                }
                if (ms != null) {
                    ms.Close();
                }
            }
            if (isSucceed == false) {
                throw exception;
            }
        }
        
        /// <summary>
        /// FileMode.Create makes a new file or truncates an existing one before the stream overload
        /// writes into it. On failure the file is still closed and the captured exception rethrown.
        /// </summary>
        public virtual void Encode(string rcfFilePath, Root rootFolder)
        {
            FileStream fs = null;
            bool isSucceed = true;
            Exception e = null;
            try {
                fs = new FileStream(rcfFilePath, FileMode.Create, FileAccess.ReadWrite);
                this.Encode(fs, rootFolder);
            }
            catch (Exception exp) {
                isSucceed = false;
                e = exp;
                System.Diagnostics.Debug.WriteLine(e);
            }
            finally {
                if (fs != null) {
                    fs.Close();
                }
            }
            if ((isSucceed == false) && (e != null)) {
                throw e;
            }
        }
        #endregion
        
        /// <summary>
        /// Only a top-level "volume" element is accepted; its direct "file" and "dir" children
        /// become root entries and other nodes are ignored. data is the byte block the offsets
        /// index into. Entries that fail to build come back null and are skipped, so a damaged
        /// entry drops out instead of failing the decode.
        /// </summary>
        private void SetupRootFolder(XmlDocument document, Root rootFolder, byte[] data)
        {
            XmlNode volume = document.SelectSingleNode("volume");
            if (volume == null) {
                throw new RcfException(new Exception("RCF_FAILED : RCF_RESULT_E_UNSUPPORTED_FORMAT"));
            }
            foreach (XmlNode node in volume.ChildNodes) {
                if ((node.Name == "file")) {
                    IFile file = CreateVirtualFile(node, rootFolder.RootDirectory, data, rootFolder);
                    if (file != null) {
                        rootFolder.RootDirectory.AddFile(file);
                    }
                }
                if ((node.Name == "dir")) {
                    IDirectory directory = this.CreateVirtualDirectory(node, rootFolder.RootDirectory, data, rootFolder);
                    if (directory != null) {
                        rootFolder.RootDirectory.AddDirectory(directory);
                    }
                }
            }
        }
        
        /// <summary>
        /// Copies size bytes starting at offset out of data into a new file made by the creator;
        /// for example, offset 10 and size 4 take data[10] through data[13]. A missing attribute,
        /// an unparsable number or a range past the end of data throws inside the try and yields
        /// null.
        /// </summary>
        private IFile CreateVirtualFile(XmlNode node, IDirectory paretDir, byte[] data, ICreateFileSystem creator)
        {
            IFile file = null;
            try {
                file = creator.CreateFile(node.Attributes["name"].InnerText, paretDir);
                int size = int.Parse(node.Attributes["size"].InnerText);
                int offset = int.Parse(node.Attributes["offset"].InnerText);
                byte[] contents = new byte[size];
                Array.ConstrainedCopy(data, offset, contents, 0, size);
                file.Write(contents, 0, size);
            }
            catch (Exception e) {
                file = null;
                System.Diagnostics.Debug.WriteLine(e);
            }
            return file;
        }
        
        /// <summary>
        /// Recurses through nested "file" and "dir" nodes. Each child catches its own errors, so a
        /// bad child loses only itself. A failure creating this directory, or adding a child, makes
        /// the whole directory null.
        /// </summary>
        private IDirectory CreateVirtualDirectory(XmlNode node, IDirectory paretDir, byte[] data, ICreateFileSystem creator) 
        {
            IDirectory directory = null;
            try {
                directory = creator.CreateDirectory(node.Attributes["name"].InnerText, paretDir);
                foreach(XmlNode label in node.ChildNodes)
                {
                    if(label.Name=="file")
                    {
                        IFile file = this.CreateVirtualFile(label, directory, data, creator);
                        if (file != null) {
                            directory.AddFile(file);
                        }
                    }
                    if(label.Name=="dir")
                    {
                        IDirectory childDir = this.CreateVirtualDirectory(label, directory, data, creator);
                        if (childDir != null) {
                            directory.AddDirectory(childDir);
                        }
                    }
                }
            }
            catch (Exception e) {
                directory = null;
                System.Diagnostics.Debug.WriteLine(e);
            }
            return directory;
        }

        /// <summary>
        /// Records the current running offset as this file's start, then advances it by the file's
        /// length. Example: with *offset at 0, a 100-byte file gets offset "0" and leaves *offset
        /// at 100, so the next file gets "100".
        /// </summary>
        private static unsafe XmlNode CreateFileNode(XmlDocument document, string filePath, int* offset)
        {
            XmlNode fileNode = null;
            FileInfo fi = new FileInfo(filePath);
            fileNode = document.CreateElement("file");
            XmlAttribute nameAttr = document.CreateAttribute("name");
            nameAttr.InnerText = fi.Name;
            XmlAttribute sizeAttr = document.CreateAttribute("size");
            sizeAttr.InnerText = fi.Length.ToString();
            XmlAttribute offsetAttr = document.CreateAttribute("offset");
            offsetAttr.InnerText = (*offset).ToString();
            *offset = ((int)(*offset + fi.Length));
            fileNode.Attributes.Append(nameAttr);
            fileNode.Attributes.Append(sizeAttr);
            fileNode.Attributes.Append(offsetAttr);
            return fileNode;
        }

        /// <summary>
        /// Same layout as the path overload, with name and length taken from the virtual file.
        /// </summary>
        private unsafe XmlNode CreateFileNode(XmlDocument document, IFile file, int* offset)
        {
            XmlNode fileNode = document.CreateElement("file");
            XmlAttribute nameAttr = document.CreateAttribute("name");
            nameAttr.InnerText = file.Name;
            XmlAttribute sizeAttr = document.CreateAttribute("size");
            sizeAttr.InnerText = file.Length.ToString();
            XmlAttribute offsetAttr = document.CreateAttribute("offset");
            offsetAttr.InnerText = (*offset).ToString();
            *offset = ((int)(*offset + file.Length));
            fileNode.Attributes.Append(nameAttr);
            fileNode.Attributes.Append(sizeAttr);
            fileNode.Attributes.Append(offsetAttr);
            return fileNode;
        }

        /// <summary>
        /// Lists a directory's files before its subdirectories, depth first. AppendFileDataToRcf
        /// and AppendDirectory write bytes in this same order; changing only one side would make
        /// offsets point at the wrong data.
        /// </summary>
        private static unsafe XmlNode CreateDirectoryNode(XmlDocument document, string dirPath, int* offset) 
		{
            XmlNode dirNode = null;
            DirectoryInfo di = new DirectoryInfo(dirPath);
            dirNode = document.CreateElement("dir");
            XmlAttribute nameAttr = document.CreateAttribute("name");
            nameAttr.InnerText = di.Name;
            dirNode.Attributes.Append(nameAttr);
            FileInfo[] fileInfoArray = di.GetFiles();
            for(int i = 0; i < fileInfoArray.Length; i++) {
                FileInfo fileInfo = fileInfoArray[i];
                dirNode.AppendChild(Rcf.CreateFileNode(document, fileInfo.FullName, offset));
            }
            DirectoryInfo[] dirInfoArray = di.GetDirectories();
            for(int i = 0; i < dirInfoArray.Length; i++)
            {
                DirectoryInfo dirInfo = dirInfoArray[i];
                dirNode.AppendChild(CreateDirectoryNode(document, dirInfo.FullName, offset));
            }
            return dirNode;
        }

        /// <summary>
        /// Mirrors the path overload for a virtual tree; its order must match the IDirectory
        /// overload of AppendFileDataToRcf.
        /// </summary>
        private unsafe XmlNode CreateDirectoryNode(XmlDocument document, IDirectory directory, int* offset)
        {
            XmlNode dirNode = document.CreateElement("dir");
            XmlAttribute nameAttr = document.CreateAttribute("name");
            nameAttr.InnerText = directory.Name;
            dirNode.Attributes.Append(nameAttr);
            IFile[] fileArray = directory.GetFiles();
            for(int i = 0; i < fileArray.Length; i++) {
                IFile file = fileArray[i];
                dirNode.AppendChild(CreateFileNode(document, file, offset));
            }
            IDirectory[] dirArray = directory.GetDirectories();
            for(int i = 0; i < dirArray.Length; i++)
            {
                IDirectory dir = dirArray[i];
                dirNode.AppendChild(CreateDirectoryNode(document, dir, offset));
            }
            return dirNode;
        }

        /// <summary>
        /// A file path writes just that file. A directory path writes its contents without a level
        /// of its own: files first, then each subdirectory through AppendDirectory. Any other path
        /// writes nothing.
        /// </summary>
        private static void AppendFileDataToRcf(Stream stream, string path) 
	{
            if (File.Exists(path)) {
                AppendFile(stream, path);
            }
            else if (System.IO.Directory.Exists(path)) {
                DirectoryInfo di = new DirectoryInfo(path);
                FileInfo[] fileList = di.GetFiles();
                DirectoryInfo[] dirList = di.GetDirectories();
                for(int i = 0; i < fileList.Length; i++) {
                    FileInfo fileInfo = fileList[i];
                    AppendFile(stream, fileInfo.FullName);
                }
                for(int i = 0; i < dirList.Length; i++) {
                    DirectoryInfo dirInfo = dirList[i];
                    AppendDirectory(stream, dirInfo.FullName);
                }
            }
        }

        /// <summary>
        /// Each file's Read is passed the output stream, in the same files-then-subdirectories
        /// order used when offsets were assigned.
        /// </summary>
        private void AppendFileDataToRcf(Stream stream, IDirectory directory)
        {
            IFile[] fileList = directory.GetFiles();
            for(int i = 0; i < fileList.Length; i++)
            {
                IFile file = fileList[i];
                file.Read(stream);
            }
            IDirectory[] dirList = directory.GetDirectories();
            for(int i = 0; i < dirList.Length; i++)
            {
                AppendFileDataToRcf(stream, dirList[i]);
            }
        }

        /// <summary>
        /// Nothing is caught here, so a bad entry or an escaping name aborts extraction with an
        /// exception.
        /// </summary>
        private static void ExpandFile(string outputDirPath, XmlNode node, byte[] data)
        {
            string filename = node.Attributes["name"].InnerText;
            int size = int.Parse(node.Attributes["size"].InnerText);
            int offset = int.Parse(node.Attributes["offset"].InnerText);
            byte[] contents = new byte[size];
            Array.ConstrainedCopy(data, offset, contents, 0, size);
            // The name goes through CombineWithinDirectory, so a name such as "..\x" cannot place
            // the file outside outputDirPath.
            FileStream fs = File.Create(CombineWithinDirectory(outputDirPath, filename));
            fs.Write(contents, 0, size);
            fs.Close();
        }

        private static void ExpandDirectory(string outputDirPath, XmlNode node, byte[] data)
        {
            string dirPath = node.Attributes["name"].InnerText;
            // The created directory's full path becomes the base for its children, which confines
            // each nested name to its parent.
            DirectoryInfo dstDi = System.IO.Directory.CreateDirectory(CombineWithinDirectory(outputDirPath, dirPath));
            foreach (XmlNode label in node.ChildNodes) {
                if ((label.Name == "file")) {
                    ExpandFile(dstDi.FullName, label, data);
                }
                if ((label.Name == "dir")) {
                    ExpandDirectory(dstDi.FullName, label, data);
                }
            }
        }

        /// <summary>
        /// Resolves name against the base and throws unless the result stays inside it. Example:
        /// base "/out" with "a/b" gives "/out/a/b", while "../x" resolves to "/x" and is rejected.
        /// An empty base means the current directory.
        /// </summary>
        private static string CombineWithinDirectory(string baseDirPath, string name)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirPath) ? "." : baseDirPath);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, name));
            // The trailing separator stops a sibling such as "/outside" from passing as a child of
            // "/out".
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;
            // The comparison ignores case, and a name resolving to the base itself, such as ".",
            // is allowed.
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)
                && !string.Equals(fullPath, basePath, StringComparison.OrdinalIgnoreCase)) {
                throw new RcfException(new InvalidDataException("RCF_FAILED : RCF_RESULT_E_UNSUPPORTED_FORMAT"));
            }
            return fullPath;
        }

        private static void AppendFile(Stream stream, string filePath)
        {
            // FileShare.ReadWrite lets the file be read while other handles hold it open for
            // writing.
            FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            int dataSize = ((int)(fs.Length));
            byte[] data = new byte[dataSize];
            fs.Read(data, 0, dataSize);
            fs.Close();
            stream.Write(data, 0, dataSize);
        }

        /// <summary>
        /// Uses the same files-then-subdirectories order as the offset pass, so each byte lands
        /// where its entry's offset says.
        /// </summary>
        private static void AppendDirectory(Stream stream, string dirPath)
        {
            DirectoryInfo di = new DirectoryInfo(dirPath);
            FileInfo[] fileList = di.GetFiles();
            DirectoryInfo[] dirList = di.GetDirectories();
            for(int i = 0; i < fileList.Length; i++) {
                FileInfo fileInfo = fileList[i];
                AppendFile(stream, fileInfo.FullName);
            }
            for(int i = 0; i < dirList.Length; i++) {
                DirectoryInfo dirInfo = dirList[i];
                AppendDirectory(stream, dirInfo.FullName);
            }
        }
    }
}
