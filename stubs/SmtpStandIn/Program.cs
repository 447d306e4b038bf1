// Stands in for the mail server that event mail sends through: netDumbster's fake SMTP server
// (EHLO, AUTH, MAIL, RCPT, DATA, QUIT) on 127.0.0.1, with each mail it receives kept as a file
// <mail-dir>/<n>.txt (sender, recipients, decoded subject and body) and announced on stdout as
// "mail <file>".
//
//   mono SmtpStandIn.exe --port N [--mail-dir DIR]   (DIR defaults to ./mail)
//   prints "smtp N" and "ready"; ends on "quit" or the end of stdin.
using System;
using System.IO;
using System.Linq;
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
            count = Directory.GetFiles(mailDir, "*.txt").Length;

            using (var server = Configuration.Configure().WithAddress(System.Net.IPAddress.Loopback).WithPort(port).Build())
            {
                server.MessageReceived += (sender, e) =>
                {
                    var message = e.Message;
                    string file = Path.Combine(mailDir, Interlocked.Increment(ref count) + ".txt");
                    File.WriteAllText(file, "From: " + message.FromAddress + "\nTo: " + string.Join(", ", message.ToAddresses.Select(a => a.ToString()))
                        + "\nSubject: " + message.Subject + "\n\n" + string.Concat(message.MessageParts.Select(p => p.BodyData)));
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
