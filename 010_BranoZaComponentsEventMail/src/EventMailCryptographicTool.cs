/*
 * Replaces the random key and IV made by the base constructor with a constant eight-byte key and
 * an IV built from the caller's string.
 */
using System;
using System.Linq;
using BranoZa.Components.Core.Cryptography;

namespace BranoZa.Components.EventMail
{
	internal class EventMailCryptographicTool : CryptographicTool
	{
		public EventMailCryptographicTool( string ivString )
		{
			Initialize();
			Key = CreateKey();
			IV = CreateIV( ivString );
		}

		byte[] CreateKey()
		{
			return new byte [] { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
		}

		/// <summary>
		/// Starts from the first eight characters of a fixed string, then overwrites up to eight
		/// leading bytes with ivString characters truncated to their low byte; for example, "ab"
		/// changes only bytes 0 and 1.
		/// </summary>
		byte[] CreateIV( string ivString )
		{
			var defaultIV = new byte [ 8 ];

			string wk = "Welsalio DG Corporation";
			for( int i = 0; i < defaultIV.Length; i++ ) {
				defaultIV[ i ] = (byte)wk[ i ];
			}

			if( !string.IsNullOrEmpty( ivString ) ) {
				int length = Math.Min( defaultIV.Length, ivString.Length );
				for( int i = 0; i < length; i++ ) {
					defaultIV[ i ] = (byte)ivString[ i ];
				}
			}

			return defaultIV;
		}

	}
}
