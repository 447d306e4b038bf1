/*
 * Specializes CryptographicTool with a fixed built-in key and an IV derived from a caller string.
 * Static helpers create a tool, encrypt or decrypt one Base64 string, and dispose the tool again.
 * The constructor calls Initialize first so the provider exists, then overwrites the generated Key
 * and IV.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace BranoZa.Components.Core.Cryptography
{
    public class SimpleCryptoTool : CryptographicTool
    {
        public SimpleCryptoTool(string ivString)
        {
            this.Initialize();
            // Replaces the provider's generated key; subclasses can supply another by overriding
            // CreateKey.
            this.Key = this.CreateKey();
            this.IV = this.CreateIV(ivString);
        }

        protected virtual byte[] CreateKey()
        {
            byte[] bytes = new byte[]
            {
                1,   2,   3,   4,
                5,   6,   7,   8
            };

            return bytes;
        }

        /// <summary>
        /// Always returns 8 bytes, the DES block size. Bytes start as the first eight characters of
        /// the built-in default string, so that string needs at least eight characters. The first
        /// min(8, ivString.Length) bytes then take the low byte of each ivString character; e.g.
        /// "abc" replaces bytes 0 to 2 and keeps 3 to 7. A null or empty ivString keeps the
        /// default.
        /// </summary>
        protected virtual byte[] CreateIV(string ivString)
        {
            byte[]  bytes = new byte[8];
            string defaultString = "Sample Vendor Ltd";

            // Initialize with default string
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)defaultString[i];
            }

            // Override if ivString is set
            if (string.IsNullOrEmpty(ivString) == false)
            {
                int length = Math.Min(bytes.Length, ivString.Length);

                for (int i = 0; i < length; i++)
                {
                    bytes[i] = (byte)ivString[i];
                }
            }

            return bytes;
        }

        public static string Encrypt(string iv, string plainString)
        {
            try 
            {
                using (var cryptoTool = new SimpleCryptoTool(iv))
                {
                    return cryptoTool.EncryptToBase64String(plainString);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("暗号化中に例外が発生しました。");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                // The failure is traced and then rethrown unchanged.
                throw;
            }
        }

        public static string Decrypt(string iv, string encryptedString)
        {
            try
            {
                using (var cryptoTool = new SimpleCryptoTool(iv))
                {
                    return cryptoTool.DecryptFromBase64String(encryptedString);
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("復号化中に例外が発生しました。");
                System.Diagnostics.Trace.WriteLine(ex.Message);
                throw;
            }
        }

        /// <summary>
        /// Returns null instead of throwing when raiseException is false; the inner Decrypt has
        /// already traced the error.
        /// </summary>
        public static string Decrypt(string iv, string encryptedString, bool raiseException)
        {
            try 
            {
                return SimpleCryptoTool.Decrypt(iv, encryptedString);
            }
            catch (Exception)
            {
                if (raiseException)
                {
                    throw;
                }

                return null;
            }
        }
    }
}
