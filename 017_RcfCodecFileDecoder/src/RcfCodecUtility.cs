/*
 * Writes two resource byte arrays out as DLL files into a folder, and decodes an encoded file
 * through Rcf.Decode. Existing files with the same names are overwritten. DecodeFile logs a trace
 * line on failure and rethrows, so the caller still gets the original exception.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RcfCodecFileDecoder
{
    public class RcfCodecUtility
    {


        /// <summary>
        /// コードペインタ用のアセンブリを解凍する
        /// </summary>
        /// <param name="folderPath">出力フォルダ</param>
        public static void ExtractAssemblies(string folderPath)
        {
            //解凍するファイル一覧
            Dictionary<string, byte[]> filesDictionary = new Dictionary<string, byte[]>
            {
                {"Jaltavel.dll", global::RcfCodecFileDecoder.Properties.Resources.Jaltavel},
                {"Jaltavel.RcfCodec.dll", global::RcfCodecFileDecoder.Properties.Resources.Jaltavel_RcfCodec},
            };
            //ファイル解凍
            foreach (KeyValuePair<string, byte[]> data in filesDictionary)
            {
                // The file name is the dictionary key, so the DLLs keep fixed names in the target
                // folder.
                string outputPath = Path.Combine(folderPath, data.Key);
                // If one write throws, the loop stops and any DLL already written stays on disk.
                File.WriteAllBytes(outputPath, data.Value);
            }
        }

        /// <summary>
        /// ファイルのデコード
        /// </summary>
        /// <param name="inputFile">入力ファイルのフルパス</param>
        /// <param name="outputFile">出力ファイルのフルパス</param>
        public static void DecodeFile(string inputFile, string outputFile)
        {
            try
            {
                Byte[] content;
                String mimetype;
                // The MIME type is returned but never used; only the decoded bytes are saved.
                Jaltavel.RcfCodec.Rcf.Decode(inputFile, out content, out mimetype);
                File.WriteAllBytes(outputFile, content);
            }
            catch (Exception)
            {
                System.Diagnostics.Trace.WriteLine("RcfCodecUtility: DecodeFile() 例外が発生しました。");
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }
    }
}
