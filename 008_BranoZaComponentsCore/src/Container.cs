/*
 * Holds the registered components in one list, kept in insertion order, and exposes them as a
 * collection with lookups that filter by component type. Sort uses each component's CompareTo, so
 * Order decides the sequence. Localize and the typed array properties walk the list in whatever
 * order it has at that moment. The typed properties build a new array on every read, and the
 * Active lookups return the first matching component whose Active flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

namespace BranoZa.Components.Core
{
    public class Container : ICollection<Component>, IEnumerable<Component>, IEnumerable
    {
        #region フィールド定義

        /// <summary>
        /// Backing list for every member. Add passes items straight through, so nothing here
        /// rejects duplicates.
        /// </summary>
        private List<Component> innerList = new List<Component>();

        #endregion // フィールド定義

        #region メソッド定義

        public void Add(Component item)
        {
            innerList.Add(item);
        }

        public void Clear()
        {
            innerList.Clear();
        }

        public void Sort()
        {
            // Uses Component.CompareTo, so lower Order values come first afterwards. Items with
            // equal Order may end up in any relative order, because List.Sort is not stable.
            innerList.Sort();
        }

        public void Sort(IComparer<Component> comparer)
        {
            innerList.Sort(comparer);
        }

        public TComponent Find<TComponent>() where TComponent : Component
        {
            // Returns the first element, in list order, that is TComponent or derives from it.
            // When there is none, the result is null, because TComponent is constrained to a
            // class.
            foreach (TComponent item in innerList.OfType<TComponent>())
            {
                return item;
            }
            return default(TComponent);
        }

        public TComponent[] FindAll<TComponent>() where TComponent : Component
        {
            // Uses the same filter as Find but collects every match into a new array, which is
            // empty when nothing matches.
            List<TComponent> result = new List<TComponent>();

            foreach (TComponent item in innerList.OfType<TComponent>())
            {
                result.Add(item);
            }

            return result.ToArray();
        }
        #endregion // メソッド定義

        /// <summary>
        /// Collection に登録されているコンポーネントのローカライズを適用する
        /// </summary>
        public void Localize()
        {
            // Calls each component in the current list order, so sorting first also fixes the
            // order in which they are localized.
            foreach (var component in innerList)
            {
                component.Localize();
            }
        }

        #region ICollection<Component> 実装
        
        public bool Contains(Component item)
        {
            return innerList.Contains(item);
        }

        public void CopyTo(Component[] array, int arrayIndex)
        {
            innerList.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return innerList.Count; }
        }

        #region Collection 特有のプロパティ実装
        
        /// <summary>
        /// Read-only by index: items change only through Add, Remove and Clear.
        /// </summary>
        public Component this[int index]
        {
            get
            {
                return this.innerList[index];
            }
        }
        #region ComponentTypeプロパティによる実装

        public ContentPanelComponent[] ContentPanelComponents
        {
            get
            {
                // Each read scans the whole list and returns a fresh array, so callers can keep or
                // modify it without affecting the container. The same pattern repeats in the other
                // typed properties below.
                var result = new List<ContentPanelComponent>();
                foreach (var component in innerList)
                {
                    if(component is ContentPanelComponent)
                    {
                        result.Add(component as ContentPanelComponent);
                    }
                }
                return result.ToArray();
            }
        }

        public DevicePanelComponent[] DevicePanelComponents
        {
            get
            {
                var result = new List<DevicePanelComponent>();
                foreach (var component in innerList)
                {
                    if (component is DevicePanelComponent)
                    {
                        result.Add(component as DevicePanelComponent);
                    }
                }
                return result.ToArray();
            }
        }

        public StatusPanelComponent[] StatusPanelComponents
        {
            get
            {
                var result = new List<StatusPanelComponent>();
                foreach (var component in innerList)
                {
                    if (component is StatusPanelComponent)
                    {
                        result.Add(component as StatusPanelComponent);
                    }
                }
                return result.ToArray();
            }
        }

        public MenuComponent[] MenuComponents
        {
            get
            {
                var result = new List<MenuComponent>();
                foreach (var component in innerList)
                {
                    if (component is MenuComponent)
                    {
                        result.Add(component as MenuComponent);
                    }
                }
                return result.ToArray();
            }
        }

        public DialogComponent[] DialogComponents
        {
            get
            {
                var result = new List<DialogComponent>();
                foreach (var component in innerList)
                {
                    if (component is DialogComponent)
                    {
                        result.Add(component as DialogComponent);
                    }
                }
                return result.ToArray();
            }
        }

        public ContentPanelComponent ActiveContentComponent
        {
            get
            {
                // Builds on ContentPanelComponents, so the earliest active content panel in list
                // order wins, and null comes back when none is active.
                foreach (var component in ContentPanelComponents)
                {
                    if(component.Active)
                    {
                        return component;
                    }
                }
                return null;
            }
        }

        public StatusPanelComponent ActiveStatusPanelComponent
        {
            get
            {
                // Applies the same rule as ActiveContentComponent to status panels.
                foreach (var component in StatusPanelComponents)
                {
                    if (component.Active)
                    {
                        return component;
                    }
                }
                return null;
            }
        }
        #endregion
        #endregion

        public bool IsReadOnly
        {
            // Always false, since Add, Remove and Clear all modify the list.
            get { return false; }
        }

        public bool Remove(Component item)
        {
            // Removes only the first matching occurrence and reports whether anything was removed.
            return innerList.Remove(item);
        }

        #endregion

        #region IEnumerable<Component> 実装
        
        public IEnumerator<Component> GetEnumerator()
        {
            return innerList.GetEnumerator();
        }
        #endregion // IEnumerable<Component> 実装
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            // Non-generic enumeration forwards to the generic list enumerator.
            return this.GetEnumerator();
        }
    }
}
