using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Jaltavel.Device {

    /// <summary>
    /// Reads the status summary with one SNMPv1 GET of the port's OID; the OCTET STRING answer is
    /// the summary text.
    /// </summary>
    public class SnmpStatusChecker : StatusChecker {

        #region Field

        private const string Community = "public";
        /// <summary>
        /// The first request ID comes from the tick count. The mask keeps it non-negative, which
        /// Integer needs.
        /// </summary>
        private static int requestId = Environment.TickCount & 0x7FFFFFFF;

        private IPAddress address;
        private SnmpPortInfo portInfo;
        private uint timeout = 2000;

        #endregion

        #region Constructor

        public SnmpStatusChecker(IPAddress address, SnmpPortInfo portInfo, KeyTable[] keyTables, EndianType endian) {
            this.address = address;
            this.portInfo = portInfo;
            this.keyTables = keyTables;
            this.endian = endian;
        }

        #endregion

        #region Property

        public override uint Timeout {
            get { return timeout; }
            set { timeout = value; }
        }

        #endregion

        #region Method

        public override DeviceStatus GetStatus() {
            return GetStatus(timeout);
        }

        /// <summary>
        /// Null when there is no answer within timeout, the agent reports an error, or the value
        /// is not an OCTET STRING.
        /// </summary>
        public override DeviceStatus GetStatus(uint timeout) {
            try {
                // Clamps large uint timeouts so the cast cannot wrap negative. For example,
                // 3000000000 becomes 2147483647.
                byte[] value = Get(address, portInfo.PortNumber, portInfo.OIDString, (int)Math.Min(timeout, int.MaxValue));
                // The summary bytes are read as UTF-8.
                return value == null ? null : new DeviceStatus(Encoding.UTF8.GetString(value), keyTables, endian);
            } catch (Exception e) {
                Debug.WriteLine(e);
                return null;
            }
        }

        /// <summary>
        /// One GET of oid (numbers separated by dots, commas or spaces) on address:port.
        /// </summary>
        public static byte[] Get(IPAddress address, int port, string oid, int timeout_ms) {
            // Masked again because Increment wraps to negative after int.MaxValue. Integer never
            // ends for a negative value, because shifting stops at -1, not 0.
            int id = System.Threading.Interlocked.Increment(ref requestId) & 0x7FFFFFFF;
            // SEQUENCE { version 0 (SNMPv1), community, GetRequest PDU 0xA0 { request-id,
            // error-status 0, error-index 0, varbind list { varbind { OID, NULL } } } }.
            byte[] request = Tlv(0x30,
                Integer(0),
                Tlv(0x04, Encoding.ASCII.GetBytes(Community)),
                Tlv(0xA0,
                    Integer(id), Integer(0), Integer(0),
                    Tlv(0x30, Tlv(0x30, Tlv(0x06, EncodeOid(oid)), Tlv(0x05)))));

            using (var client = new UdpClient(address.AddressFamily)) {
                // A timeout of 0 means the socket waits for ever.
                client.Client.ReceiveTimeout = timeout_ms;
                client.Send(request, request.Length, new IPEndPoint(address, port));
                var deadline = DateTime.UtcNow.AddMilliseconds(timeout_ms);
                while (true) {
                    IPEndPoint from = null;
                    byte[] reply;
                    try {
                        // A receive timeout raises SocketException, which gives null.
                        reply = client.Receive(ref from);
                    } catch (SocketException) {
                        return null;
                    }
                    int replyId;
                    byte[] value;
                    // Replies with another request ID are skipped. A truncated reply throws
                    // FormatException here instead, and GetStatus turns that into null.
                    if (ParseResponse(reply, out replyId, out value) && replyId == id) {
                        return value;
                    }
                    // An answer to an earlier request is skipped.
                    int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0) {
                        return null;
                    }
                    // Shrinks to the time left, so all the receives together stay within
                    // timeout_ms.
                    client.Client.ReceiveTimeout = left;
                }
            }
        }

        /// <summary>
        /// True for any well-formed GetResponse, even one carrying an error. value is set only on
        /// success with an OCTET STRING, and only the first varbind is read.
        /// </summary>
        private static bool ParseResponse(byte[] reply, out int id, out byte[] value) {
            id = -1;
            value = null;
            int pos = 0, len;
            if (ReadTag(reply, ref pos, out len) != 0x30) return false;
            if (ReadTag(reply, ref pos, out len) != 0x02) return false;
            pos += len;                                            // version
            if (ReadTag(reply, ref pos, out len) != 0x04) return false;
            pos += len;                                            // community
            // 0xA2 is GetResponse.
            if (ReadTag(reply, ref pos, out len) != 0xA2) return false;
            if (ReadTag(reply, ref pos, out len) != 0x02) return false;
            id = (int)ReadInteger(reply, pos, len);
            pos += len;
            if (ReadTag(reply, ref pos, out len) != 0x02) return false;
            long errorStatus = ReadInteger(reply, pos, len);
            pos += len;
            if (ReadTag(reply, ref pos, out len) != 0x02) return false;
            pos += len;                                            // error index
            if (ReadTag(reply, ref pos, out len) != 0x30) return false;
            if (ReadTag(reply, ref pos, out len) != 0x30) return false;
            if (ReadTag(reply, ref pos, out len) != 0x06) return false;
            pos += len;                                            // name
            int tag = ReadTag(reply, ref pos, out len);
            if (errorStatus == 0 && tag == 0x04) {
                value = new byte[len];
                Array.Copy(reply, pos, value, 0, len);
            }
            return true;
        }

        /// <summary>
        /// BER length. Below 0x80 the byte is the length itself. 0x8N means N more big-endian bytes
        /// follow; for example, 0x82 0x01 0x2C gives 300. The content must fit inside data.
        /// </summary>
        private static int ReadTag(byte[] data, ref int pos, out int length) {
            int tag = data[pos++];
            length = data[pos++];
            if ((length & 0x80) != 0) {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++) {
                    length = (length << 8) | data[pos++];
                }
            }
            if (pos + length > data.Length) {
                throw new FormatException("SNMP message is cut short");
            }
            return tag;
        }

        private static long ReadInteger(byte[] data, int pos, int len) {
            // Sign-extends from the first byte. For example, FF 38 gives -1, then -200.
            long value = (data[pos] & 0x80) != 0 ? -1 : 0;
            for (int i = 0; i < len; i++) {
                value = (value << 8) | data[pos + i];
            }
            return value;
        }

        /// <summary>
        /// Minimal big-endian two's complement. A 0x00 is put in front when the top bit is set: 128
        /// becomes 00 80, and 0 becomes 00.
        /// </summary>
        private static byte[] Integer(int value) {
            var bytes = new List<byte>();
            do {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            } while (value != 0 || (bytes[0] & 0x80) != 0);
            return Tlv(0x02, bytes.ToArray());
        }

        private static byte[] EncodeOid(string oid) {
            var numbers = new List<uint>();
            foreach (var part in oid.Split(new[] { '.', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries)) {
                numbers.Add(uint.Parse(part));
            }
            var bytes = new List<byte> { (byte)(numbers[0] * 40 + numbers[1]) };
            for (int i = 2; i < numbers.Count; i++) {
                uint n = numbers[i];
                // Base 128, with the high bit set on every byte but the last. For example, 311
                // becomes 0x82 0x37.
                var sub = new List<byte> { (byte)(n & 0x7F) };
                for (n >>= 7; n != 0; n >>= 7) {
                    sub.Insert(0, (byte)(0x80 | (n & 0x7F)));
                }
                bytes.AddRange(sub);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// The length forms cover content up to 65535 bytes.
        /// </summary>
        private static byte[] Tlv(byte tag, params byte[][] parts) {
            var content = new List<byte>();
            foreach (var part in parts) {
                content.AddRange(part);
            }
            var result = new List<byte> { tag };
            int length = content.Count;
            if (length < 0x80) {
                result.Add((byte)length);
            } else if (length < 0x100) {
                result.Add(0x81);
                result.Add((byte)length);
            } else {
                result.Add(0x82);
                result.Add((byte)(length >> 8));
                result.Add((byte)length);
            }
            result.AddRange(content);
            return result.ToArray();
        }

        #endregion
    }
}
