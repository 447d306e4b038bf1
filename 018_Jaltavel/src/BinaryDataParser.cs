/*
 * Reads typed values out of a byte buffer from a bit range named by a position string. The static
 * GetValue parses the position into a DataRange, fills in an open or unspecified size, and picks a
 * reader by the requested type: bool, string, numeric, array or enum. The bool, numeric and enum
 * readers are built on GetULongValue, which joins the bits of the range into an unsigned integer.
 * Within each byte, bits are counted from the most significant end, and little-endian data has its
 * bytes reversed first. The typed readers then narrow that integer or reinterpret its bits. Array
 * readers call the element reader again and again, moving the range forward each time, and GetMask
 * supplies the byte masks that trim the partial first and last bytes.
 */
using System;
using System.Linq;
using System.Text;

namespace Jaltavel
{
    /// <summary>
    /// Binary데이터로부터 사용자가 원하는 형태로 파싱하는 클래스
    /// </summary>
    public class BinaryDataParser : DataParser
    {
        /// <summary>
        /// Binary데이터로부터 사용자가 원하는 형태로 파싱하는 클래스
        /// </summary>
        /// <param name="encoding">파싱형태로 변경하기 위한 인코딩</param>
        public BinaryDataParser(Encoding encoding) : base(encoding)
        {
        }

        #region 데이터 추출 메서드

        /// <summary>
        /// 데이터에서 원하는 자료형(T)으로 형변환된 값을 반환하는 메서드이다
        /// </summary>
        /// <typeparam name="T">가져올 데이터 타입</typeparam>
        /// <param name="data">값을 가져올 바이트배열</param>
        /// <param name="position">바이트배열에서의 시작위치</param>
        /// <param name="lengthType">길이타입</param>
        /// <param name="endian">엔디안</param>
        /// <param name="arrayLength">배열의 개수(배열이 아닐 때는 null로 세팅)</param>
        /// <returns>요구된 자료형(T)을 가진 값(object)</returns>
        public override T GetValue<T>(byte[] data, string position, DataLengthType lengthType, EndianType endian, int[] arrayLength)
        {
            // typeof(T) picks the reader, so the boxed result already has type T and the cast only
            // unboxes it. For T equal to System.Enum the static method returns null, and the cast
            // passes that null through.
            return (T)GetValue(typeof(T), encoding, data, position, lengthType, endian, arrayLength);
        }
        #endregion

        /// <summary>
        /// 바이트 데이터에서 형변환이 가능한 데이터타입으로 반환하는 메서드이다
        /// </summary>
        /// <param name="returnType">가져오고자 하는 데이터의 타입정보</param>
        /// <param name="encoding">문자열 비트 계산을 위한 인코딩</param>
        /// <param name="data">메서드로 변환하기 위한 바이트 데이터</param>
        /// <param name="position">바이트 데이터에서의 위치</param>
        /// <param name="lengthType">문자열 처리를 위한 길이정보</param>
        /// <param name="endian">엔디안 데이터</param>
        /// <param name="arrayLength">배열의 차원별 개수</param>
        /// <returns>입력된 타입(returnType)과 일치한 데이터</returns>
        public static object GetValue(Type returnType, Encoding encoding, byte[] data, string position, DataLengthType lengthType, EndianType endian, int[] arrayLength)
        {
            // If the position string does not parse, nothing is read; the outer else throws
            // InvalidOperationException instead of returning a default value.
            DataRange dataRange;
            if (DataRange.TryParse(position, out dataRange))
            {
                // int.MaxValue means the range runs to the end of the buffer. With a 4-byte buffer
                // and start byte 1, bit 0, size is 32 - (8 + 0) = 24.
                if (dataRange.Size == int.MaxValue)
                {
                    dataRange.Size = (data.Length * 8) - ((dataRange.Start.Byte * 8) + dataRange.Start.Bit);
                }
                else if (dataRange.Size == -1)
                {
                    // A Size of -1 means no size was given. Strings and string arrays then take
                    // everything from the start to the end of the buffer, the same as the
                    // int.MaxValue case above. Every other type takes its width from
                    // TypeParser.Sizeof.
                    if (returnType == typeof(string) || returnType == typeof(string[]))
                    {
                        dataRange.Size = (data.Length * 8) - ((dataRange.Start.Byte * 8) + dataRange.Start.Bit);
                    }
                    else
                    {
                        dataRange.Size = TypeParser.Sizeof(returnType);
                    }
                }

                // This catches a fill-to-end range that starts at or past the buffer end. With a
                // 4-byte buffer and start byte 4, bit 0, the size is 32 - 32 = 0, so it throws
                // before any reader runs.
                if (dataRange.Size <= 0)
                {
                    throw new NotSupportedException("Not Supported Type");
                }

                // The first matching branch picks the reader. Each branch except the System.Enum
                // one reads from the same resolved range, so a wrong type here reads the right
                // bits with the wrong meaning.
                if (returnType == typeof(bool))
                {
                    return GetBoolValue(data, dataRange, lengthType, endian);
                }
                else if (returnType == typeof(string))
                {
                    return GetStringValue(data, dataRange, lengthType, endian, encoding);
                }
                else if (TypeParser.IsNumeric(returnType))
                {
                    return GetNumericValue(returnType, data, dataRange, lengthType, endian);
                }
                else if (returnType.IsArray)
                {
                    return GetArrayValue(returnType, data, dataRange, lengthType, endian, encoding, arrayLength);
                }
                else if (returnType.BaseType == typeof(Enum))
                {
                    // Only concrete enum types have System.Enum as their base type. System.Enum
                    // itself has ValueType as its base, so it fails this test and falls to the
                    // next branch.
                    return GetEnumValue(data, dataRange, lengthType, endian, returnType);
                }
                else if (returnType == typeof(Enum))
                {
                    return null;
                }
                else
                {
                    throw new NotSupportedException("Not Supported Type");
                }
            }
            else
            {
                throw new InvalidOperationException("position is out of range");
            }
        }

