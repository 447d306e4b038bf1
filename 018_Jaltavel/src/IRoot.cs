namespace Jaltavel
{
	/// <summary>
	/// Top of an in-memory tree; it also creates the files and folders in it.
	/// </summary>
	public interface IRoot : ICreateFileSystem
	{
		void Clear();

		/// <summary>
		/// Returns both files and folders with the name.
		/// </summary>
		IFileSystem[] Find(string name);
		IFileSystem[] Find(string name, IDirectory topDirectory);
		/// <summary>
		/// With recursive set to false, only the direct children of topDirectory are searched.
		/// </summary>
		IFile[] FindFiles(string name, IDirectory topDirectory, bool recursive);
		IFile[] FindFilesByExtension(string extension, IDirectory topDirectory, bool recursive);
		IDirectory[] FindDirectories(string name, IDirectory topDirectory, bool recursive);

		long Size { get; }
		IDirectory RootDirectory { get; }
		string Name { get; }
	}
}
