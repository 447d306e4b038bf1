using System.Collections.Generic;
using System.Linq;

namespace Jaltavel
{
    /// <summary>
    /// Root of a tree of folders and files held in memory.
    /// </summary>
    public class MemoryRoot : Root
    {
        public MemoryRoot()
        {
            rootDirectory = new MemoryDirectory(string.Empty, null);
        }

        public override IDirectory CreateDirectory(string name, IDirectory parent)
        {
            return new MemoryDirectory(name, parent);
        }

        public override IFile CreateFile(string name, IDirectory parent)
        {
            return new MemoryFile(name, parent);
        }

        public override void Clear()
        {
            // Keeps the root's name and drops every child. Directories and files taken out earlier
            // still point to the old tree.
            rootDirectory = new MemoryDirectory(rootDirectory.Name, null);
        }

        public override IFileSystem[] Find(string name)
        {
            return Find(name, rootDirectory);
        }

        public override IFileSystem[] Find(string name, IDirectory topDirectory)
        {
            // Files come before directories in the result. Both are searched recursively whatever
            // the caller wants.
            return FindFiles(name, topDirectory, true).Cast<IFileSystem>()
                .Concat(FindDirectories(name, topDirectory, true)).ToArray();
        }

        public override IFile[] FindFiles(string name, IDirectory topDirectory, bool recursive)
        {
            // Names must match exactly, including case.
            return Files(topDirectory, recursive).Where(f => f.Name == name).ToArray();
        }

        public override IFile[] FindFilesByExtension(string extension, IDirectory topDirectory, bool recursive)
        {
            // For a MemoryFile, Extension keeps the leading period, so pass ".txt" rather than
            // "txt".
            return Files(topDirectory, recursive).Where(f => f.Extension == extension).ToArray();
        }

        public override IDirectory[] FindDirectories(string name, IDirectory topDirectory, bool recursive)
        {
            return Directories(topDirectory, recursive).Where(d => d.Name == name).ToArray();
        }

        public override long Size
        {
            get { return Files(rootDirectory, true).Sum(f => f.Length); }
        }

        /// <summary>
        /// Depth first: each directory is yielded before its own children. The top directory itself
        /// is never yielded.
        /// </summary>
        private static IEnumerable<IDirectory> Directories(IDirectory top, bool recursive)
        {
            foreach (var directory in top.GetDirectories())
            {
                yield return directory;
                if (recursive)
                {
                    foreach (var child in Directories(directory, true))
                        yield return child;
                }
            }
        }

        private static IEnumerable<IFile> Files(IDirectory top, bool recursive)
        {
            // The top directory is added here, so its own files are searched. FindDirectories,
            // however, never returns topDirectory itself.
            var directories = new[] { top }.Concat(recursive ? Directories(top, true) : new IDirectory[0]);
            return directories.SelectMany(d => d.GetFiles());
        }
    }
}
