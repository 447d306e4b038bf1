// Stands in for the mail server that event mail sends through: netDumbster's fake SMTP server
// (EHLO, AUTH, MAIL, RCPT, DATA, QUIT) on 127.0.0.1, with each mail it receives kept as a file
// <mail-dir>/<n>.eml (the message as sent) and announced on stdout as "mail <file>".
//
//   mono SmtpStandIn.exe --port N [--mail-dir DIR]   (DIR defaults to ./mail)
//   prints "smtp N" and "ready"; ends on "quit" or the end of stdin.
using System;
using System.IO;
using System.Threading;
using netDumbster.smtp;

namespace SmtpStandIn
{
    internal class Program
    {
        private static int count;

        private static int Main(string[] args)
        {
            int port = 25;
            string mailDir = "mail";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--mail-dir") mailDir = args[i + 1];
            }
            Directory.CreateDirectory(mailDir);
            count = Directory.GetFiles(mailDir, "*.eml").Length;

            using (var server = Configuration.Configure().WithAddress(System.Net.IPAddress.Loopback).WithPort(port).Build())
            {
                server.MessageReceived += (sender, e) =>
                {
                    string file = Path.Combine(mailDir, Interlocked.Increment(ref count) + ".eml");
                    File.WriteAllText(file, e.Message.Data);
                    Console.WriteLine("mail " + Path.GetFullPath(file));
                };
                Console.WriteLine("smtp " + port);
                Console.WriteLine("ready");
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                }
            }
            return 0;
        }
    }
}
