// Stands in for a networked printer: answers an SNMP GET (UDP) of the status summary OID with the
// summary text "MDL:..;VER:..;SN:..;FMI:..;STATUS:<hex>;INK:<hex>;" and serves the TCP service
// port (one-byte commands: 0x02 summary, 0x10 system status, 0x20 last event number, 0x21 + first
// + last event number, 4 bytes each, most significant first, for the event log; each answered by one frame: channel, length (2 bytes),
// data, checksum). PrinterStandIn.fmi describes it; PrinterStandInInk.fmi describes it run as model
// SP-2, an ink printer whose STATUS also tells its ink. Its state is changed by lines on stdin.
//
//   mono PrinterStandIn.exe [--snmp-port N] [--tcp-port N] [--model M] [--serial S] [--version V]
//                           [--fmi V] [--address A]   (the description version, default 1.00; a loopback
//                           address such as 127.0.0.5 to listen on, default 127.0.0.1)
//   (port 0 picks a free port; the ports in use are printed as "snmp N" and "tcp N", then "ready")
//   stdin: printing on|off   error <code>   ink <C|M|Y|K> <level>   event <id> [hex payload]   quit
//   each line is answered by "ok" or "error <reason>".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PrinterStandIn
{
    internal class Program
    {
        private const string SummaryOid = "1.3.6.1.4.1.1229.2.2.2.1.24.1";
        private static readonly DateTime BaseTime = new DateTime(2000, 1, 1);

        private static readonly object sync = new object();
        private static string model = "SP-1", serial = "SI000123", version = "1.20", fmi = "1.00";
        private static bool printing;
        private static byte errorCode;
        private static readonly byte[] ink = { 100, 100, 100, 100 };
        private static readonly List<byte[]> events = new List<byte[]>();

        private static int Main(string[] args)
        {
            int snmpPort = 161, tcpPort = 9280;
            IPAddress address = IPAddress.Loopback;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--snmp-port": snmpPort = int.Parse(args[i + 1]); break;
                    case "--tcp-port": tcpPort = int.Parse(args[i + 1]); break;
                    case "--model": model = args[i + 1]; break;
                    case "--serial": serial = args[i + 1]; break;
                    case "--version": version = args[i + 1]; break;
                    case "--fmi": fmi = args[i + 1]; break;
                    case "--address": address = IPAddress.Parse(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            var udp = new UdpClient(new IPEndPoint(address, snmpPort));
            var tcp = new TcpListener(address, tcpPort);
            tcp.Start();
            Console.WriteLine("snmp " + ((IPEndPoint)udp.Client.LocalEndPoint).Port);
            Console.WriteLine("tcp " + ((IPEndPoint)tcp.LocalEndpoint).Port);
            Console.WriteLine("ready");
            Console.Out.Flush();
            new Thread(() => ServeSnmp(udp)) { IsBackground = true }.Start();
            new Thread(() => ServeTcp(tcp)) { IsBackground = true }.Start();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                try
                {
                    Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
                    Console.WriteLine("ok");
                }
                catch (Exception e)
                {
                    Console.WriteLine("error " + e.Message);
                }
                Console.Out.Flush();
            }
            return 0;
        }

        private static void Command(string[] words)
        {
            lock (sync)
            {
                switch (words[0])
                {
                    case "printing":
                        printing = words[1] == "on";
                        break;
                    case "error":
                        errorCode = byte.Parse(words[1]);
                        break;
                    case "ink":
                        ink["CMYK".IndexOf(words[1], StringComparison.Ordinal)] = byte.Parse(words[2]);
                        break;
                    case "event":
                        byte[] payload = words.Length > 2 ? Hex(words[2]) : new byte[0];
                        var record = new List<byte>();
                        // Number, time and event ID, most significant byte first.
                        record.AddRange(BigEndian((uint)events.Count + 1, 4));
                        record.AddRange(BigEndian((uint)(DateTime.Now - BaseTime).TotalSeconds, 4));
                        record.AddRange(BigEndian(Convert.ToUInt16(words[1], 16), 2));
                        // Lengths above 127 take two bytes, the first with its high bit set.
                        if (payload.Length > 0x7F)
                            record.AddRange(new[] { (byte)(0x80 | (payload.Length >> 8)), (byte)payload.Length });
                        else
                            record.Add((byte)payload.Length);
                        record.AddRange(payload);
                        events.Add(record.ToArray());
                        break;
                    default:
                        throw new ArgumentException("unknown command " + words[0]);
                }
            }
        }

        private static string StatusTables()
        {
            lock (sync)
            {
                // Bit 0 is the most significant bit, as Jaltavel's parsers count bits: printing, error, ready.
                byte flags = (byte)((printing ? 0x80 : 0) | (errorCode != 0 ? 0x40 : 0) | (!printing && errorCode == 0 ? 0x20 : 0));
                // Then the ink status the .fmi's InkStatus port reads: status version 0, the ink codes
                // (C M Y K), each slot holding ink, a capacity of 100 and the level as 16-bit values.
                string inkStatus = "00" + "01020300" + "01010101" + string.Concat(ink.Select(b => "0064")) + string.Concat(ink.Select(b => b.ToString("X4")));
                return string.Format("STATUS:{0:X2}{1:X2}{3};INK:{2};", flags, errorCode, string.Concat(ink.Select(b => b.ToString("X2"))), inkStatus);
            }
        }

        private static string Summary()
        {
            return string.Format("MDL:{0};VER:{1};SN:{2};FMI:{3};{4}", model, version, serial, fmi, StatusTables());
        }

        // ---- TCP service port ----

        private static void ServeTcp(TcpListener listener)
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => ServeClient(client)) { IsBackground = true }.Start();
            }
        }

        private static void ServeClient(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    int code;
                    while ((code = stream.ReadByte()) >= 0)
                    {
                        byte[] data = null;
                        switch (code)
                        {
                            case 0x02: data = Encoding.UTF8.GetBytes(Summary()); break;
                            case 0x10: data = Encoding.UTF8.GetBytes(StatusTables()); break;
                            case 0x20: lock (sync) data = BigEndian((uint)events.Count, 4); break;
                            case 0x21:
                                byte[] range = ReadExactly(stream, 8);
                                uint first = ToUInt32(range, 0), last = ToUInt32(range, 4);
                                lock (sync)
                                    data = events.Where((r, i) => i + 1 >= first && i + 1 <= last).SelectMany(r => r).ToArray();
                                break;
                        }
                        if (data != null)
                        {
                            byte[] frame = Frame((byte)code, data);
                            stream.Write(frame, 0, frame.Length);
                        }
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        private static byte[] Frame(byte channel, byte[] data)
        {
            var frame = new List<byte> { channel, (byte)(data.Length >> 8), (byte)data.Length };
            frame.AddRange(data);
            byte sum = 0;
            foreach (byte b in frame)
                sum += b;
            frame.Add((byte)(0xFF - sum));
            return frame.ToArray();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            byte[] buffer = new byte[count];
            for (int read = 0, n; read < count; read += n)
                if ((n = stream.Read(buffer, read, count - read)) <= 0)
                    throw new IOException("closed");
            return buffer;
        }

        // ---- SNMP ----

        private static void ServeSnmp(UdpClient udp)
        {
            byte[] summaryOid = EncodeOid(SummaryOid);
            while (true)
            {
                IPEndPoint from = null;
                byte[] request = udp.Receive(ref from);
                try
                {
                    byte[] reply = AnswerGet(request, summaryOid);
                    if (reply != null)
                        udp.Send(reply, reply.Length, from);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("snmp: " + e.Message);
                }
            }
        }

        /// <summary>
        /// GetRequest -> GetResponse with the summary as OCTET STRING, or noSuchName (2) for any
        /// other OID. Other PDUs get no answer.
        /// </summary>
        private static byte[] AnswerGet(byte[] request, byte[] summaryOid)
        {
            int pos = 0;
            Expect(request, ref pos, 0x30);
            byte[] versionTlv = Element(request, ref pos);
            byte[] communityTlv = Element(request, ref pos);
            if (request[pos] != 0xA0)
                return null;
            Expect(request, ref pos, 0xA0);
            byte[] idTlv = Element(request, ref pos);
            Element(request, ref pos);
            Element(request, ref pos);
            Expect(request, ref pos, 0x30);
            Expect(request, ref pos, 0x30);
            int oidStart = pos;
            int oidLength = Expect(request, ref pos, 0x06);
            byte[] oid = request.Skip(pos).Take(oidLength).ToArray();
            byte[] oidTlv = request.Skip(oidStart).Take(pos + oidLength - oidStart).ToArray();

            bool known = oid.SequenceEqual(summaryOid);
            byte[] value = known ? Tlv(0x04, Encoding.UTF8.GetBytes(Summary())) : Tlv(0x05);
            return Tlv(0x30, versionTlv, communityTlv,
                Tlv(0xA2, idTlv, Tlv(0x02, new byte[] { (byte)(known ? 0 : 2) }), Tlv(0x02, new byte[] { (byte)(known ? 0 : 1) }),
                    Tlv(0x30, Tlv(0x30, oidTlv, value))));
        }

        private static int Expect(byte[] data, ref int pos, byte tag)
        {
            if (data[pos] != tag)
                throw new FormatException(string.Format("tag {0:X2} where {1:X2} was expected", data[pos], tag));
            pos++;
            int length = data[pos++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | data[pos++];
            }
            return length;
        }

        private static byte[] Element(byte[] data, ref int pos)
        {
            int start = pos;
            int length = Expect(data, ref pos, data[pos]);
            pos += length;
            return data.Skip(start).Take(pos - start).ToArray();
        }

        private static byte[] Tlv(byte tag, params byte[][] parts)
        {
            var content = parts.SelectMany(p => p).ToArray();
            var result = new List<byte> { tag };
            if (content.Length < 0x80)
                result.Add((byte)content.Length);
            else
                result.AddRange(new[] { (byte)0x82, (byte)(content.Length >> 8), (byte)content.Length });
            result.AddRange(content);
            return result.ToArray();
        }

        private static byte[] EncodeOid(string oid)
        {
            uint[] n = oid.Split('.').Select(uint.Parse).ToArray();
            var bytes = new List<byte> { (byte)(n[0] * 40 + n[1]) };
            foreach (uint value in n.Skip(2))
            {
                var sub = new List<byte> { (byte)(value & 0x7F) };
                for (uint v = value >> 7; v != 0; v >>= 7)
                    sub.Insert(0, (byte)(0x80 | (v & 0x7F)));
                bytes.AddRange(sub);
            }
            return bytes.ToArray();
        }

        // ---- bytes ----

        private static byte[] BigEndian(uint value, int size)
        {
            var bytes = new byte[size];
            for (int i = size - 1; i >= 0; i--, value >>= 8)
                bytes[i] = (byte)value;
            return bytes;
        }

        private static uint ToUInt32(byte[] data, int index)
        {
            return (uint)(data[index] << 24 | data[index + 1] << 16 | data[index + 2] << 8 | data[index + 3]);
        }

        private static byte[] Hex(string text)
        {
            return Enumerable.Range(0, text.Length / 2).Select(i => Convert.ToByte(text.Substring(i * 2, 2), 16)).ToArray();
        }
    }
}
