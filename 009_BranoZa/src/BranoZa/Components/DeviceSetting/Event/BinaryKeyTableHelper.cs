/*
 * Encodes, decodes and compares a flat binary table of named byte values. Each entry is an ASCII
 * key, a colon, a one- or two-byte length, then the raw data; entries follow each other directly
 * and a single semicolon ends the table. Parse reads this format one byte at a time with a state
 * machine. GetBytes writes it, using ToLengthFormat for each length. The byte-array Diff chains
 * Parse, the dictionary Diff and GetBytes, so only changed entries are encoded again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BranoZa.Components.DeviceSetting.Event
{
    internal static class BinaryKeyTableHelper
    {
        /// <summary>
        /// Where the parser is within the current entry: key text, first length byte, second length
        /// byte, data bytes, or the byte after the data.
        /// </summary>
        private enum State
        {
            KeyName,
            Lengh1,
            Lengh2,
            Data,
            Footer,
        }

        /// <summary>
        /// 만료기한, mail Entry 등을 서버에서 갱신을 했을 경우 diff data만 리턴.
        /// </summary>
        /// <param name="oldBytes">impact: false </param>
        /// <param name="newBytes">impact: false </param>
        /// <returns>NOTE: not null</returns>
        public static Byte[] Diff(byte[] oldBytes, byte[] newBytes)
        {
            var oldTableList = Parse(oldBytes);
            var newTableList = Parse(newBytes);
            // Keys found only in the old table are dropped, so the result holds only new and
            // changed entries. Two identical inputs give an empty array, because GetBytes writes
            // nothing for an empty table.
            var tableList = Diff(oldTableList, newTableList);
            return GetBytes(tableList);
        }

        /// <summary>
        /// <param name="oldTableList">impact: false</param>
        /// <param name="newTableList">impact: false</param>
        /// </summary>
        /// <returns>NOTE: not null</returns>
        public static Dictionary<String, Byte[]> Diff(Dictionary<String, Byte[]> oldTableList, Dictionary<String, Byte[]> newTableList)
        {
            var ret = new Dictionary<String, Byte[]>();
            foreach (var pair in newTableList)
            {
                byte[] oldBytes;
                byte[] newBytes = pair.Value;
                // An entry counts as changed if its key is missing from the old table, its length
                // differs, or any byte differs. The first differing byte adds the entry and ends
                // the scan.
                if (oldTableList.TryGetValue(pair.Key, out oldBytes) == false)
                {
                    ret.Add(pair.Key, pair.Value);
                }
                else if (oldBytes.Length != newBytes.Length)
                {
                    ret.Add(pair.Key, pair.Value);
                }
                else
                {
                    for (int i = 0; i < newBytes.Length; ++i)
                    {
                        if (oldBytes[i] != newBytes[i])
                        {
                            ret.Add(pair.Key, pair.Value);
                            break;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// <see cref="GetBytes"/>, <see cref="ToLength"/>
        /// </summary>
        /// <param name="data">impact: false</param>
        /// <returns>NOTE: not null</returns>
        public static Dictionary<String, Byte[]> Parse(Byte[] data)
        {
            var ret = new Dictionary<String, Byte[]>();

            List<byte> buffer = new List<byte>();
            String keyName = "";
            int length = 1;
            int counter = 0;
            var state = State.KeyName;
            // Each byte is added to buffer before the switch, so buffer holds the bytes of the
            // field being read and is cleared once that field is used. Empty input gives an empty
            // dictionary.
            foreach (var b in data)
            {
                buffer.Add(b);
                switch (state)
                {
                    case State.KeyName:
                        if (b == ':')
                        {
                            buffer.RemoveAt(buffer.Count - 1);
                            keyName = Encoding.ASCII.GetString(buffer.ToArray());
                            buffer.Clear();
                            state = State.Lengh1;
                        }
                        break;
                    case State.Lengh1:
                        // A clear high bit marks a one-byte length from 0 to 127, and that byte is
                        // the only one in buffer. A set high bit means a second length byte
                        // follows.
                        if ((b & 0x80) != 0x80)
                        {
                            length = buffer[0];
                            counter = 0;
                            buffer.Clear();
                            state = State.Data;
                            if (length == 0)
                            {
                                ret.Add(keyName, new byte[0]);
                                state = State.Footer;
                            }
                        }
                        else
                        {
                            state = State.Lengh2;
                        }
                        break;
                    case State.Lengh2:
                        // Buffer now holds both length bytes; for example, 0x81 0x2C is read as
                        // 300.
                        length = ToLength(buffer.ToArray());
                        buffer.Clear();
                        counter = 0;
                        state = State.Data;
                        break;
                    case State.Data:
                        ++counter;
                        // Counter is raised before the compare, so this state needs a length of at
                        // least one; a zero one-byte length is finished in Lengh1.
                        if (counter == length)
                        {
                            var tableData = buffer.ToArray();
                            // Dictionary.Add throws if the same key appears twice in the input.
                            ret.Add(keyName, tableData);
                            buffer.Clear();
                            state = State.Footer;
                        }
                        break;
                    case State.Footer:
                        // Entries have no separator, so any byte other than a semicolon is the
                        // first key character of the next entry and stays in buffer. Only the
                        // final semicolon is discarded.
                        if (b == ';')
                        {
                            buffer.Clear();
                        }
                        state = State.KeyName;
                        break;
                    default:
                        throw new InvalidOperationException();
                }
            }

            return ret;
        }

        /// <summary>
        /// input<br />
        /// key => KEY#1, value => 0x11 0x22 0x33<br />
        /// key => KEY#2, value => 0x44 0x55<br />
        /// <br />
        /// <para>
        /// output
        /// KEY#1:[0x03]0x11 0x22 0x33KEY#2:[0x02]0x44 0x55;
        /// </para>
        /// </summary>
        /// <param name="tableList"></param>
        /// impact: false
        /// <returns></returns>
        public static Byte[] GetBytes(Dictionary<String, Byte[]> tableList)
        {
            List<byte> data = new List<byte>();
            // An empty table encodes to zero bytes, with no closing semicolon.
            if (tableList.Count == 0)
            {
                return data.ToArray();
            }

            foreach (var pair in tableList)
            {
                // Parse ends a key at its first colon, so a key must not contain ':' if it is to
                // be read back whole.
                var tmp = Encoding.ASCII.GetBytes(pair.Key);
                data.AddRange(tmp);
                tmp = Encoding.ASCII.GetBytes(":");
                data.AddRange(tmp);

                tmp = ToLengthFormat(pair.Value.Length);
                data.AddRange(tmp);

                data.AddRange(pair.Value);
            }

            {
                var tmp = Encoding.ASCII.GetBytes(";");
                data.AddRange(tmp);
            }

            return data.ToArray();
        }

        /// <summary>
        /// </summary>
        /// <param name="bytes">impact: false</param>
        /// <returns></returns>
        public static int ToLength(Byte[] bytes)
        {
            int ret = 0;
            // A single byte is a plain length. Two bytes are big-endian, with the 0x80 marker
            // masked off the first byte, which gives 0 to 32767.
            if (bytes.Length == 1)
            {
                ret = bytes[0];
            }
            else if (bytes.Length == 2)
            {
                ret |= (bytes[0] & 0x7F) << 8;
                ret |= bytes[1];
            }
            else
            {
                throw new InvalidOperationException();
            }
            return ret;
        }

        /// <summary>
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static Byte[] ToLengthFormat(int length)
        {
            byte[] ret = null;
            // Lengths below 128 fit in one byte with the high bit clear, which matches the Lengh1
            // check in Parse.
            if (length < 128)
            {
                ret = new byte[1] { (byte)length };
            }
            else
            {
                // On a little-endian machine BitConverter puts the low byte first, so the reverse
                // gives big-endian order. For 300 this is 0x01 0x2C, which becomes 0x81 0x2C once
                // the marker bit is set.
                ret = BitConverter.GetBytes((Int16)length);
                ret = ret.Reverse().ToArray();
                ret[0] |= 0x80;
            }
            return ret;
        }
    }
}
