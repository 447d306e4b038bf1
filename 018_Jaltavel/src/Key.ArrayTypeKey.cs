/*
 * Key for array-typed data that adds an element-type string and a sizes array to a basic key. Its
 * runtime type still comes from the inherited Type string, parsed by TypeParser.
 */
using System;
using System.Diagnostics;

namespace Jaltavel
{
    /// <summary>
    /// 配列使用時のキーを表すクラスです。
    /// </summary>
    [Serializable]
    public class ArrayTypeKey : BasicTypeKey
    {
        #region 変数
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string baseType = string.Empty;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int[] length;
        #endregion

        #region プロパティ
        /// <summary>
        /// 配列時のキーがもつ型データの基本情報文字列表現を取得または設定します。
        /// </summary>
        public string BaseType
        {
            get { return baseType; }
            set { baseType = value; }
        }

        /// <summary>
        /// Holds one size per dimension, and the setter keeps the caller's array itself rather than
        /// a copy.
        /// </summary>
        public int[] Length
        {
            get { return length; }
            set { length = value; }
        }
        #endregion
        #region Keyの実装
        public override Type GetKeyType() {
            return TypeParser.Parse(Type);
        }

        /// <summary>
        /// 自身のコピーを返します。
        /// </summary>
        /// <returns>自身のコピー</returns>
        public override object Clone()
        {
            // The strings are copied field by field, but the length array is assigned by
            // reference. The clone and the original therefore share it, and an element change made
            // through one is seen by the other.
            return new ArrayTypeKey() { Name = this.Name.Clone() as string, Position = this.Position.Clone() as string, Type = this.Type.Clone() as string, baseType = this.baseType.Clone() as string, length = this.length };
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// <see cref="ArrayTypeKey"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public ArrayTypeKey() { }
        /// <summary>
        /// Only the element type and sizes are set here; Name, Position and Type keep whatever
        /// defaults the base class gives them.
        /// </summary>
        public ArrayTypeKey(string baseType, int[] length) {
            this.baseType = baseType;
            this.length = length;
        }
        #endregion
    }
}
