using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Jaltavel
{
    /// <summary>
    /// A folder of a <see cref="MemoryRoot"/> tree.
    /// </summary>
    public class MemoryDirectory : FileSystem, IDirectory
    {
        private readonly List<IFile> files = new List<IFile>();
        private readonly List<IDirectory> directories = new List<IDirectory>();
        private bool deleted;

        public MemoryDirectory(string name, IDirectory parent) : base(name)
        {
            Parent = parent;
            attributes = FileAttributes.Directory;
        }

        public IDirectory Parent { get; private set; }

        public override string FullName
        {
            // The path is joined with "/". For example, root "r" with child "a" gives "r/a".
            get { return Parent == null ? Name : Parent.FullName + "/" + Name; }
        }

        public override string Extension
        {
            get { return Path.GetExtension(Name); }
        }

        public override bool Exists
        {
            // Only Delete makes this false. Child folders and files are not marked.
            get { return !deleted; }
        }

        public override long Length
        {
            // The size is the sum over the whole subtree, and an empty folder has size 0.
            get { return files.Sum(f => f.Length) + directories.Sum(d => d.Length); }
        }

        public override void Delete()
        {
            deleted = true;
            if (Parent != null)
                Parent.DeleteDirectory(this);
        }

        public void AddFile(IFile file)
        {
            // Duplicates are not checked. FindByName returns the first file of a name.
            files.Add(file);
        }

        public void DeleteFile(IFile file)
        {
            files.Remove(file);
        }

        public void AddDirectory(IDirectory directory)
        {
            directories.Add(directory);
        }

        public void DeleteDirectory(IDirectory directory)
        {
            directories.Remove(directory);
        }

        public IFile[] GetFiles()
        {
            return files.ToArray();
        }

        public IFile FindByName(string name)
        {
            return files.FirstOrDefault(f => f.Name == name);
        }

        public IFile[] FindByExtension(string extension)
        {
            return files.Where(f => f.Extension == extension).ToArray();
        }

        public IDirectory[] GetDirectories()
        {
            return directories.ToArray();
        }

        public bool IsExistsFileOrDirectory(string name)
        {
            // Names are compared case-sensitively.
            return files.Any(f => f.Name == name) || directories.Any(d => d.Name == name);
        }
    }
}
