using System;
using System.Text;

namespace Jaltavel
{
    /// <summary>
    /// Acsii인코딩을 이용하여 데이터를 가져오기 위한 클래스
    /// </summary>
    public class AsciiDataParser : BinaryDataParser
    {
        /// <summary>
        /// Acsii인코딩을 이용하여 데이터를 가져오기 위한 클래스
        /// </summary>
        /// <param name="encoding">인코딩</param>
        public AsciiDataParser(Encoding encoding) : base(encoding)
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
            // Casts the untyped result to T. A mismatch between T and the runtime type of the
            // value throws InvalidCastException here.
            return (T)GetValue(typeof(T), encoding, data, position, lengthType, endian, arrayLength);
        }
        #endregion

        /// <summary>
        /// 데이터에서 원하는 자료형(T)으로 형변환된 값을 반환하는 메서드이다
        /// </summary>
        /// <param name="returnType">가져올 데이터 타입</param>
        /// <param name="encoding">문자열 해석을 위한 인코딩</param>
        /// <param name="data">값을 가져올 바이트배열</param>
        /// <param name="position">바이트배열에서의 시작위치</param>
        /// <param name="lengthType">길이타입</param>
        /// <param name="endian">엔디안</param>
        /// <param name="arrayLength">배열의 개수(배열이 아닐 때는 null로 세팅)</param>
        /// <returns>요구된 자료형(T)을 가진 값(object)</returns>
        public static new object GetValue(Type returnType, Encoding encoding, byte[] data, string position, DataLengthType lengthType, EndianType endian, int[] arrayLength)
        {
            // All decoding is delegated unchanged, so ASCII and binary fields share the same bit
            // ranges, byte order and type rules.
            return BinaryDataParser.GetValue(returnType, encoding, data, position, lengthType, endian, arrayLength);
        }
    }
}
