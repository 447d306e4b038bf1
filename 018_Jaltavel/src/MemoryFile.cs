using System.IO;
using System.Text;

namespace Jaltavel
{
    /// <summary>
    /// A file of a <see cref="MemoryRoot"/> tree; its contents are held in a MemoryStream.
    /// </summary>
    public class MemoryFile : FileSystem, IFile
    {
        /// <summary>
        /// Every member that reads the stream throws a NullReferenceException once Dispose has set
        /// it to null. Exists is the one to check first.
        /// </summary>
        private MemoryStream stream = new MemoryStream();

        public MemoryFile(string name, IDirectory parent) : base(name)
        {
            Parent = parent;
        }

        public IDirectory Parent { get; private set; }

        public override string FullName
        {
            get { return Parent == null ? Name : Parent.FullName + "/" + Name; }
        }

        public override string Extension
        {
            get { return Path.GetExtension(Name); }
        }

        public string ExtensionWithoutPeriod
        {
            get { return Extension.TrimStart('.'); }
        }

        public override bool Exists
        {
            // False only after Dispose. A new file exists even while it is empty.
            get { return stream != null; }
        }

        public override long Length
        {
            get { return stream.Length; }
        }

        public Stream FileStream
        {
            get { return stream; }
        }

        public byte[] FileDate
        {
            // Copies the whole contents, whatever Position is.
            get { return stream.ToArray(); }
        }

        public long Position
        {
            get { return stream.Position; }
            set { stream.Position = value; }
        }

        public Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }

        /// <summary>
        /// The Write overloads write at the current Position and leave it at the end of the written
        /// bytes. Seek back before reading what was just written.
        /// </summary>
        public void Write(Stream date)
        {
            date.CopyTo(stream);
        }

        public void Write(byte[] date, int offset, int length)
        {
            stream.Write(date, offset, length);
        }

        public void Write(string date)
        {
            // Encoding.GetBytes adds no byte-order mark, so the file holds only the encoded text.
            byte[] bytes = Encoding.GetBytes(date);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes the whole contents to the stream, wherever Position stands.
        /// </summary>
        public void Read(Stream stream)
        {
            this.stream.WriteTo(stream);
        }

        public void Read(byte[] buffer, int offset, int length)
        {
            stream.Read(buffer, offset, length);
        }

        public void Seek(long offset, SeekOrigin origin)
        {
            stream.Seek(offset, origin);
        }

        public override void Delete()
        {
            if (Parent != null)
                Parent.DeleteFile(this);
            // The file is detached from its parent before it is disposed. Dispose may be called
            // again afterwards without harm.
            Dispose();
        }

        public void Dispose()
        {
            if (stream != null)
                stream.Dispose();
            stream = null;
        }
    }
}