        #region Bool값 계산

        /// <summary>
        /// Bool값을 반환하는 메서드이다
        /// </summary>
        /// <param name="data">값이 추출될 바이트 데이터</param>
        /// <param name="dataRange">바이트 데이터에서 값이 존재하는 바이트 데이터 범위</param>
        /// <param name="lengthType">길이 모드</param>
        /// <param name="endian">엔디안 모드</param>
        /// <returns>찾은 값</returns>
        private static bool GetBoolValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            // Any set bit in the range gives true. For example, a 3-bit range holding 100 reads as
            // 4, which is true; only an all-zero range gives false.
            return GetULongValue(data, dataRange, lengthType, endian) != 0;
        }

        #endregion

        #region 문자열 계산

        /// <summary>
        /// 문자열 값을 반환한는  메서드이다
        /// </summary>
        /// <param name="data">값이 추출될 바이트 데이터</param>
        /// <param name="dataRange">바이트 데이터에서 값이 존재하는 바이트 데이터 범위</param>
        /// <param name="lengthType">길이 모드</param>
        /// <param name="endian">엔디안 모드</param>
        /// <returns>찾은 값</returns>
        private static string GetStringValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian, Encoding encoding)
        {
            byte[] bytes = null;
            string result = string.Empty;

            try
            {
                // When the range lies inside one byte, the whole byte is copied. The bit offsets
                // are not applied to strings this short, so a 3-bit range still yields one full
                // character byte.
                if (dataRange.ByteCount == 1)
                {
                    bytes = new byte[1];
                    var startByte = data[dataRange.Start.Byte];

                    bytes[0] = startByte;
                }
                else if (dataRange.ByteCount >= 2)
                {
                    // The byte count is Size rounded up to whole bytes. Size 20 gives 20 / 8 = 2
                    // with remainder 4, so 3 bytes. Copying starts at Start.Byte whatever
                    // Start.Bit is, because strings are read byte by byte and are not shifted.
                    int remainder = dataRange.Size / 8;
                    if (dataRange.Size % 8 == 0) remainder += 0;
                    else remainder += 1;

                    var byteCount = remainder;

                    bytes = new byte[byteCount];
                    for (int i = 0; i < byteCount; i++)
                    {
                        var index = dataRange.Start.Byte + i;

                        var value = data[index];
                        // Copying stops at the first zero byte, and the rest of the array stays
                        // zero. With 5 bytes "AB\0CD", the array becomes A, B, 0, 0, 0; the
                        // decoded trailing zero characters are cut by the Trim at the end, so the
                        // result is "AB".
                        if (value == 0x00) break;
                        bytes[i] = value;
                    }
                }

                // If ByteCount is neither 1 nor at least 2, bytes stays null and the method
                // returns the empty string it started with, not null.
                if (bytes != null)
                {
                    result = encoding.GetString(bytes);
                }
            }
            catch (Exception)
            {
                // Any failure, such as a range that runs past the buffer end and raises
                // IndexOutOfRangeException inside the copy loop, becomes a null result instead of
                // an exception. The string-array reader relies on that null to stop early.
                result = null;
            }

            if (result == null)
            {
                return null;
            }
            else
            {
                // Only zero characters are trimmed here, from both ends. Spaces and other padding
                // survive; the string-array reader trims those separately.
                return result.Trim((char)0x00);
            }
        }

        #endregion

        #region 숫자 계산

        /// <summary>
        /// 숫자형 형변환된 값을 반환하는 메서드이다
        /// </summary>
        /// <param name="type">숫자형 타입</param>        
        /// <param name="data">값이 추출될 바이트 데이터</param>
        /// <param name="dataRange">바이트 데이터에서 값이 존재하는 바이트 데이터 범위</param>
        /// <param name="lengthType">길이 모드</param>
        /// <param name="endian">엔디안 모드</param>
        /// <returns>찾은 값</returns>
        private static object GetNumericValue(Type type, byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            // Every numeric type, floating point included, is read as raw bits through
            // GetULongValue, so the range width decides how many bits are used, not the size of
            // the type.
            if (type == typeof(byte))
            {
                return GetByteValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(sbyte))
            {
                return GetSByteValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(short))
            {
                return GetShortValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(ushort))
            {
                return GetUShortValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(int))
            {
                return GetIntValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(uint))
            {
                return GetUIntValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(long))
            {
                return GetLongValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(ulong))
            {
                return GetULongValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(float))
            {
                return GetFloatValue(data, dataRange, lengthType, endian);
            }
            else if (type == typeof(double))
            {
                return GetDoubleValue(data, dataRange, lengthType, endian);
            }
            else
            {
                throw new NotSupportedException("Not Supported Type");
            }
        }
        /// <summary>
        /// Each typed reader narrows the 64-bit unsigned result with an explicit cast. In the
        /// default unchecked context, a wider value keeps only its low bits. The signed types get
        /// no sign extension from the range width: a 4-bit range holding 1111 reads as 15 for int,
        /// not -1.
        /// </summary>
        private static byte GetByteValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            return (byte)GetULongValue(data, dataRange, lengthType, endian);
        }
        private static sbyte GetSByteValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            // An 8-bit range holding 0xFF reads as 255 through GetByteValue but as -1 here,
            // because the cast to sbyte reinterprets the low byte as two's complement.
            return (sbyte)GetULongValue(data, dataRange, lengthType, endian);
        }
        private static short GetShortValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            return (short)GetULongValue(data, dataRange, lengthType, endian);
        }
        private static ushort GetUShortValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            return (ushort)GetULongValue(data, dataRange, lengthType, endian);
        }
        private static int GetIntValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            return (int)GetULongValue(data, dataRange, lengthType, endian);
        }
        private static uint GetUIntValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            return (uint)GetULongValue(data, dataRange, lengthType, endian);
        }
        private static long GetLongValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            return (long)GetULongValue(data, dataRange, lengthType, endian);
        }
        /// <summary>
        /// Bits are counted from the most significant end of each byte, matching GetMask, and the
        /// value is built with the first bit of the range as its most significant bit. lengthType
        /// plays no part in the computation.
        /// </summary>
        private static ulong GetULongValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            byte[] convertedData = null;

            if (dataRange.ByteCount == 1)
            {
                // Single-byte case. Take data byte 0xB6 (1011 0110) with Start.Bit 2 and End.Bit
                // 5. The start mask 0x3F leaves 0011 0110, and the shift by 7 - 5 = 2 leaves 1101,
                // which is 13: the bits 2 to 5 of the byte.
                var startByte = data[dataRange.Start.Byte];
                var mask = GetMask(dataRange.Start.Bit);

                var result = startByte & mask;

                // Shifting right by 7 - End.Bit drops the bits after the end of the range. For
                // this to be right, Start and End must lie in the same byte, with Start.Bit at
                // most End.Bit.
                result >>= 7 - dataRange.End.Bit;

                // The endian setting is ignored here, since a single byte has no byte order.
                return (byte)result;
            }
            else if (dataRange.ByteCount >= 2)
            {
                if (endian == EndianType.LittleEndian)
                {
                    // For little-endian data, only the bytes the range covers are reversed. They
                    // are then written into a full copy of the buffer, so the caller's array is
                    // not changed and the indexes below stay valid for both byte orders.
                    byte[] partData = new byte[dataRange.ByteCount];

                    for (int i = 0; i < dataRange.ByteCount; i++)
                    {
                        partData[i] = data[dataRange.Start.Byte + i];
                    }

                    convertedData = new byte[data.Length];

                    Array.Copy(data, convertedData, data.Length);
                    // The bit offsets are applied after the reversal, to the reordered bytes.
                    // Start.Bit therefore trims the byte that was last in memory. For the 16-bit
                    // range over { 0x34, 0x12 }, the reordered bytes are 0x12, 0x34, giving
                    // 0x1234.
                    Array.Reverse(partData);

                    for (int i = 0; i < dataRange.ByteCount; i++)
                    {
                        convertedData[dataRange.Start.Byte + i] = partData[i];
                    }
                }
                else if (EndianType.BigEndian == endian)
                {
                    // Big-endian data is read in place, with no copy, because the loop below only
                    // reads from convertedData.
                    convertedData = data;
                }

                // midCount is the number of whole bytes between the first and the last byte of the
                // range; a 2-byte range has none.
                var midCount = dataRange.ByteCount - 2;

                ulong result = 0;

                var mask = GetMask(dataRange.Start.Bit);
                var value = (long)(convertedData[dataRange.Start.Byte] & mask);
                // The first byte's masked bits must sit above every middle byte and above the
                // End.Bit + 1 bits that the last byte supplies. With Start.Bit 4, 3 bytes and
                // End.Bit 3, the shift is 8 + 4 = 12.
                var shift = (midCount * 8) + (dataRange.End.Bit + 1);


                result = (ulong)(value << shift);

                // Middle bytes are used whole. Each one is shifted a byte less than the one before
                // it, down to End.Bit + 1 for the byte next to the last.
                for (int i = 0; i < midCount; i++)
                {
                    shift = ((midCount - (i + 1)) * 8) + (dataRange.End.Bit + 1);
                    var mid = (ulong)convertedData[dataRange.Start.Byte + (i + 1)] << shift;

                    result += mid;
                }

                // The end mask keeps bits 0 through End.Bit, counted from the most significant
                // end. Shifting right by 7 - End.Bit then moves them to the bottom of the result.
                mask = GetMask(dataRange.End.Bit, false);
                var endData = (ulong)(convertedData[dataRange.End.Byte] & mask);
                endData >>= 7 - dataRange.End.Bit;

                // Worked example: big-endian { 0x12, 0x34, 0x56 } with the range from byte 0 bit 4
                // to byte 2 bit 3. The first byte gives 0x02 << 12 = 0x2000, the middle byte gives
                // 0x34 << 4 = 0x340, and the last byte gives 0x50 >> 4 = 0x05. The sum is 0x2345,
                // the middle 16 bits of 0x123456.
                result += endData;

                return result;
            }
            else
            {
                // A ByteCount below 1 means the range covers no byte, and no value can be read.
                throw new InvalidOperationException("Data Range Invalid");
            }
        }
        private static float GetFloatValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            // The bits read are the IEEE value's bits, so they are reinterpreted, not converted.
            return BitConverter.ToSingle(BitConverter.GetBytes((uint)GetULongValue(data, dataRange, lengthType, endian)), 0);
        }
        private static double GetDoubleValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian)
        {
            // As with float, the range's bits are the IEEE 754 bit pattern, and Int64BitsToDouble
            // reinterprets them without converting. A double therefore needs a 64-bit range to
            // hold more than the low bits of the pattern.
            return BitConverter.Int64BitsToDouble((long)GetULongValue(data, dataRange, lengthType, endian));
        }

        #endregion

        #region 열거형 계산

        /// <summary>
        /// 열거형값을 반환하는 메서드이다
        /// </summary>
        /// <param name="data">값이 추출될 바이트 데이터</param>
        /// <param name="dataRange">바이트 데이터에서 값이 존재하는 바이트 데이터 범위</param>
        /// <param name="lengthType">길이 모드</param>
        /// <param name="endian">엔디안 모드</param>
        /// <param name="enumType">열거형 타입</param>
        /// <returns>찾은 값</returns>
        private static object GetEnumValue(byte[] data, DataRange dataRange, DataLengthType lengthType, EndianType endian, Type enumType)
        {
            try
            {
                var convertedRange = dataRange;

                // The raw bits are narrowed to int and matched against the enum's values. A value
                // wider than 32 bits keeps only its low 32 bits before the lookup.
                var value = (int)GetULongValue(data, convertedRange, lengthType, endian);

                return GetEnumValue(enumType, value);
            }
            catch (Exception)
            {
                // Any failure while reading gives the enum member for 0. If no member has 0, the
                // lookup falls back to the first element again, so a read error never reaches the
                // caller as an exception.
                return GetEnumValue(enumType, 0);
            }
        }
        private static Enum GetEnumValue(Type enumType, int value)
        {
            // The lookup unboxes each member to int, so the enum's underlying type must be int;
            // unboxing a member of any other underlying type throws InvalidCastException. The enum
            // must have at least one member, or the fallback GetValue(0) throws.
            Array enumArray = Enum.GetValues(enumType);

            for (int i = 0; i < enumArray.Length; i++)
            {
                // This is a linear search. If several members share the value, the first one in
                // Enum.GetValues order wins.
                if ((int)enumArray.GetValue(i) == value)
                {
                    return (Enum)enumArray.GetValue(i);
                }
            }

            // A value matching no member does not fail: it maps to the first element
            // Enum.GetValues returns. An unknown raw value such as 99 therefore reads as that
            // default member.
            return (Enum)enumArray.GetValue(0);
        }

        #endregion

        #region 배열 계산

        /// <summary>
        /// 배열 형변환된 값을 반환하는 메서드이다
        /// </summary>
        /// <param name="type">반환받고자 하는 배열의 타입</param>
        /// <param name="data">값이 추출될 바이트 데이터</param>
        /// <param name="dataRange">바이트 데이터에서 값이 존재하는 바이트 데이터 범위</param>
        /// <param name="lengthType">길이 모드</param>
        /// <param name="endian">엔디안 모드</param>
        /// <param name="encoding">문자열해석을 위한 인코딩</param>
        /// <param name="arrayLength">각 차원별 배열의 개수</param>
        /// <returns>찾은 값</returns>
        private static object GetArrayValue(Type type, byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, Encoding encoding, int[] arrayLength)
        {
            // arrayLength must be non-null. One-dimensional types use arrayLength[0] as the
            // element count, and jagged types use arrayLength[0] as the number of rows and
            // arrayLength[1] as the number of elements in each row. A shorter array throws
            // IndexOutOfRangeException.
            if (type == typeof(byte[]))
            {
                return GetByteArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(sbyte[]))
            {
                return GetSByteArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(short[]))
            {
                return GetShortArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(ushort[]))
            {
                return GetUShortArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(int[]))
            {
                return GetIntArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(uint[]))
            {
                return GetUIntArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(long[]))
            {
                return GetLongArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(ulong[]))
            {
                return GetULongArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(float[]))
            {
                return GetFloatArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(double[]))
            {
                return GetDoubleArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(bool[]))
            {
                return GetBoolArrayValue(data, startDataRange, lengthType, endian, arrayLength[0]);
            }
            else if (type == typeof(string[]))
            {
                return GetStringArrayValue(data, startDataRange, lengthType, endian, encoding, arrayLength[0]);
            }
            else if (type == typeof(byte[][]))
            {
                return GetByteArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(sbyte[][]))
            {
                return GetSByteArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(short[][]))
            {
                return GetShortArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(ushort[][]))
            {
                return GetUShortArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(int[][]))
            {
                return GetIntArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(uint[][]))
            {
                return GetUIntArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(long[][]))
            {
                return GetLongArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(ulong[][]))
            {
                return GetULongArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(float[][]))
            {
                return GetFloatArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(double[][]))
            {
                return GetDoubleArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(bool[][]))
            {
                return GetBoolArrayArrayValue(data, startDataRange, lengthType, endian, arrayLength[0], arrayLength[1]);
            }
            else if (type == typeof(string[][]))
            {
                return GetStringArrayArrayValue(data, startDataRange, lengthType, endian, encoding, arrayLength[0], arrayLength[1]);
            }
            else throw new NotSupportedException("Not Supported Type");
        }
        private static object GetByteArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            byte[] arrays = new byte[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetByteValue(data, tempDataRange, lengthType, endian);
                arrays[i] = array;
                // Each element uses the same range width. The range then moves forward by its own
                // Size, so elements are packed back to back. With Size 8 and three elements
                // starting at byte 0, the reads are bytes 0, 1 and 2.
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetByteArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            // Jagged arrays are filled row by row. A single running range carries on from the end
            // of one row to the start of the next, so byte[2][3] read from byte 0 covers bytes 0
            // to 5 in order.
            byte[][] arrays = new byte[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new byte[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetByteValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    // Jagged readers step by a fixed width (8 here; 16, 32 or 64 for the wider
                    // types, 1 for bool) instead of by the range's Size. If Size is not that
                    // width, the elements overlap or leave gaps.
                    tempDataRange.Offset(8);
                }
            }

            return arrays;
        }
        private static object GetSByteArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            sbyte[] arrays = new sbyte[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetSByteValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetSByteArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            sbyte[][] arrays = new sbyte[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new sbyte[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetSByteValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    tempDataRange.Offset(8);
                }
            }

            return arrays;
        }
        private static object GetShortArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            short[] arrays = new short[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetShortValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetShortArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            short[][] arrays = new short[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new short[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetShortValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    // short rows step by 16 whatever the range's Size. A range wider than 16 bits
                    // therefore overlaps the next element, and its extra high bits are cut off by
                    // the cast.
                    tempDataRange.Offset(16);
                }
            }

            return arrays;
        }
        private static object GetUShortArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            ushort[] arrays = new ushort[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetUShortValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetUShortArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            ushort[][] arrays = new ushort[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new ushort[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetUShortValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    tempDataRange.Offset(16);
                }
            }

            return arrays;
        }
        private static object GetIntArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            int[] arrays = new int[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetIntValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetIntArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            int[][] arrays = new int[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new int[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetIntValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    // int and uint rows step by 32, and long, ulong and double rows step by 64.
                    // The fixed step is why the range should be exactly the element width.
                    tempDataRange.Offset(32);
                }
            }

            return arrays;
        }
        private static object GetUIntArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            uint[] arrays = new uint[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetUIntValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetUIntArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            uint[][] arrays = new uint[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new uint[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetUIntValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    tempDataRange.Offset(32);
                }
            }

            return arrays;
        }
        private static object GetLongArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            long[] arrays = new long[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetLongValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetLongArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            long[][] arrays = new long[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new long[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetLongValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    tempDataRange.Offset(64);
                }
            }

            return arrays;
        }
        private static object GetULongArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            ulong[] arrays = new ulong[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetULongValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetULongArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            ulong[][] arrays = new ulong[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new ulong[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetULongValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    tempDataRange.Offset(64);
                }
            }

            return arrays;
        }
        private static object GetFloatArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            float[] arrays = new float[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetFloatValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetFloatArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            float[][] arrays = new float[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new float[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetFloatValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    // float rows step by 32 bits. Each element is the raw bit pattern
                    // reinterpreted by GetFloatValue, so a Size other than 32 puts misaligned bits
                    // into the pattern.
                    tempDataRange.Offset(32);
                }
            }

            return arrays;
        }
        private static object GetDoubleArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            double[] arrays = new double[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetDoubleValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetDoubleArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            double[][] arrays = new double[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new double[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetDoubleValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    tempDataRange.Offset(64);
                }
            }

            return arrays;
        }
        private static object GetBoolArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength)
        {
            bool[] arrays = new bool[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                var array = GetBoolValue(data, tempDataRange, lengthType, endian);

                arrays[i] = array;
                tempDataRange.Offset(tempDataRange.Size);
            }

            return arrays;
        }
        private static object GetBoolArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, int arrayLength1, int arrayLength2)
        {
            bool[][] arrays = new bool[arrayLength1][];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength1; i++)
            {
                arrays[i] = new bool[arrayLength2];
                for (int j = 0; j < arrayLength2; j++)
                {
                    var array = GetBoolValue(data, tempDataRange, lengthType, endian);

                    arrays[i][j] = array;
                    // bool rows step one bit at a time. With a 1-bit range, each element is a
                    // single flag, read from the most significant bit of each byte downward.
                    tempDataRange.Offset(1);
                }
            }

            return arrays;
        }
        private static object GetStringArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, Encoding encoding, int arrayLength)
        {
            string[] arrays = new string[arrayLength];
            DataRange tempDataRange = startDataRange;
            for (int i = 0; i < arrayLength; i++)
            {
                // Each string is read with the same Size as the first. In the fill-to-end case,
                // later reads can ask for bytes past the buffer end, and they only succeed when a
                // zero byte ends the string first.
                var array = GetStringValue(data, tempDataRange, lengthType, endian, encoding);
                // A null from GetStringValue, such as an unterminated string running past the
                // buffer end, ends the loop. The remaining slots stay null instead of an exception
                // being thrown.
                if (array == null) break;
                arrays[i] = array.Trim();
                // The range moves past the zero-trimmed text and one terminator byte, counting
                // characters as bytes. That holds only for single-byte encodings. Example:
                // "AB\0CD\0" gives "AB", moves forward (2 + 1) * 8, and reads "CD" from byte 3.
                tempDataRange.Offset((array.Length + 1) * 8);
            }

            return arrays;
        }
        private static object GetStringArrayArrayValue(byte[] data, DataRange startDataRange, DataLengthType lengthType, EndianType endian, Encoding encoding, int arrayLength1, int arrayLength2)
        {
            string[][] arrays = new string[arrayLength1][];

            return arrays;
        }

        #endregion

        #region 기본 계산

        /// <summary>
        /// With row true, the mask keeps the bits from bit to the end of the byte (bit 3 gives
        /// 0x1F), which trims what comes before a range's start. With row false, it keeps bits 0
        /// through bit (bit 3 gives 0xF0), which trims what comes after a range's end.
        /// </summary>
        private static byte GetMask(int bit, bool row = true)
        {
            if (row)
            {
                switch (bit)
                {
                    case 0:
                        return 0xFF;
                    case 1:
                        return 0x7F;
                    case 2:
                        return 0x3F;
                    case 3:
                        return 0x1F;
                    case 4:
                        return 0x0F;
                    case 5:
                        return 0x07;
                    case 6:
                        return 0x03;
                    case 7:
                        return 0x01;
                }
            }
            else
            {
                switch (bit)
                {
                    case 0:
                        return 0x80;
                    case 1:
                        return 0xC0;
                    case 2:
                        return 0xE0;
                    case 3:
                        return 0xF0;
                    case 4:
                        return 0xF8;
                    case 5:
                        return 0xFC;
                    case 6:
                        return 0xFE;
                    case 7:
                        return 0xFF;
                }
            }

            // A bit outside 0 to 7 gives 0x00, which clears the whole byte, so a bad bit index
            // reads as zero bits instead of failing.
            return 0x00;
        }
        private static bool TrueOrFalse(byte b, int bit)
        {
            byte mask = 0xFF;
            switch (bit)
            {
                case 0:
                    mask = 0x80;
                    break;
                case 1:
                    mask = 0x40;
                    break;
                case 2:
                    mask = 0x20;
                    break;
                case 3:
                    mask = 0x10;
                    break;
                case 4:
                    mask = 0x08;
                    break;
                case 5:
                    mask = 0x04;
                    break;
                case 6:
                    mask = 0x02;
                    break;
                case 7:
                    mask = 0x01;
                    break;
            }

            return (b & mask) == mask;
        }

        #endregion
    }
}
