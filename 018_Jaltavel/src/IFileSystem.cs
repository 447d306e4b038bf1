using System;
using System.IO;

namespace Jaltavel
{
	/// <summary>
	/// Members shared by files and folders, in the manner of FileSystemInfo.
	/// </summary>
	public interface IFileSystem
	{
        void Delete();

		string Name { get; set; }
		string FullName { get; }
		string Extension { get; }
		bool Exists { get; }
		long Length { get; }
		/// <summary>
		/// Uses the System.IO.FileAttributes flags.
		/// </summary>
		FileAttributes Attributes { get; set; }
		bool IsReadOnly { get; }
		DateTime CreationTime { get; }
		DateTime LastAccessTime { get; }
		DateTime LastWriteTime { get; }
	}
}
