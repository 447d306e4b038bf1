namespace Jaltavel
{
	/// <summary>
	/// Moves a file at a path into or out of an in-memory folder tree.
	/// </summary>
	public interface ICodec
	{
		void Decode(string filePath, Root rootFolder);
		void Encode(string filePath, Root rootFolder);
	}
}
