/*
 * Keeps the list of preference entries and moves their settings to and from one XML element. Add
 * keeps at most one entry per simple type name by replacing any earlier one. Find looks entries up
 * by setting name or by type, and Load uses the name lookup to route each child element to a
 * setting. Save gathers every setting's element under a Preference root. Both Load and Save
 * swallow exceptions.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// プログラムの環境設定項目の格納場所を定義します。
    /// </summary>
    public class PreferencesStore : ICollection<IPreference>
    {
        #region 定数

        /// <summary>
        /// Root element name that Save writes. Load reads from whatever node its caller passes and
        /// does not check this name.
        /// </summary>
        public const string XML_ROOT_NODE = "Preference";

        #endregion

        #region 変数

        List<IPreference> innerList = new List<IPreference>();

        #endregion

        #region コレクション

        /// <summary>
        /// 環境設定項目を追加します。
        /// </summary>
        /// <param name="item">追加したい環境設定項目。</param>
        public void Add(IPreference item)
        {
            IPreference dummyItem = null;
            // 既に含まれている場合は置き換える。
            foreach (var it in innerList)
            {
                // Types are compared by simple name only, so two classes with the same name in
                // different namespaces replace each other. The replaced entry is removed and the
                // new one is appended, so its position in the list changes.
                if (it.GetType().Name == item.GetType().Name)
                {
                    dummyItem = it;
                    break;
                }
            }

            if (dummyItem != null)
            {
                innerList.Remove(dummyItem);
            }
            innerList.Add(item);
        }

        /// <summary>
        /// 格納されている環境設定項目を配列に変換します。
        /// </summary>
        /// <returns>環境設定項目の配列。</returns>
        public IPreference[] ToArray() => innerList.ToArray();

        /// <summary>
        /// 指定された名前の環境設定項目を返します。
        /// </summary>
        /// <param name="name">環境設定の名前。</param>
        /// <returns>環境設定項目が存在する場合はその要素。それ以外の場合は null。</returns>
        public IPreference Find(string name)
        {
            foreach (IPreference item in innerList)
            {
                // Returns the first entry whose setting Name equals name exactly, with case
                // counted. An entry whose Setting is null makes this comparison throw.
                if (item.Setting.Name == name)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 指定された 設定項目の Type を含む環境設定項目を返します。
        /// </summary>
        /// <param name="settingType">環境設定の Type。</param>
        /// <returns>環境設定項目が存在する場合はその要素。それ以外の場合は null。</returns>
        public IPreference Find(Type settingType)
        {
            foreach (IPreference item in innerList)
            {
                // Both the preference's own type and its setting's type are checked with exact
                // equality, so derived types do not match. For example, typeof(LanguageSettings)
                // finds the entry that holds a LanguageSettings.
                if (item.GetType() == settingType)
                {
                    return item;
                }
                if (item.Setting.GetType() == settingType)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 指定された環境設定項目の Type を含む環境設定項目を返します。
        /// </summary>
        /// <typeparam name="TPreference">環境設定の Type。</typeparam>
        /// <returns>環境設定項目が存在する場合はその要素。それ以外の場合は null。</returns>
        public TPreference Find<TPreference>() where TPreference : class => Find(typeof(TPreference)) as TPreference;

        #endregion

        #region IPreferences メンバ

        /// <summary>
        /// 環境設定項目を保存したXMLから起動時の設定を読み込みます。
        /// </summary>
        /// <param name="rootNode">環境設定項目を含む XML ノード。</param>
        public void Load(XmlNode rootNode)
        {
            // An exception stops the loop. Settings read before it keep their loaded values, and
            // the rest keep their current ones. A null rootNode also ends up in this catch.
            try
            {
                // 項目内容を読み込む。
                foreach (XmlNode node in rootNode.ChildNodes)
                {
                    // Each child element goes to the entry whose setting Name equals the element
                    // name. Elements with no matching entry are skipped.
                    IPreference element = this.Find(node.Name);
                    if (element != null)
                    {
                        element.Setting.Load(node);
                    }
                }
            }
            catch (Exception)
            {
                /* 内容の読み込みに失敗したので既定値を代わりに使う。 */
            }
        }

        /// <summary>
        /// 現在の環境設定項目の内容を XML に格納します。
        /// </summary>
        /// <returns>格納した内容の XML ノード。処理に失敗した場合は <c>null</c>。</returns>
        public XmlNode Save(XmlDocument document)
        {
            try
            {
                // Any exception while building makes Save return null and drops the elements
                // already collected. A setting whose Save returns null is simply left out.
                XmlNode rootNode = document.CreateElement(XML_ROOT_NODE);

                foreach (IPreference item in innerList)
                {
                    XmlNode node = item.Setting.Save(document);
                    if (node != null)
                    { rootNode.AppendChild(node); }
                }

                return rootNode;
            }
            catch (Exception)
            {
                /* 内容の保存に失敗した場合。 */
                return null;
            }
        }

        #endregion

        /// <summary>
        /// 指定されたインデックスの環境設定項目を返します。
        /// </summary>
        /// <param name="index">環境設定項目のインデックス。</param>
        /// <returns>指定されたインデックスの環境設定項目。</returns>
        public IPreference this[int index] => innerList[index];

        /// <summary>
        /// 指定された名前の環境設定項目を返します。
        /// </summary>
        /// <param name="name">環境設定の名前。</param>
        /// <returns>環境設定項目が存在する場合はその要素。それ以外の場合は null。</returns>
        public IPreference this[string name] => Find(name);

        /// <summary>
        /// 格納されている環境設定項目を並び替えます。
        /// </summary>
        public void Sort() => innerList.Sort();

        #region ICollection<IPreference> メンバー

        /// <summary>
        /// すべての項目を格納から解除します。
        /// </summary>
        public void Clear()
        {
            innerList.Clear();
        }

        /// <summary>
        /// 環境設定項目が格納されているかどうかを調べます。
        /// </summary>
        /// <param name="item">入っているか調べる項目。</param>
        /// <returns>存在する場合は true。それ以外の場合は false。</returns>
        public bool Contains(IPreference item) => innerList.Contains(item);

        /// <summary>
        /// 指定された名前の環境設定項目が格納されているかどうかを調べます。
        /// </summary>
        /// <param name="name">環境設定の名前。</param>
        /// <returns>存在する場合は true。それ以外の場合は false。</returns>
        public bool Contains(string name) => Find(name) != null;

        /// <summary>
        /// 格納する環境設定項目を指定した配列にコピーします。コピーの開始位置は指定されたインデックスから。
        /// </summary>
        /// <param name="array">コピー先の配列。</param>
        /// <param name="arrayIndex">コピーを開始する要素のインデックス。</param>
        public void CopyTo(IPreference[] array, int arrayIndex) => innerList.CopyTo(array, arrayIndex);

        /// <summary>
        /// 現在の格納件数を取得します。
        /// </summary>
        public int Count => innerList.Count;

        /// <summary>
        /// 読み取り専用かどうかを取得します。常に false です。
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// 環境設定項目を削除します。
        /// </summary>
        /// <param name="item">削除する項目。</param>
        /// <returns>存在する場合は true。それ以外の場合は false。</returns>
        public bool Remove(IPreference item) => innerList.Remove(item);

        #endregion

        #region IEnumerable<IPreference> メンバー

        /// <summary>
        /// Hands out the inner list's enumerator, so adding or removing entries while iterating
        /// throws InvalidOperationException.
        /// </summary>
        public System.Collections.Generic.IEnumerator<IPreference> GetEnumerator()
        {
            return innerList.GetEnumerator();
        }

        #endregion

        #region IEnumerable メンバー

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion
    }
}
