/*
 * Maps type-name strings to runtime Types. The static constructor fills a static dictionary once
 * with twelve primitive keywords, Enum, and one- and two-level jagged array forms, and that
 * dictionary answers exact lookups. A string with sizes in brackets, such as "Int32[4]", is
 * matched by a regex built from the same twelve keywords, rewritten to "Int32[]" or "Int32[][]"
 * and looked up again. Callers can add or remove entries by a type's short name. Unresolvable
 * strings become typeof(UnknownType), not null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Jaltavel
{
    public static class TypeParser
    {
        #region 定数
        // BasicTypeのキーワード
        private const string KEYWORD_SBYTE = "SByte";
        private const string KEYWORD_BYTE = "Byte";
        private const string KEYWORD_INT16 = "Int16";
        private const string KEYWORD_UINT16 = "UInt16";
        private const string KEYWORD_INT32 = "Int32";
        private const string KEYWORD_UINT32 = "UInt32";
        private const string KEYWORD_INT64 = "Int64";
        private const string KEYWORD_UINT64 = "UInt64";
        private const string KEYWORD_SINGLE = "Single";
        private const string KEYWORD_DOUBLE = "Double";
        private const string KEYWORD_STRING = "String";
        private const string KEYWORD_BOOLEAN = "Boolean";
        // 列挙型のキーワード
        private const string KEYWORD_ENUM = "Enum";
        #endregion

        #region フィールド
        // TypeKeyとTypeを関連付ける辞書
        private static Dictionary<string, Type> dic;
        // 配列項目検査用の正規表現
        private static Regex regex;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// <see cref="TypeParser"/>の静的初期化を行います。
        /// </summary>
        static TypeParser() {
            // The dictionary has to exist before Register fills it. The custom comparer keeps
            // lookups case-sensitive.
            dic = new Dictionary<string, Type>(new KeyComparer());

            // 型の登録
            Register();

            // 正規表現を作成
            StringBuilder builder = new StringBuilder();
            // The regex is built only from the fixed keyword list, so types added later through
            // Register(Type[]) cannot be written with sizes in brackets.
            builder.Append(@"^(?<type>");
            foreach (string keyword in GetBasicKeywords()) {
                builder.AppendFormat("{0}|", keyword);
            }
            // For "Int32[ 4 ][8]", type captures Int32, size1 captures 4 and size2 captures 8.
            // Either size may be empty, and if more than two bracket pairs follow, size2 holds the
            // last one. The pattern has no end anchor, so only the start of the string has to fit.
            builder.Append(@")\[\s*(?<size1>\d*)\s*\](\[\s*(?<size2>\d*)\s*\])*");
            regex = new Regex(builder.ToString(), RegexOptions.Compiled);
        }
        #endregion

        #region メソッド(クラス)
        /// <summary>
        /// 指定した型の文字列から型情報を取得し、返します。
        /// </summary>
        /// <param name="typeString">型の文字列</param>
        /// <returns>
        /// 解析成功時：型情報
        /// 解析失敗時：UnknownType
        /// </returns>
        public static Type Parse(string typeString) {
            // 型が登録されていれば、その型を返す
            if (dic.ContainsKey(typeString)) {
                // Exact registered strings, including bracket forms with no sizes such as
                // "Int32[]", are answered here without running the regex.
                return dic[typeString];
            }

            // 配列の場合
            Type returnType = null;
            // Sized array notation reaches this branch: "Byte[16]" misses the lookup, is rewritten
            // to "Byte[]" and resolves to byte[].
            if (IsArray(typeString, out returnType)) {
                return returnType;
            }

            // Returning a marker type instead of null lets callers use the result without a null
            // check; for example, "Decimal" gives UnknownType.
            return typeof(UnknownType);
        }

        /// <summary>
        /// RCL向けに独自データ型の登録処理を行います。
        /// </summary>
        private static void Register() {
            // 基本型を登録
            RegisterBasicType();

            // 列挙型を登録
            RegisterEnumType();

            // 配列を登録
            RegisterBasicArray();
        }

        /// <summary>
        /// RCL向けに独自の基本データ型の登録処理を行います。
        /// </summary>
        private static void RegisterBasicType() {
            // Dictionary.Add throws on a duplicate key, so each key may appear only once across
            // the three registration methods.
            dic.Add(KEYWORD_SBYTE, typeof(sbyte));
            dic.Add(KEYWORD_BYTE, typeof(byte));
            dic.Add(KEYWORD_INT16, typeof(Int16));
            dic.Add(KEYWORD_UINT16, typeof(UInt16));
            dic.Add(KEYWORD_INT32, typeof(Int32));
            dic.Add(KEYWORD_UINT32, typeof(UInt32));
            dic.Add(KEYWORD_INT64, typeof(Int64));
            dic.Add(KEYWORD_UINT64, typeof(UInt64));
            dic.Add(KEYWORD_SINGLE, typeof(Single));
            dic.Add(KEYWORD_DOUBLE, typeof(Double));
            dic.Add(KEYWORD_STRING, typeof(string));
            dic.Add(KEYWORD_BOOLEAN, typeof(Boolean));
        }

        /// <summary>
        /// RCL向けに独自の列挙型の登録処理を行います。
        /// </summary>
        private static void RegisterEnumType() {
            dic.Add(KEYWORD_ENUM, typeof(Enum));
        }

        /// <summary>
        /// RCL向けに独自の基本データ型の配列型の登録処理を行います。
        /// </summary>
        private static void RegisterBasicArray() {
            // 1次配列を登録
            dic.Add(string.Format(@"{0}[]", KEYWORD_SBYTE), typeof(sbyte[]));
            // Only these one-level forms and the two-level forms below are registered, so array
            // resolution never yields deeper arrays, rectangular arrays or Enum arrays.
            dic.Add(string.Format(@"{0}[]", KEYWORD_BYTE), typeof(Byte[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_INT16), typeof(Int16[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_UINT16), typeof(UInt16[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_INT32), typeof(Int32[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_UINT32), typeof(UInt32[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_INT64), typeof(Int64[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_UINT64), typeof(UInt64[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_SINGLE), typeof(Single[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_DOUBLE), typeof(Double[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_STRING), typeof(string[]));
            dic.Add(string.Format(@"{0}[]", KEYWORD_BOOLEAN), typeof(Boolean[]));

            // 2次配列を登録
            dic.Add(string.Format(@"{0}[][]", KEYWORD_SBYTE), typeof(sbyte[][]));
            // The two-level entries are jagged arrays, so "Int32[][]" maps to int[][] and not to
            // the rectangular int[,].
            dic.Add(string.Format(@"{0}[][]", KEYWORD_BYTE), typeof(Byte[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_INT16), typeof(Int16[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_UINT16), typeof(UInt16[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_INT32), typeof(Int32[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_UINT32), typeof(UInt32[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_INT64), typeof(Int64[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_UINT64), typeof(UInt64[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_SINGLE), typeof(Single[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_DOUBLE), typeof(Double[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_STRING), typeof(string[][]));
            dic.Add(string.Format(@"{0}[][]", KEYWORD_BOOLEAN), typeof(Boolean[][]));
        }

        /// <summary>
        /// キーワードと型を登録します。
        /// </summary>
        /// <param name="types">登録する型のコレクション</param>
        public static void Register(Type[] types) {
            // Entries are keyed by the short Type.Name without its namespace. Two types with the
            // same name in different namespaces therefore replace each other, and a type named
            // after a built-in keyword, such as Int32, replaces that built-in mapping.
            foreach (Type t in types) {
                if (dic.ContainsKey(t.Name)) {
                    // Removing the old entry first lets a re-registration overwrite it instead of
                    // making Add throw on the duplicate key.
                    dic.Remove(t.Name);
                }
                dic.Add(t.Name, t);
            }
        }

        /// <summary>
        /// キーワードと型を解除します。
        /// </summary>
        /// <param name="types">解除する型のコレクション</param>
        public static void Unregister(Type[] types) {
            foreach (Type t in types) {
                if (dic.ContainsKey(t.Name)) {
                    // Names that are not present are skipped silently, and built-in keywords can
                    // be removed the same way.
                    dic.Remove(t.Name);
                }
            }
        }

        /// <summary>
        /// 指定した型のサイズをbit数で返します。
        /// </summary>
        public static int Sizeof(Type type) {
            // Arrays are handled through their Name: typeof(int[][]).Name is "Int32[][]", which
            // the regex splits to Int32, so the result is the element size, 32, at any nesting
            // depth.
            if (type.IsArray) {
                // 配列の場合は配列の基底データ型を調べる
                Type baseType = ParseArryaBaseTypeString(type.Name);
                if (baseType != null) {
                    return Sizeof(baseType);
                } else {
                    // Element types missing from the regex keyword list, such as decimal[], and
                    // rectangular names such as "Int32[,]" fail to match and give -1.
                    return -1;
                }
            } else {
                if (type == typeof(sbyte) || type == typeof(byte)) {
                    return 8;
                }
                if (type == typeof(Int16) || type == typeof(UInt16)) {
                    return 16;
                }
                if (type == typeof(Int32) || type == typeof(UInt32)) {
                    return 32;
                }
                if (type == typeof(Int64) || type == typeof(UInt64)) {
                    return 64;
                }
                if (type == typeof(Single)) {
                    return 32;
                }
                if (type == typeof(Double)) {
                    return 64;
                }
                if (type == typeof(Boolean)) {
                    // Sizes are in bits, and Boolean counts as one bit rather than its one-byte
                    // storage.
                    return 1;
                }
                // 列挙型
                if (type.BaseType == typeof(Enum)) {
                    // Every concrete enum counts as 32 bits whatever its underlying type, so an
                    // enum declared on byte also gives 32. System.Enum itself has ValueType as its
                    // base and falls through to -1.
                    return 32;
                }
            }
            // String and every other unlisted type return -1 to mean the size is unknown.
            return -1;
        }

        /// <summary>
        /// 引数で指定した型、或いは列挙型が数値型の場合はtrue、そうでない場合はfalseを返します。
        /// </summary>
        public static bool IsNumeric(Type type) {
            // Only the ten listed primitive numeric types give true; Boolean, String and enum
            // types all give false.
            if (type == typeof(sbyte) || type == typeof(byte) || type == typeof(Int16) || type == typeof(UInt16) || type == typeof(Int32) || type == typeof(UInt32) || type == typeof(Int64) || type == typeof(UInt64) || type == typeof(Single) || type == typeof(Double)) {
                return true;
            }
            return false;
        }
        #endregion

        #region メソッド(プライベート)
        /// <summary>
        /// 単次配列で使用可能な値型のキーワードを配列で返します。
        /// </summary>
        private static string[] GetBasicKeywords() {
            // These twelve keywords serve both as dictionary keys and as the regex alternatives.
            // Adding a primitive therefore means updating its constant, RegisterBasicType,
            // RegisterBasicArray and this list together.
            return new string[] {
                KEYWORD_SBYTE,
                KEYWORD_BYTE,
                KEYWORD_INT16,
                KEYWORD_UINT16,
                KEYWORD_INT32,
                KEYWORD_UINT32,
                KEYWORD_INT64,
                KEYWORD_UINT64,
                KEYWORD_SINGLE,
                KEYWORD_DOUBLE,
                KEYWORD_STRING,
                KEYWORD_BOOLEAN
            };
        }

        /// <summary>
        /// 配列表記であるかを検査し、配列表記である場合はtrue、そうでない場合はfalseを返します。
        /// </summary>
        public static bool IsArray(string s, out string type, out int[] size) {
            // The out values are set first, so every false return leaves type empty and size null.
            size = null;
            type = string.Empty;

            var match = regex.Match(s);
            if (match.Success) {
                var size1Group = match.Groups["size1"];
                var size2Group = match.Groups["size2"];
                var typeGroup = match.Groups["type"];

                // 配列の最初の要素数が省略されていた場合はエラー
                if (!size1Group.Success) {
                    return false;
                }

                // 型の記述がなかった場合はエラー
                if (!typeGroup.Success) {
                    return false;
                }

                // 配列の最初の要素数が数値に変換できない場合はエラー、要素数が指定されていない場合はエラー判定しない
                int size1 = -1;
                // An empty first size stays -1, so "Int32[]" gives { -1 }. Digits too large for
                // int, such as 99999999999, fail TryParse and reject the string.
                if (!string.IsNullOrEmpty(size1Group.Value.Trim()) && !int.TryParse(size1Group.Value.Trim(), out size1)) {
                    return false;
                }
                // 二次元配列表記の場合は要素数を取得する
                if (size2Group.Success) {
                    int size2 = -1;
                    // An empty second size also stays -1: "Int32[3][]" gives { 3, -1 }, and
                    // "Int32[3][5]" gives { 3, 5 }.
                    if (string.IsNullOrEmpty(size2Group.Value.Trim()) || int.TryParse(size2Group.Value.Trim(), out size2)) {
                        size = new int[] { size1, size2 };
                    } else {
                        // 二次元配列の要素数が数値に変換できない場合はエラー
                        return false;
                    }
                } else {
                    // 一次元配列表記の場合
                    size = new int[] { size1 };
                }
                type = match.Groups["type"].Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 指定した配列型文字列を解析し、配列データ型を返します。
        /// </summary>
        /// <param name="s">配列型文字列</param>
        /// <param name="type">登録配列型</param>
        /// <returns>解析成功時：true、解析失敗時：false</returns>
        internal static bool IsArray(string s, out Type type) {
            string parseType = string.Empty;
            type = null;
            int[] size = null;
            // 文字列が配列構文を表しているか解析
            if (IsArray(s, out parseType, out size)) {
                // 二次元配列の場合"[][]"を最後の添字に付加し、Typeの生成を行う
                string parseTypeString = size.Length == 1 ? parseType + @"[]" : parseType + @"[][]";
                // The sizes only decide between one and two bracket pairs and are then dropped;
                // for "UInt16[ 2 ][ 3 ]" the lookup key is "UInt16[][]".
                type = ParseArrayString(parseTypeString);
                return type != null;
            }
            // 文字列が配列構文を表していなければfalseを返す
            return false;
        }

        /// <summary>
        /// 配列の登録テーブルから、配列を表しているType文字列からTypeを復元し返します
        /// </summary>
        /// <param name="typeString">Type文字列</param>
        /// <returns>登録されている型、未登録の場合はnull</returns>
        internal static Type ParseArrayString(string typeString) {
            if (dic.ContainsKey(typeString)) {
                return dic[typeString];
            }
            return null;
        }

        /// <summary>
        /// 配列を表す型文字列から、配列の基底要素となる型を解析し返します。
        /// </summary>
        internal static Type ParseArryaBaseTypeString(string arrayTypeString) {
            string parseType = string.Empty;
            int[] size = null;
            if (IsArray(arrayTypeString, out parseType, out size)) {
                // The bare element keyword goes back to Parse, so "Double[4]" yields
                // typeof(double). If that keyword was unregistered, the result is UnknownType
                // rather than null.
                return Parse(parseType);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Equality uses a case-sensitive, culture-aware string.Compare, while the hash is taken
        /// from the upper-cased key. Strings that differ only in case share a hash but never
        /// compare equal, so lookups stay case-sensitive.
        /// </summary>
        private class KeyComparer : IEqualityComparer<string> {
            public bool Equals(string x, string y) {
                return string.Compare(x, y, false) == 0;
            }

            public int GetHashCode(string obj) {
                return obj.ToUpper().GetHashCode();
            }
        }
    }

    /// <summary>
    /// 未知の型の情報を表します。
    /// </summary>
    public class UnknownType {
        /// <summary>
        /// The private constructor means no instance can exist, and the class serves only as the
        /// Type that Parse returns for unrecognised strings.
        /// </summary>
        private UnknownType() {
        }
    }
}
