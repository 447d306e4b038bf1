using System;
using System.Collections;
using System.Collections.Generic;

namespace BranoZa.IdentityModel
{
    internal static class Key
    {
        internal static string Encode(string s, byte methodId, byte publishId)
        {
            var keyCode = string.Empty;
            var dataCodes = new List<byte>();
            var dt = DateTimeCode.EncodeDateTime(DateTime.Now.ToUniversalTime(), publishId);
            dataCodes.Add(dt[0]);
            dataCodes.Add(dt[1]);

            var id = CharCode.Encode(s);
            dataCodes.AddRange(id);

            var isplus = true;
            int checksum = 0;
            foreach (var d in dataCodes)
            {
                var dd = (int)d;
                if (isplus)
                {
                    dd += publishId;
                }
                else
                {
                    dd -= publishId;
                }

                if (dd > 255)
                    dd -= 256;
                else if (dd < 0)
                    dd += 256;

                checksum += dd;

                keyCode += RadixConvert.ToString(dd, 36, true);

                isplus = !isplus;
            }

            keyCode += RadixConvert.ToString(methodId, 36, true);
            keyCode += RadixConvert.ToString(publishId, 36, true);

            var checksumChar = RadixConvert.ToString(255 - (byte)checksum, 36, true);
            keyCode += checksumChar;

            return keyCode;
        }

        internal static Hashtable Decode(string s)
        {
            var result = new Hashtable();

            var methodChar = s.Substring(s.Length - 5, 1);
            var methodByte = (byte)RadixConvert.ToInt32(methodChar, 36);
            result.Add("Function", methodByte);

            var epi = s.Substring(s.Length - 4, 2);
            var publishByte = (byte)RadixConvert.ToInt32(epi, 36);
            result.Add("PublishID", publishByte);

            var checksickChar = s.Substring(s.Length - 2, 2);
            var checksumint = RadixConvert.ToInt32(checksickChar, 36);
            result.Add("Checksum", checksumint);

            var encryptBytes = RadixConvert.ToBinary(s.Substring(0, s.Length - 5));
            var isplus = false;
            byte checksum = 0;
            List<byte> decodes = new List<byte>();
            foreach (var encryptByte in encryptBytes)
            {
                checksum += encryptByte;
                var nd = (int)encryptByte;
                if (isplus)
                {
                    nd = nd + publishByte;
                }
                else
                {
                    nd = nd - publishByte;
                }

                if (nd > 255)
                    nd -= 256;
                else if (nd < 0)
                    nd += 256;

                decodes.Add((byte)nd);

                isplus = !isplus;
            }

            var valid = false;
            if (checksumint + checksum == 255)
            {
                valid = true;
            }
            else
            {
                valid = false;
            }

            result.Add("Valid", valid);

            var dtCode = new byte[] { decodes[0], decodes[1] };
            var dt = DateTimeCode.DecodeDateTime(dtCode, publishByte);
            result.Add("Creation", dt);
            decodes.RemoveRange(0, 2);

            string licenseKey = CharCode.Decode(decodes.ToArray());

            result.Add("ID", licenseKey);

            return result;
        }
    }

    internal static class CharCode
    {
        internal static byte[] Encode(string s)
        {
            var result = new List<byte>();
            var chars = s.ToUpper().ToCharArray();
            int used_bit_count = 0;
            foreach (var c in chars)
            {
                var b = ToByteChar(c);
                if (b == 0xff)
                    continue;

                var u1 = BitsUtility.Pick(b, 0, 6);
                var restbits = 8 - used_bit_count;

                if (restbits > 6)
                {
                    byte n = 0;
                    result.Add(BitsUtility.Push(n, u1, 0, 6));
                    used_bit_count += 6;
                }
                else
                {
                    var l = result[result.Count - 1];
                    l = BitsUtility.Push(l, u1, 6 - restbits, restbits);
                    result[result.Count - 1] = l;

                    used_bit_count = 6 - restbits;

                    if (used_bit_count > 1)
                    {
                        byte u2 = 0;
                        u2 = BitsUtility.Push(u2, u1, 0, 6 - restbits);
                        result.Add(u2);
                    }
                }
            }

            if (result.Count > 0 && used_bit_count != 0)
            {
                //最後のbyte
                var l = result[result.Count - 1];
                result[result.Count - 1] = (byte)(l << (8 - used_bit_count));
            }

            return result.ToArray();
        }

