/*
 * Key whose runtime type is found by looking up its Type string in TypeParser, which yields
 * UnknownType for an unrecognised string; Clone copies the Name, Position and Type strings.
 */
using System;

namespace Jaltavel
{
    /// <summary>
    /// 基本型の型情報を持つキーを表すクラスです。
    /// </summary>
    [Serializable]
    public class BasicTypeKey : Key
    {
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
            return new BasicTypeKey() { Name = this.Name.Clone() as string, Position = this.Position.Clone() as string, Type = Type.Clone() as string};
        }
        #endregion
    }
}
