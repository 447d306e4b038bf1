/*
 * Wraps a symmetric algorithm for encrypting strings. Initialize creates a DES provider and copies
 * its generated key and IV into the public Key and IV properties, which callers or subclasses may
 * replace before use. Encrypt writes the string through a CryptoStream into memory, Decrypt reads
 * the plain bytes back one at a time, and the string and Base64 helpers are built on these two.
 * Initialize must run before any encrypt or decrypt call. Dispose clears the algorithm and nulls
 * Key and IV, so later calls fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace BranoZa.Components.Core.Cryptography
{
    public abstract class CryptographicTool : IDisposable
    {
        protected System.Security.Cryptography.SymmetricAlgorithm Algorithm { get; set; }
        public byte[] Key { get; set; }
        public byte[] IV { get; set; }

        public virtual void Initialize()
        {
            this.CreateCryptoServiceProvider();
        }

        protected virtual void CreateCryptoServiceProvider()
        {
            this.Algorithm = new DESCryptoServiceProvider();
            // Key and IV are copied out here; Encrypt and Decrypt pass whatever these properties
            // hold at call time, not the provider's own values.
            this.Key = this.Algorithm.Key;
            this.IV = this.Algorithm.IV;
        }

        public virtual void Dispose()
        {
            if (Algorithm != null)
            {
                this.Algorithm.Clear();
            }

            this.Algorithm = null;
            this.Key = null;
            this.IV = null;
        }

        public virtual byte[] Encrypt(string plainString)
        {
            // The current Key and IV are passed explicitly, so a change to the properties after
            // Initialize takes effect here.
            var encryptor = this.Algorithm.CreateEncryptor(this.Key, this.IV);

            // 暗号化したデータを出力するストリーム
            MemoryStream ms = new MemoryStream();

            // 暗号化するためのストリームを作成
            System.Security.Cryptography.CryptoStream cs =
                new System.Security.Cryptography.CryptoStream(
                    ms, encryptor,
                    System.Security.Cryptography.CryptoStreamMode.Write);

            // 暗号化するためのライター
            StreamWriter sw = new StreamWriter(cs);

            // データを暗号化するストリームに書き込む
            sw.Write(plainString);

            // ストリームを閉じる
            // (CryptoStream.FlushFinalBlock()が呼ばれる)
            sw.Close();
            // Closing the writer has already closed the CryptoStream, which wrote the final padded
            // block and closed ms; MemoryStream.ToArray still returns the data after the stream is
            // closed.
            cs.Close();

            // 暗号化されたデータを取得
            byte[] encrypted = ms.ToArray();
            ms.Close();

            return encrypted;
        }

        public virtual byte[] Decrypt(byte[] encryptedData)
        {
            // Must use the same Key and IV as the Encrypt call; with a wrong pair the padding
            // check normally throws CryptographicException when the last block is read.
            var decryptor = Algorithm.CreateDecryptor(this.Key, this.IV);

            // 暗号化されたデータストリーム
            MemoryStream ms = new MemoryStream(encryptedData);

            // 復号化するストリームを作成
            System.Security.Cryptography.CryptoStream cs =
                new System.Security.Cryptography.CryptoStream(
                    ms, decryptor,
                    System.Security.Cryptography.CryptoStreamMode.Read);

            // 分割されたデータが格納するリスト
            List<byte> plainList = new List<byte>();

            // 分割されたデータを一時的に格納する変数
            int plainBuff = 0;

            // 分割で取得したデータをリストに格納する
            do
            {
                // ReadByte returns -1 at end of stream; every other result is a value from 0 to
                // 255, which the cast keeps unchanged.
                plainBuff = cs.ReadByte();
                if (plainBuff != -1)
                {
                    // データがある場合は読み込んだデータを格納する
                    plainList.Add(((byte)plainBuff));
                }
            } while (plainBuff != -1);

            // Stream クローズ
            cs.Close();
            ms.Close();
            return plainList.ToArray();
        }

        public virtual string DecryptAsString(byte[] encryptedData)
        {
            var byteData = this.Decrypt(encryptedData);
            // Decodes as UTF-8, matching the StreamWriter default encoding that Encrypt writes
            // with, so a round trip returns the original string.
            return Encoding.UTF8.GetString(byteData);
        }

        public virtual string EncryptToBase64String(string plainString)
        {
            var encryptedData = this.Encrypt(plainString);
            // Base64FormattingOptions.None gives a single line with no inserted line breaks.
            return Convert.ToBase64String(encryptedData, Base64FormattingOptions.None);
        }

        public virtual string DecryptFromBase64String(string encryptedString)
        {
            // Throws FormatException when the input is not valid Base64.
            var encryptedData = Convert.FromBase64String(encryptedString);
            return this.DecryptAsString(encryptedData);
        }
    }
}
