/*
 * Holds one named int value of an enum key and gives it value equality: two members are equal when
 * both Name and Value match, with names compared case-sensitively. The hash uses the lower-cased
 * Name, so members that differ only in case may share a hash but are still unequal. Clone produces
 * a separate member with the same name and value.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Jaltavel
{
    /// <summary>
    /// EnumIntKey类的成员类型（int）。
    /// </summary>
    [Serializable]
    public class EnumIntMember : EnumMember<int>
    {
        /// <summary>
        /// 构造函数，创建一个EnumIntMember实例。
        /// </summary>
        /// <param name="name">枚举成员名称。</param>
        /// <param name="value">数据值。</param>
        public EnumIntMember(string name, int value):
            base(name, value)
        {
        }

        /// <summary>
        /// 比较两EnumIntMember对象实例是否相同。
        /// </summary>
        /// <param name="obj">对象实例。</param>
        /// <returns>返回两个对象是否相同的布尔值。</returns>
        public override bool Equals(object obj)
        {
            EnumIntMember key = obj as EnumIntMember;
            if(key == null)
                return false;
            return Name == key.Name && Value == key.Value;
        }

        /// <summary>
        /// 获取散列码。
        /// </summary>
        public override int GetHashCode()
        {
            // Equal members have identical names, so they always produce the same hash; "Red" and
            // "RED" also hash alike, yet Equals returns false for them.
            return Name.ToLower().GetHashCode();
        }

        /// <summary>
        /// “相等”运算符重载。
        /// </summary>
        /// <param name="x">EnumIntMember对象实例。</param>
        /// <param name="y">EnumIntMember对象实例。</param>
        /// <returns>返回两个EnumIntMember对象实例每个部分是否完全相等的布尔值。</returns>
        public static bool operator == (EnumIntMember x, EnumIntMember y)
        {
            // The reference check comes first and covers both the same instance and two nulls; the
            // object casts keep this operator from calling itself recursively.
            if((object)x == (object)y)
                return true;
            if((object)x == null || (object)y == null)
                return false;
            return x.Name == y.Name && x.Value == y.Value;
        }

        /// <summary>
        /// “不相等”运算符重载。
        /// </summary>
        /// <param name="x">EnumIntMember对象实例。</param>
        /// <param name="y">EnumIntMember对象实例。</param>
        /// <returns>返回两个EnumIntMember对象实例每个部分是否不相等的布尔值。</returns>
        public static bool operator != (EnumIntMember x, EnumIntMember y)
        {
            return !(x == y);
        }

        /// <summary>
        /// 克隆此对象。
        /// </summary>
        /// <returns>克隆生成的新对象。</returns>
        public override object Clone()
        {
            return new EnumIntMember (Name.Clone() as string, Value);
        }
    }
}
