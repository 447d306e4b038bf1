/*
 * Encrypts and decrypts byte arrays with AES, using a key and IV built in code when the instance
 * is created. Because of that, every instance gives the same ciphertext for the same input and can
 * decrypt what any other instance produced. Encrypt and Decrypt each create a new transform from
 * the stored algorithm. Dispose clears and drops the algorithm, after which both methods throw
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BranoZa.Cryptography
{
    public class OnsCryptor : IDisposable
    {
        SymmetricAlgorithm algorithm;
        public OnsCryptor()
        {
            algorithm = CreateAlgorithm();
        }

        byte[] Key
        {
            get { return algorithm.Key; }
        }

        byte[] IV
        {
            get { return algorithm.IV; }
        }

        SymmetricAlgorithm CreateAlgorithm()
        {
            var alg = new AesManaged();
            var key =
                new byte[] 
                {
                    0,
                    0,
                    0,
                    0,
                    0,
                    0,
                    0,
                    0
                };
            // Repeating the 8-byte array four times gives a 32-byte key, the AES-256 size. A
            // length other than 16, 24 or 32 bytes would make the Key setter throw.
            List<byte> keyByteList = new List<byte>();
            keyByteList.AddRange(key);
            keyByteList.AddRange(key);
            keyByteList.AddRange(key);
            keyByteList.AddRange(key);
            alg.Key = keyByteList.ToArray();

            byte[] iv;
            {
                // Two 8-byte UTF-8 parts, the second reversed, are joined into the 16-byte IV that
                // the AES block size requires.
                var ivOns = Encoding.UTF8.GetBytes("IVPART01");
                var ivSecond = Encoding.UTF8.GetBytes("IVPART02").Reverse().ToArray();

                List<byte> ivList = new List<byte>();
                ivList.AddRange(ivOns);
                ivList.AddRange(ivSecond);
                iv = ivList.ToArray();
            }
            alg.IV = iv;

            return alg;
        }

        public void Dispose()
        {
            if (algorithm != null)
            {
                algorithm.Clear();
                algorithm = null;
            }
        }

        public byte[] Encrypt(byte[] plainData)
        {
            using (var encryptor = algorithm.CreateEncryptor(Key, IV))
            {
                var ms = new MemoryStream();
                var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write);
                cs.Write(plainData, 0, plainData.Length);
                // Closing the CryptoStream writes the final padded block, and ToArray still works
                // on the closed MemoryStream. With the default PKCS7 padding, a 5-byte input
                // yields 16 bytes and a 16-byte input yields 32.
                cs.Close();
                var buf2 = ms.ToArray();
                ms.Close();
                return buf2;
            }
        }

        public byte[] Decrypt(byte[] encryptedData)
        {
            using (var decryptor = algorithm.CreateDecryptor(Key, IV))
            {
                var ms = new MemoryStream(encryptedData);
                var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Read);
                var bufList = new List<byte>();
                int readByte = 0;
                // Reads one byte at a time until ReadByte returns -1. The stream strips the
                // padding, so the result has the original plaintext length. Data that was
                // truncated or encrypted under another key usually fails the padding check and
                // throws CryptographicException.
                do
                {
                    readByte = cs.ReadByte();
                    if (readByte != -1)
                    {
                        bufList.Add((byte)readByte);
                    }
                } while (readByte != -1);

                var rec = bufList.ToArray();
                cs.Close();
                ms.Close();
                return rec;
            }
        }
    
    }
}
