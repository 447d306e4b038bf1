/*
 * Base for serializable, cloneable named items: it keeps one name string, returns it from
 * ToString, and leaves copying to subclasses through the abstract Clone.
 */
using System;
using System.Diagnostics;

namespace Jaltavel
{
    /// <summary>
    /// 情報を規定する抽象クラスです。
    /// </summary>
    /// <typeparam name="T">種類を表す型</typeparam>
    [Serializable]
    public abstract class Information<T> : ICloneable
    {
        #region 変数
        /// <summary>
        /// The field is hidden from the debugger's variable view, so the name shows up only once,
        /// through the Name property.
        /// </summary>
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.Never)]
        private string name = string.Empty;
        #endregion
        #region プロパティ
        /// <summary>
        /// 名称を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        #endregion
        #region コンストラクタ
        /// <summary>
        /// <see cref="Information{T}"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        public Information() { }
        /// <summary>
        /// <see cref="Information{T}"/>クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="name">名称</param>
        public Information(string name)
        {
            // A null name is stored as is, replacing the empty-string default, and ToString then
            // returns null.
            this.name = name;
        }
        #endregion
        #region 実装
        /// <summary>
        /// 現在のインスタンスの名称を文字列で返します。
        /// </summary>
        /// <returns>名称</returns>
        public override string ToString()
        {
            // Only the name is returned, so two items with the same name print the same.
            return name;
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
