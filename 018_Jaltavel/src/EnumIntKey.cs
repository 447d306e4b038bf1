/*
 * Represents an enum key whose members carry int values, creating each member as an EnumIntMember.
 * Keys are compared, hashed and cloned member by member. Members are matched by name through
 * FindEnumMember, so two keys with the same name/value pairs are equal whatever order the members
 * were added in. Hashing uses only the lower-cased Name, so keys that compare equal get the same
 * hash. GetKeyType resolves the key's Name into a runtime type.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Jaltavel
{
    /// <summary>
    /// 枚举型Key类。
    /// </summary>
    [Serializable]
    public class EnumIntKey : EnumKey<int>
    {
        /// <summary>
        /// 重载方法AddEnumMember，添加一项int类型的枚举成员。
        /// </summary>
        /// <param name="name">枚举成员名称。</param>
        /// <param name="value">枚举成员值。</param>
        /// <returns>返回这个枚举成员。</returns>
        public override EnumMember<int> AddEnumMember(string name, int value)
        {
            // Wraps the pair in an EnumIntMember because the foreach loops below cast every entry
            // of members to EnumIntMember.
            EnumIntMember m = new EnumIntMember(name, value);
            AddEnumMember (m);
            return m;
        }

        /// <summary>
        /// 比较两EnumIntKey对象实例是否相同。
        /// </summary>
        /// <param name="obj">对象实例。</param>
        /// <returns>返回两个对象是否相同的布尔值。</returns>
        public override bool Equals(object obj)
        {
            EnumIntKey key = obj as EnumIntKey;
            if(key == null)
                return false;
            if(base.Equals(obj) == false)       // 比较名称，表达式类型
                return false;
            if(EnumMemberCount != key.EnumMemberCount) // 比较枚举成员个数
                return false;
            foreach(EnumIntMember m in members)         // 逐个比较枚举成员
            {
                // Looking members up by name rather than by position makes the check independent
                // of order: {A=1,B=2} equals {B=2,A=1}, but {A=1,B=3} fails at B.
                EnumMember<int> m2 = key.FindEnumMember (m.Name);
                if(m2 == null)
                    return false;
                if(m.Value != m2.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// 获取散列码。
        /// </summary>
        public override int GetHashCode()
        {
            return Name.ToLower().GetHashCode();
        }

        /// <summary>
        /// “相等”运算符重载。
        /// </summary>
        /// <param name="x">EnumIntKey对象实例。</param>
        /// <param name="y">EnumIntKey对象实例。</param>
        /// <returns>返回两个EnumIntKey对象实例每个部分是否完全相等的布尔值。</returns>
        public static bool operator == (EnumIntKey x, EnumIntKey y)
        {
            // Casting to object forces a reference comparison; without it these lines would call
            // this operator again and recurse. Two null references count as equal.
            if((object)x == (object)y)
                return true;
            if((object)x == null || (object)y == null)
                return false;
            // Unlike Equals, which defers to the base comparison, this operator checks Name, Type,
            // EnumName and member count directly.
            if(x.Name != y.Name || x.Type != y.Type || x.EnumName != y.EnumName || x.EnumMemberCount != y.EnumMemberCount)
                return false;
            foreach(EnumIntMember m in x.members)       // 逐个比较枚举成员
            {
                EnumMember<int> m2 = y.FindEnumMember (m.Name);
                if(m2 == null)
                    return false;
                if(m.Value != m2.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// “不相等”运算符重载。
        /// </summary>
        /// <param name="x">EnumIntKey对象实例。</param>
        /// <param name="y">EnumIntKey对象实例。</param>
        /// <returns>返回两个EnumIntKey对象实例每个部分是否不相等的布尔值。</returns>
        public static bool operator != (EnumIntKey x, EnumIntKey y)
        {
            return !(x == y);
        }

        /// <summary>
        /// 克隆此对象。
        /// </summary>
        /// <returns>克隆生成的新对象。</returns>
        public override object Clone()
        {
            EnumIntKey key = new EnumIntKey ();
            key.Name = Name.Clone() as string;
            key.Position = Position.Clone() as string;
            key.Type = Type.Clone() as string;
            // Each member is cloned and added through the member-taking AddEnumMember overload, so
            // the copy holds its own EnumIntMember objects.
            foreach(EnumIntMember m in members)
            {
                key.AddEnumMember(m.Clone() as EnumIntMember);
            }
            return key;
        }

        public override System.Type GetKeyType()
        {
            System.Type ty = TypeParser.Parse (Name);
            // When Parse reports UnknownType, the key falls back to the general Enum type instead
            // of returning UnknownType.
            if(ty == typeof(UnknownType))
                return typeof(Enum);
            return ty;
        }
    }
}
