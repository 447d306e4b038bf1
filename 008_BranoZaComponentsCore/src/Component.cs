/*
 * Base class for pluggable components. A host calls Initialize with the component's assembly and
 * its owning context, may call Localize, and calls Terminate at shutdown. Order drives sorting
 * through CompareTo. Name comes from the runtime type, and Version and the file details come from
 * the assembly given to Initialize.
 */
using System;

namespace BranoZa.Components.Core
{
    [CreateInstance(CreateInstanceType.System)]
    public abstract class Component : IComparable<Component>
    {
        #region フィールド定義
        
        protected BranoZaContext owner;
        private System.Reflection.Assembly assembly;
        /// <summary>
        /// Defaults to int.MaxValue, so a component whose constructor leaves it alone sorts after
        /// any that set a smaller value, such as 80.
        /// </summary>
        protected int order = int.MaxValue;
        
        #endregion // フィールド定義

        #region 各種メソッド定義

        protected Component()
        {
        }
        
        public virtual void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            this.assembly = assembly;
            this.owner = owner;
        }
        
        public virtual void Terminate()
        {
        }

        #endregion // 各種メソッド定義

        #region IComparable<Component> メンバ

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        public virtual Version Version
        {
            // Reads the assembly stored by Initialize, so this property and the two file
            // properties below need Initialize to have run first.
            get { return assembly.GetName().Version; }
        }

        public string FilePath
        {
            get { return assembly.Location; }
        }

        public string FileName
        {
            get { return System.IO.Path.GetFileName(FilePath); }
        }

        #endregion // IComparable<Component> メンバ

        #region int IComparable<Component>.CompareTo(Component other) の実装

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        public virtual void Localize()
        {
        }

        public int CompareTo(Component other)
        {
            // Sorts in ascending Order: 80 against int.MaxValue gives a negative result, so the
            // component with 80 comes first.
            return this.order - other.order;
        }

        #endregion
    }
}
