/*
 * Reads an input path and an output path from the command line, writes two embedded assemblies
 * into the executable's folder, then decodes the input file into the output file. Main sets the
 * process exit code to 0 when all steps succeed; any exception, including a missing argument,
 * leaves it at -1 and only its message is written to Trace.
 */
using System;
using System.IO;

namespace RcfCodecFileDecoder
{
    internal class Program
    {
        static void Main(string[] args)
        {
            // Stays -1 unless Decode returns normally, because an exception skips the assignment
            // below.
            int exitcode = -1;
            try
            {
                Parameter param = GetParameter();
                exitcode = Decode(param);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex.Message);
            }
            Environment.ExitCode = exitcode;
        }

        /// <summary>
        /// ファイルのデコード処理
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        private static int Decode(Parameter parameter)
        {
            int exitcode = -1;
            exitcode = 2;
            // Extraction runs before decoding, so the library files are in the executable's folder
            // before DecodeFile calls into them.
            RcfCodecUtility.ExtractAssemblies(parameter.ExtractPath);
            exitcode = 3;
            RcfCodecUtility.DecodeFile(parameter.EncodeFilePath, parameter.DecodeFilePath);
            exitcode = 0;
            return exitcode;
        }

        /// <summary>
        /// コマンドラインを取得する
        /// 第1引数：モジュール名
        /// 第2引数：デコードするファイル
        /// 第3引数：デコード後のファイル
        /// </summary>
        /// <returns></returns>
        private static Parameter GetParameter()
        {
            // GetCommandLineArgs puts the executable path at index 0, unlike Main's args, so the
            // input path is at index 1 and the output path at index 2.
            string[] cmds = Environment.GetCommandLineArgs();
            System.Diagnostics.Trace.WriteLine("RcfCodecFileDecoder: CommandLineArgs");
            for (int i = 0; i < cmds.Length; i++)
            {
                System.Diagnostics.Trace.WriteLine(string.Format("  [{0}]{1}", i, cmds[i]));
            }

            Parameter param = new Parameter();

            // The assemblies are extracted next to the running executable, not to a user-given
            // folder.
            param.ExtractPath = Path.GetDirectoryName(cmds[0]);

            // For example, a call with only an input path gives a length of 2, which passes this
            // check but fails the next one.
            if(cmds.Length<2)
            //  0:何もなし  1:モジュール名のみ
            //  2:モジュール名+入力ファイル名
                throw new ArgumentException("入力パスがありません。");
            param.EncodeFilePath = cmds[1];
            if (cmds.Length < 3)
            //  0: 何もなし  1:モジュール名のみ
            //  2:モジュール名+入力ファイル
                throw new ArgumentException("出力パスがありません。");
            param.DecodeFilePath = cmds[2];

            return param;
        }

        private class Parameter
        {
            public string ExtractPath { get; set; }

            public string EncodeFilePath { get; set; }

            public string DecodeFilePath { get; set; }
        }
    }
}
