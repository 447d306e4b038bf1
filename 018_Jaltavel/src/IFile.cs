using System;
using System.IO;
using System.Text;

namespace Jaltavel {
	/// <summary>
	/// A file node with a read and write position, as on a stream.
	/// </summary>
	public interface IFile : IFileSystem, IDisposable {
		void Write(Stream date);
		void Write(byte[] date, int offset, int length);
		/// <summary>
		/// Writes text through the file's Encoding.
		/// </summary>
		void Write(string date);
		void Read(Stream stream);
		void Read(byte[] buffer, int offset, int length);
		/// <summary>
		/// Moves Position as Stream.Seek does, relative to the given origin.
		/// </summary>
		void Seek(long offset, SeekOrigin origin);
		string ExtensionWithoutPeriod { get; }
		Stream FileStream { get; }
		byte[] FileDate { get; }
		long Position { get; set; }
		Encoding Encoding { get; }
		IDirectory Parent { get; }
    }
}
