/*
 * Encrypts strings with DES into raw bytes or Base64 text, and decrypts them back to strings. The
 * constructor calls the overridable CreateCryptoServiceProvider, which builds the algorithm and
 * fills Key and IV from it. Encrypt and Decrypt pass whatever Key and IV hold at call time, so a
 * subclass can replace them after construction. The Base64 methods only wrap Encrypt and Decrypt.
 * Dispose clears the algorithm and nulls all three fields, so no call may follow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BranoZa.Components.EventMail
{
	internal abstract class CryptographicTool : IDisposable
	{
		/// <summary>
		/// The virtual factory runs from the base constructor, so an override executes before any
		/// derived constructor body.
		/// </summary>
		public CryptographicTool()
		{
			CreateCryptoServiceProvider();
		}

		SymmetricAlgorithm algorithm;

		public byte[] Key
		{
			get;
			set;
		}

		public byte[] IV
		{
			get;
			set;
		}

		protected virtual void CreateCryptoServiceProvider()
		{
			algorithm = new DESCryptoServiceProvider();
			Key = algorithm.Key;
			IV = algorithm.IV;
		}

		public virtual void Dispose()
		{
			if( algorithm != null ) {
				algorithm.Clear();
			}
			algorithm = null;
			Key = null;
			IV = null;
		}

		/// <summary>
		/// 文字列を暗号化します
		/// </summary>
		public virtual byte[] Encrypt( string plainString )
		{
			var encryptor = algorithm.CreateEncryptor( Key, IV );
			var ms = new MemoryStream();
			var cs = new CryptoStream( ms, encryptor, CryptoStreamMode.Write );
			// StreamWriter without an explicit encoding writes UTF-8, which matches the UTF-8
			// decoding in Decrypt.
			var sw = new StreamWriter( cs );

			sw.Write( plainString );
			// Closing the writer flushes its buffer and closes the CryptoStream and the
			// MemoryStream, which writes the final padded block; ToArray must come after this and
			// still works on the closed MemoryStream.
			sw.Close();
			cs.Close();

			var encryptedBytes = ms.ToArray();

			ms.Close();

			return encryptedBytes;
		}

		/// <summary>
		/// 暗号を複合化します
		/// </summary>
		public virtual string Decrypt( byte[] encryptedData )
		{
			var decryptor = algorithm.CreateDecryptor( Key, IV );
			var ms = new MemoryStream( encryptedData );
			var cs = new CryptoStream( ms, decryptor, CryptoStreamMode.Read );

			var result = new List<byte>();

			int readByte = 0;
			do {
				// The loop reads byte by byte until ReadByte returns -1 at the end of the
				// decrypted data.
				readByte = cs.ReadByte();
				if( readByte != -1 ) {
					result.Add( (byte)readByte );
				}
			} while( readByte != -1 );

			cs.Close();
			ms.Close();

			return Encoding.UTF8.GetString( result.ToArray() );
		}

		/// <summary>
		/// 文字列を暗号化して、Base64Stringに変換して返します
		/// </summary>
		public virtual string EncryptToBase64String( string plainString )
		{
			var encryptedData = Encrypt( plainString );
			// With Base64FormattingOptions.None, the Base64 result is a single line with no
			// inserted line breaks.
			return Convert.ToBase64String( encryptedData, Base64FormattingOptions.None );
		}

		/// <summary>
		/// base64文字列を複合化します
		/// </summary>
		public virtual string DecryptFromBase64String( string encryptedString )
		{
			var encryptedData = Convert.FromBase64String( encryptedString );
			return Decrypt( encryptedData );
		}

	}
}
