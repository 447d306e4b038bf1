/*
 * Enumeration key holding an ordered list of members. Subclasses create members through the public
 * AddEnumMember factory and store them with the protected overload. Lookup, removal, counting and
 * enumeration all work on that one list. EnumName is another way to reach the inherited Name.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Jaltavel
{
    /// <summary>
    /// 列挙型キー用クラスです。
    /// </summary>
    [Serializable]
    public abstract class EnumKey<T> : Key, IEnumerable<EnumMember<T>>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        protected List<EnumMember<T>> members = new List<EnumMember<T>>();
        public EnumKey() { }
        public abstract EnumMember<T> AddEnumMember(string name, T value);

        /// <summary>
        /// 列挙型メンバを追加します。
        /// </summary>
        /// <param name="item">列挙型キー情報</param>
        protected void AddEnumMember(EnumMember<T> item)
        {
            // No duplicate check is made, so several members can share a name, and FindEnumMember
            // only ever returns the first of them.
            members.Add(item);
        }

        /// <summary>
        /// 列挙型メンバを削除します。
        /// </summary>
        /// <param name="name">列挙型メンバ名</param>
        /// <returns>削除成功時：true、削除失敗時：false</returns>
        public bool RemoveEnumMember(string name)
        {
            // The member is found first and then removed by reference, so only the earliest member
            // with this name goes. A missing name returns false and leaves the list unchanged.
            EnumMember<T> member = FindEnumMember(name);
            if (member == null)
                return false;
            else
                return members.Remove(member);
        }

        /// <summary>
        /// 列挙型メンバをすべてクリアします。
        /// </summary>
        public void ClearEnumMember()
        {
            members.Clear();
        }

        /// <summary>
        /// 列挙型メンバを検索します。
        /// </summary>
        /// <param name="name">列挙型メンバ名</param>
        /// <returns>検索結果</returns>
        public EnumMember<T> FindEnumMember(string name)
        {
            foreach (EnumMember<T> member in members)
            {
                // Names are compared with ordinal, case-sensitive string equality, in insertion
                // order.
                if (member.Name == name)
                    return member;
            }
            return null;
        }

        /// <summary>
        /// 列挙型メンバ数を取得します。
        /// </summary>
        public int EnumMemberCount
        {
            get { return members.Count; }
        }

        /// <summary>
        /// 列挙型名を取得または設定します。
        /// </summary>
        public string EnumName {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// 列挙型メンバをすべて取得します。
        /// </summary>
        public EnumMember<T>[] EnumMembers
        {
            // Each call returns a new array, so changing that array does not affect the key's
            // list.
            get { return members.ToArray(); }
        }
        #region IEnumerable<EnumMember<T>> および IEnumerable メンバの実装
        public IEnumerator<EnumMember<T>> GetEnumerator()
        {
            // This enumerates the live list, so adding or removing members during a foreach makes
            // the enumerator throw InvalidOperationException.
            return members.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }
}
