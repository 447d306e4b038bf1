namespace Jaltavel
{
#pragma warning disable 1591 // コメントがないことに対する警告を無効に設定
    /// <summary>
    /// Factory for tree nodes placed under a given parent directory.
    /// </summary>
    public interface ICreateFileSystem
    {
        IDirectory CreateDirectory(string name, IDirectory parent);
        IFile CreateFile(string name, IDirectory parent);
    }
}