        internal static string Decode(byte[] bytes)
        {
            var result = new List<byte>();
            int used_bit_count = 0;
            byte left = 0;
            foreach (var encryptByte in bytes)
            {
                int rbit = 6 - used_bit_count;
                int lbit = 8 - rbit;
                byte b = ToCharByte((byte)(left + BitsUtility.Pick(encryptByte, lbit, rbit)));
                if (b != 0xff)
                {
                    result.Add(b);
                }

                left = (byte)(BitsUtility.Pick(encryptByte, 0, lbit) << (6 - lbit));
                if (lbit == 6)
                {
                    b = ToCharByte(left);
                    if (b != 0xff)
                    {
                        result.Add(b);
                    }
                    used_bit_count = 0;
                    left = 0;

                }
                else
                    used_bit_count = lbit;
            }

            return System.Text.Encoding.UTF8.GetString(result.ToArray());
        }

        private static byte ToByteChar(char c)
        {
            byte result = 0xff;
            if (char.IsLetter(c))
            {
                result = (byte)(c - 'A' + 10);

            }
            else if (c == '%')
            {
                result = 0x24;
            }
            else if (c == '-')
            {
                result = 0x25;
            }
            else if (char.IsNumber(c))
            {
                result = ToNumber(c);
            }
            else
            {
                result = (byte)c;
            }

            return result;
        }

        private static byte ToCharByte(byte b)
        {
            byte result = 0xff;
            if (b < 10)
            {
                result = ToNumberChar(b);
            }
            else if (b == 0x24)
            {
                result = 0x25;
            }
            else if (b == 0x25)
            {
                result = 0x2D;
            }
            else
            {
                result = (byte)(b + 'A' - 10);
            }

            return result;
        }
        private static byte ToNumber(char c)
        {
            byte result = 0xff;
            if (char.IsNumber(c))
            {
                result = (byte)(c - '0');
            }

            return result;
        }

        private static byte ToNumberChar(byte n)
        {
            return (byte)(n + '0');
        }

    }

    internal static class DateTimeCode
    {
        internal static DateTime DecodeDateTime(byte[] bytes, int seed)
        {
            var result = DateTime.MinValue;

            if (seed % 2 == 0)
            {
                var month = BitsUtility.Pick(bytes[0], 3, 5);
                var day = BitsUtility.Pick(bytes[0], 0, 3);
                day = BitsUtility.Push(day, BitsUtility.Pick(bytes[1], 5, 3), 0, 3);
                var hour = BitsUtility.Pick(bytes[1], 0, 5);
                result = new DateTime(DateTime.Now.Year, month, day, hour, 0, 0, DateTimeKind.Utc);
            }
            else
            {
                var hour = BitsUtility.Pick(bytes[0], 3, 5);
                var day = BitsUtility.Pick(bytes[0], 0, 3);
                day = BitsUtility.Push(day, BitsUtility.Pick(bytes[1], 5, 3), 0, 3);
                var month = BitsUtility.Pick(bytes[1], 0, 5);
                result = new DateTime(DateTime.Now.Year, month, day, hour, 0, 0, DateTimeKind.Utc);
            }

            return result;

        }

        internal static byte[] EncodeDateTime(DateTime datetime, int seed)
        {
            var result = new byte[2];

            byte m = (byte)datetime.Month;
            byte d = (byte)datetime.Day;
            byte h = (byte)datetime.Hour;
            if (seed % 2 == 0)
            {
                byte n1 = 0;
                n1 = BitsUtility.Push(n1, m, 0, 5);
                n1 = BitsUtility.Push(n1, d, 3, 3);
                result[0] = n1;

                byte n2 = 0;
                n2 = BitsUtility.Push(n2, d, 0, 3);
                n2 = BitsUtility.Push(n2, h, 0, 5);
                result[1] = n2;
            }
            else
            {
                byte n1 = 0;
                n1 = BitsUtility.Push(n1, h, 0, 5);
                n1 = BitsUtility.Push(n1, d, 3, 3);
                result[0] = n1;

                byte n2 = 0;
                n2 = BitsUtility.Push(n2, d, 0, 3);
                n2 = BitsUtility.Push(n2, m, 0, 5);
                result[1] = n2;
            }

            return result;
        }
    }

    internal static class BitsUtility
    {
        //byteから指定した長さの値を取得
        //shift 演算で実装されているが num[offset:offset+length]というイメージ
        internal static byte Pick(byte b, int offset, int length)
        {
            int mask_shift = 8 - (offset + length);
            int pick_shift = offset + mask_shift;

            return (byte)((byte)(b << mask_shift) >> pick_shift);
        }

        internal static byte Push(byte b, byte value, int v_offset, int v_length)
        {
            b <<= v_length;

            var v = Pick(value, v_offset, v_length);

            return (byte)(b + v);
        }
    }
}
