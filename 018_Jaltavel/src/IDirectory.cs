namespace Jaltavel {
	/// <summary>
	/// A folder node in the in-memory tree that holds files and subfolders.
	/// </summary>
	public interface IDirectory : IFileSystem {
		void AddFile(IFile file);
		void DeleteFile(IFile file);
		void AddDirectory(IDirectory directory);
		void DeleteDirectory(IDirectory directory);
		IFile[] GetFiles();
		/// <summary>
		/// Looks up only files, not subfolders, by name.
		/// </summary>
		IFile FindByName(string name);
		IFile[] FindByExtension(string extension);
		IDirectory[] GetDirectories();
		bool IsExistsFileOrDirectory(string name);
		IDirectory Parent { get; }
	}
}
