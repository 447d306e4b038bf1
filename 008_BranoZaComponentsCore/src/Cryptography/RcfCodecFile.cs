/*
 * Stores files in the Rcf encoded form of the Jaltavel.RcfCodec library. The encoded copy sits
 * beside the plain path with a "c" appended, so "settings.xml" is saved as "settings.xmlc". Save
 * overloads turn text, XML documents or serialized objects into bytes, encode them and write the
 * suffixed file. The Load methods read that file back, and LoadRcfOrPlain prefers the encoded file
 * and falls back to the plain one. Encode and Decode go through a temporary file, since the
 * library calls take a path, and they delete it afterwards.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Jaltavel.RcfCodec;

namespace BranoZa.Components.Core.Cryptography
{
    public static class RcfCodecFile
    {
        public static string ReadAllText(string path)
        {
            var codedBytes = RcfCodecFile.ReadAllBytes(path);
            return Encoding.UTF8.GetString(codedBytes);
        }

        /// <summary>
        /// Decodes the file at path exactly as given; unlike LoadAsBytes, it adds no suffix.
        /// </summary>
        public static byte[] ReadAllBytes(string path)
        {
            return RcfCodecFile.Decode(File.ReadAllBytes(path));
        }

        public static void Save(string plainFilePath, byte[] bytes)
        {
            var codedFilePath = RcfCodecFile.AddExtensionSuffix(plainFilePath);
            // The plain path, not the suffixed one, goes to Encode, which names its temporary file
            // after it.
            var newBytes = RcfCodecFile.Encode(plainFilePath, bytes);
            File.WriteAllBytes(codedFilePath, newBytes);
        }

        public static byte[] LoadAsBytes(string plainFilePath)
        {
            return RcfCodecFile.ReadAllBytes(RcfCodecFile.AddExtensionSuffix(plainFilePath));
        }

        public static void Save(string plainFilePath, string contents)
        {
            var contentsBytes = Encoding.UTF8.GetBytes(contents);
            Save(plainFilePath, contentsBytes);
        }

        public static string LoadAsText(string plainFilePath)
        {
            var rawData = RcfCodecFile.LoadAsBytes(plainFilePath);
            return Encoding.UTF8.GetString(rawData);
        }

        public static void Save(string plainFilePath, XmlDocument document)
        {
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                // Saving leaves the stream positioned at its end; ReadAll rewinds to 0 before
                // copying.
                document.Save(stream);
                bytes = RcfCodecFile.ReadAll(stream);
            }
            RcfCodecFile.Save(plainFilePath, bytes);
        }

        public static XmlDocument LoadAsXmlDocument(string plainFilePath)
        {
            var doc = new XmlDocument();
            using (var stream = new MemoryStream(RcfCodecFile.LoadAsBytes(plainFilePath)))
            {
                doc.Load(stream);
            }
            return doc;
        }

        public static XmlDocument LoadRcfOrPlain(string plainFilePath)
        {
            XmlDocument result;

            // When both files exist, the encoded copy wins; when neither exists, null is returned.
            if (File.Exists(RcfCodecFile.AddExtensionSuffix(plainFilePath)))
            {
                result = RcfCodecFile.LoadAsXmlDocument(plainFilePath);
            }
            else if (File.Exists(plainFilePath))
            {
                result = new XmlDocument();
                // The plain fallback is parsed straight from disk with no decoding.
                result.Load(plainFilePath);
            }
            else
            {
                result = null;
            }

            return result;
        }

        public static void Save<T>(string plainFilePath, T o)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            RcfCodecFile.Save(plainFilePath, serializer, o);
        }

        public static void Save(string plainFilePath, XmlSerializer serializer, object o)
        {
            byte[] bytes;
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, o);
                bytes = RcfCodecFile.ReadAll(stream);
            }

            RcfCodecFile.Save(plainFilePath, bytes);
        }

        public static T LoadRcfOrPlain<T>(string plainFilePath) where T : class
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            return LoadRcfOrPlain<T>(plainFilePath, serializer);
        }

        public static T LoadRcfOrPlain<T>(string plainFilePath, XmlSerializer serializer) where T : class
        {
            // Stays null when neither file exists, or when the deserialized object is not a T.
            T result = default(T);

            byte[] bytes;
            var cryptFilePath = RcfCodecFile.AddExtensionSuffix(plainFilePath);
            if (File.Exists(cryptFilePath))
            {
                bytes = RcfCodecFile.ReadAllBytes(cryptFilePath);
            }
            else if (File.Exists(plainFilePath))
            {
                bytes = File.ReadAllBytes(plainFilePath);
            }
            else
            {
                bytes = null;
            }

            if (bytes != null)
            {
                using (var stream = new MemoryStream(bytes))
                {
                    result = serializer.Deserialize(stream) as T;
                }
            }

            return result;
        }

        /// <summary>
        /// Writes bytes to a temporary file named after filename, lets Rcf.Encode return a stream
        /// for it, and copies that whole stream into an array.
        /// </summary>
        public static byte[] Encode(string filename, byte[] bytes)
        {
            FileInfo file = null;

            try
            {
                file = RcfCodecFile.CreateTempFile(filename, bytes);

                using (Stream resultStream = Rcf.Encode(file.FullName))
                {
                    byte[] resultBytes = new byte[resultStream.Length];
                    // Rewinds first, so the read starts at 0 whatever position the returned stream
                    // has.
                    resultStream.Seek(0, SeekOrigin.Begin);
                    resultStream.Read(resultBytes, 0, (int)resultStream.Length);

                    return resultBytes;
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Deleting the temporary file is best effort: a failure here is swallowed, so it
                // cannot replace the result or the exception already in flight.
                try
                {
                    if (file != null)
                    {
                        file.Delete();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public static byte[] Decode(byte[] bytes)
        {
            FileInfo file = null;

            try
            {
                // The encoded input carries no name here, so a random file name is used.
                file = RcfCodecFile.CreateTempFile(bytes);

                byte[] outputBytes;
                string fileName;
                // The decoder also reports a file name, which this method ignores.
                Rcf.Decode(file.FullName, out outputBytes, out fileName);

                return outputBytes;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                try
                {
                    if (file != null)
                    {
                        file.Delete();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private static FileInfo CreateTempFile(byte[] bytes)
        {
            return CreateTempFile(Path.GetRandomFileName(), bytes);
        }

        private static FileInfo CreateTempFile(string filename, byte[] bytes)
        {
            var tempFolder = Path.GetTempPath();
            // Only the last path segment is kept, so the file always lands directly in the temp
            // folder, e.g. "dir\\a.xml" becomes "<temp>\\a.xml".
            var realName = Path.GetFileName(filename);
            var path = Path.Combine(tempFolder, realName);

            // Overwrites any existing temporary file with the same name.
            File.WriteAllBytes(path, bytes);

            return new FileInfo(path);
        }

        public static string AddExtensionSuffix(string path)
        {
            path += "c";
            return path;
        }

        public static string RemoveExtensionSuffix(string path)
        {
            // Checks only the last character and strips one trailing "c", e.g. "a.xmlc" becomes
            // "a.xml". A path that does not end in "c" is returned unchanged, and null passes
            // through.
            if (path != null && path.EndsWith("c", StringComparison.Ordinal))
            {
                path = path.Substring(0, path.Length - 1);
            }
            return path;
        }

        public static byte[] ReadAll(Stream stream)
        {
            // Copies from position 0 whatever the current position is, and leaves the position
            // wherever the read ends.
            var bytes = new byte[stream.Length];
            stream.Position = 0;
            stream.Read(bytes, 0, (int)stream.Length);

            return bytes;
        }

        /// <summary>
        /// 平文で保存されたファイルをエンコードされたファイルに変換し、
        /// 元のファイルは削除します。
        /// </summary>
        /// <param name="plainFilePath">
        /// 変換する平文で保存されたファイルのファイルパス。
        /// </param>
        public static void MigrateToRcf(string plainFilePath)
        {
            // Does nothing when the plain file does not exist.
            if (File.Exists(plainFilePath) == false)
            {
                return;
            }

            try
            {
                var cryptFilePath = RcfCodecFile.AddExtensionSuffix(plainFilePath);
                var plainBytes = File.ReadAllBytes(plainFilePath);
                var cryptBytes = RcfCodecFile.Encode(plainFilePath, plainBytes);
                File.WriteAllBytes(cryptFilePath, cryptBytes);
            }
            catch (Exception ex)
            {
                // On any failure the error is traced and the method returns, so the plain file is
                // left in place.
                Trace.WriteLine(ex.Message);
                return;
            }

            // Runs only after the encoded file has been written; DeleteFile ignores a failed
            // delete.
            RcfCodecFile.DeleteFile(plainFilePath);
        }

        /// <summary>
        /// Returns true only if the file existed and was deleted; any exception yields false.
        /// </summary>
        public static bool DeleteFile(string path)
        {
            try
            {
                if (File.Exists(path) == true)
                {
                    File.Delete(path);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
