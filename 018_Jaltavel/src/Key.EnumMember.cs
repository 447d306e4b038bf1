/*
 * Named value of type T that belongs to an enumeration key. Subclasses supply Clone, and both the
 * name and the value can still be changed after construction.
 */
using System;
using System.Diagnostics;

namespace Jaltavel
{
    /// <summary>
    /// 列挙型メンバ用クラスです。
    /// </summary>
    [Serializable]
    public abstract class EnumMember<T> : ICloneable
    {
        #region 変数
        /// <summary>
        /// Both backing fields are hidden from the debugger's view, so only the Name and Value
        /// properties are shown.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string name = string.Empty;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T value;
        #endregion
        #region コンストラクタ
        /// <summary>
        /// 指定した情報で、<see cref="EnumMember{T}"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="name">名前</param>
        /// <param name="value">値</param>
        public EnumMember(string name, T value)
        {
            this.name = name;
            this.value = value;
        }
        #endregion
        #region プロパティ
        /// <summary>
        /// 列挙型名を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 列挙型の値を取得または設定します。
        /// </summary>
        public T Value
        {
            get { return value; }
            // this.value is needed because the setter's implicit parameter is also named value and
            // would otherwise hide the field.
            set { this.value = value; }
        }
        #endregion

        #region 抽象メソッド
        /// <summary>
        /// 自身のコピーを返します。
        /// </summary>
        /// <returns>自身のコピー</returns>
        public abstract object Clone();
        #endregion
    }
}
