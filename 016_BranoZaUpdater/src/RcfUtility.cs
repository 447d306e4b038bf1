/*
 * Reads an XML settings file either as plain text or, when only a variant with a trailing "c"
 * exists, by running an embedded helper executable that decodes it. Initialize writes that
 * executable into a fixed folder under the temp path and must run before any decoding, because
 * Decode and LoadRcfAsXmlDocument use the folder and executable paths it sets. Encoded input is
 * copied into that folder, decoded by the helper into a randomly named file, parsed, and then both
 * temporary files are deleted. Terminate, which the finalizer also calls, removes the whole folder
 * and clears the extracted flag.
 */
using System;
using System.IO;
using System.Xml;
using System.Diagnostics;

namespace BranoZa_Updater
{
    public class RcfUtility
    {
        private const string ModuleFolderName = "RcfUtility";

        private bool _isExtracted;

        private string _tempModuleFolderPath;
        private string _rcfCodecFileDecoderPath;

        ~RcfUtility()
        {
            this.Terminate();
        }

        public void Initialize()
        {
            // Repeat calls return early while the flag is set; Terminate clears it, so a later
            // call writes the executable again.
            if (_isExtracted)
            {
                return;
            }

            // 一時ディレクトリにモジュール格納用フォルダを作成.
            _tempModuleFolderPath = Path.Combine(Path.GetTempPath(), RcfUtility.ModuleFolderName);
            Directory.CreateDirectory(_tempModuleFolderPath);

            // モジュールを格納用フォルダに作成する.
            string modulePath = Path.Combine(_tempModuleFolderPath, "RcfCodecFileDecoder.exe");
			byte[] module = RcfUtilities.RcfUtilityResource.RcfCodecFileDecoder;
            // WriteAllBytes overwrites any file of the same name already in the folder.
            File.WriteAllBytes(modulePath, module);
            _rcfCodecFileDecoderPath = modulePath;

            _isExtracted = true;
        }

        public void Terminate()
        {
            // Nothing is removed if Initialize never ran or the folder is already gone, and in
            // that case the flag is left unchanged.
            if (String.IsNullOrEmpty(_tempModuleFolderPath) || !Directory.Exists(_tempModuleFolderPath))
            {
                return;
            }

            // 一時フォルダ削除.
            try
            {
                Directory.Delete(_tempModuleFolderPath, true);
            }
            catch (Exception e)
            {
                Trace.WriteLine("RcfUtility: モジュール削除中に例外が発生しました。");
                Trace.WriteLine(e.Message);
            }

            // The flag is cleared even when the deletion failed and was only traced.
            _isExtracted = false;
        }

        public XmlDocument LoadRcfOrPlain(string settingFilePath)
        {
            // The plain file wins when both exist: "a.xml" is read directly, and "a.xmlc" is read
            // only when "a.xml" is absent.
            if (File.Exists(settingFilePath))
            {
                // Plainテキスト用: 読み込み.
                XmlDocument doc = new XmlDocument();
                // With no resolver, external DTDs and entities referenced by the file are not
                // fetched.
                doc.XmlResolver = null;
                doc.Load(settingFilePath);

                return doc;
            }

            string encryptedSettingFilePath = settingFilePath + "c";
            if (File.Exists(encryptedSettingFilePath))
            {
                // 暗号化テキスト用: 読み込み.
                XmlDocument doc = LoadRcfAsXmlDocument(encryptedSettingFilePath);

                return doc;
            }

            // Null, not an exception, signals that neither file exists.
            return null;
        }

        private XmlDocument LoadRcfAsXmlDocument(string encPath)
        {
            XmlDocument doc = null;

            // 処理中に元ファイルが書き換えられても影響を受けないよう、
            // 一時フォルダにコピーしたものを利用する。
            string copiedEncPath = Path.Combine(_tempModuleFolderPath, Path.GetFileName(encPath));
            // A leftover copy of the same name is overwritten.
            File.Copy(encPath, copiedEncPath, true);

            // 書き換えられても問題の無い一時ディレクトリにデコード後ファイルを作成する.
            string DecPath = Path.Combine(_tempModuleFolderPath, Path.GetRandomFileName());

            try
            {
                // デコードして一時フォルダに保存(一時ファイルとして仮置き)する.
                Decode(copiedEncPath, DecPath);

                doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(DecPath);
            }
            catch (Exception)
            {
                Trace.WriteLine("RcfUtility: デコード中に例外が発生しました。");

                // The exception is rethrown after tracing, and the finally block still deletes
                // both temporary files.
                throw;
            }
            finally
            {
                // ファイルの削除(エラーが起きても無視する.)
                this.DeleteFile(copiedEncPath);
                this.DeleteFile(DecPath);
            }

            return doc;
        }

        public void Decode(string encPath, string decPath)
        {
            string Args = "";
            // Each path is wrapped in double quotes so that a path containing spaces stays a
            // single argument.
            Args += string.Format("\"{0}\" ", encPath);
            Args += string.Format("\"{0}\" ", decPath);

            ProcessStartInfo ps = new ProcessStartInfo()
            {
                FileName = this._rcfCodecFileDecoderPath,
                Arguments = Args,
                ErrorDialog = false,
                WindowStyle = ProcessWindowStyle.Hidden
            };

            Process rcfCodecFileDecoder = Process.Start(ps);
            // This call only waits for the helper to exit; its exit code is not read here.
            rcfCodecFileDecoder.WaitForExit();
        }

        private bool DeleteFile(string path)
        {
            try
            {
                File.Delete(path);
                return true;
            }
            catch (Exception)
            {
                // Failures are swallowed and reported only through the return value, which the
                // callers in this class ignore.
                return false;
            }
        }
    }
}
