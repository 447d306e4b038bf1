/*
 * Reads and writes files whose entire content is encrypted. A write encrypts the bytes in memory,
 * turning text into UTF-8 first, and then writes the file in one call. A read loads the whole file
 * and decrypts it. Each encryption or decryption uses its own OnsCryptor and disposes it right
 * after, so instances share no crypto state. Static helpers wrap a one-off instance per path, and
 * two more add or strip a one-character suffix that marks encrypted file names.
 */
using System.IO;
using System.Text;

namespace BranoZa.Cryptography
{
    public class OnsCryptoFile
    {
        const char EncryptedFileSuffix = 'e';

        /// <summary>
        /// Set once in the constructor and used by Name and by every read and write.
        /// </summary>
        string OriginalPath;

        /// <summary>
        /// The terminal's registry string that the crypto component keeps for the program.
        /// </summary>
        public static string RegistryString { get; set; } = string.Empty;

        public OnsCryptoFile(string path)
        {
            OriginalPath = path;
        }

        public string Name
        {
            get
            {
                var name = Path.GetFileName(OriginalPath);
                return name;
            }
        }

        /// <summary>
        /// Encryption finishes before the file is touched, so an exception there leaves the
        /// existing file as it was. A successful call replaces the whole file.
        /// </summary>
        public void WriteAllBytes(byte[] data)
        {
            var encData = Encrypt(data);
            WriteFile(OriginalPath, encData);
        }

        /// <summary>
        /// writes a string to a file and encrypts its contents
        /// </summary>
        /// <param name="text"></param>
        public void WriteAllText(string text)
        {
            var buffer = Encoding.UTF8.GetBytes(text);
            WriteAllBytes(buffer);
        }

        public byte[] ReadAllBytes()
        {
            var buffer = ReadFile(OriginalPath);
            buffer = Decrypt(buffer);
            return buffer;
        }

        public string ReadAllText()
        {
            var buffer = ReadAllBytes();
            // StreamReader honours a byte-order mark and otherwise decodes as UTF-8, which matches
            // what WriteAllText writes.
            using (var ms = new MemoryStream(buffer))
            using (var sr = new StreamReader(ms))
            {
                var text = sr.ReadToEnd();
                return text;
            }
        }

        byte[] ReadFile(string path)
        {
             var buffer = File.ReadAllBytes(OriginalPath);
             return buffer;
        }

        void WriteFile(string path, byte[] encData)
        {
            File.WriteAllBytes(path, encData);
        }

        byte[] Decrypt(byte[] buffer)
        {
            // A fresh cryptor is created for each call, and disposing it calls Clear on its
            // algorithm.
            using (var cryptor = new OnsCryptor())
            {
                buffer = cryptor.Decrypt(buffer);
                return buffer;
            }
        }

        byte[] Encrypt(byte[] buffer)
        {
            using (var cryptor = new OnsCryptor())
            {
                buffer = cryptor.Encrypt(buffer);
                return buffer;
            }
        }

        public static void WriteAllText(string path, string contents)
        {
            var file = new OnsCryptoFile(path);
            file.WriteAllText(contents);
        }

        public static void WriteAllBytes(string path, byte[] buffer)
        {
            var file = new OnsCryptoFile(path);
            file.WriteAllBytes(buffer);
        }

        public static string ReadAllText(string path)
        {
            var file = new OnsCryptoFile(path);
            var sr = file.ReadAllText();
            return sr;
        }

        public static byte[] ReadAllBytes(string path)
        {
            var file = new OnsCryptoFile(path);
            var sr = file.ReadAllBytes();
            return sr;
        }

        public static string AddExtensionSuffix(string path)
        {
            // Example: "settings.xml" becomes "settings.xmle".
            path = path + EncryptedFileSuffix;
            return path;
        }

        public static string RemoveExtensionSuffix(string path)
        {
            // The path must be non-empty or the indexing throws. Only one trailing suffix
            // character is removed: "settings.xmle" becomes "settings.xml". A path that does not
            // end in the suffix comes back unchanged.
            var ch = path[path.Length - 1];
            if (ch == EncryptedFileSuffix)
                path = path.Substring(0, path.Length - 1);

            return path;
        }
    }
}
