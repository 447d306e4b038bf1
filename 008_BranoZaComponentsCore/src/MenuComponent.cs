/*
 * Base for components that contribute menu items under a category. Localizing the component also
 * localizes every item that implements ILocalizable, and a null item array is skipped.
 */
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public abstract class MenuComponent : Component
    {
        public abstract MenuCategory MenuCategory { get; }

        public abstract ToolStripItem[] MenuItems { get; }

        public override void Localize()
        {
            base.Localize();

            if (MenuItems == null)
                return;

            foreach (var item in MenuItems)
            {
                if (item is ILocalizable)
                {
                    var localizable = (ILocalizable)item;
                    localizable.Localize();
                }
            }
        }
    }
}
