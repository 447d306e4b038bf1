/*
 * ViewOption is an abstract component that adds a panel to a shared view options dialog and
 * applies its setting afterwards. ViewOptionContainerComponent offers an Edit menu entry, hidden
 * when no ViewOption component exists at initialization. The entry opens a new ViewOptionForm
 * holding every option's panel and, on OK, calls ChangeSetting on each option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BranoZa.Components.Core
{
    public abstract class ViewOption : Component
    {
        public abstract ViewOptionPanel Panel { get; }
        public abstract void ChangeSetting();
    }

    public class ViewOptionContainerComponent : DialogComponent
    {
        ViewOptionForm form;
        ToolStripMenuItem menu;
        const int DEFAULT_ORDER = 2099;    // 適当な値: デフォルト状態が表示上の最後になるように

        public ViewOptionContainerComponent()
        {
            order = DEFAULT_ORDER;
            menu = new ToolStripMenuItem();
            menu.Click += (sender, e) => { this.ShowDialog(); };
        }

        public override void Initialize(System.Reflection.Assembly assembly, BranoZaContext owner)
        {
            base.Initialize(assembly, owner);

            // 表示可能な Component がない場合、メニューを表示しない
            if (Options.Count() < 1)
                menu.Visible = false;
        }

        public override void Terminate()
        {
            base.Terminate();
        }

        public override void Localize()
        {
            base.Localize();
            menu.Text = ResourceService.GetString("ViewOption_Menu");
        }

        /// <summary>
        /// Both lists are queried from owner.Components on every access, so they reflect the
        /// components present at that moment.
        /// </summary>
        IEnumerable<ViewOption> Options { get { return owner.Components.OfType<ViewOption>(); } }

        IEnumerable<ViewOptionPanel> OptionPanels { get { return owner.Components.OfType<ViewOption>().Where(p => p != null).Select(p => p.Panel); } }

        public override DialogResult ShowDialog()
        {
            form = new ViewOptionForm();
            form.Panels = OptionPanels;
            form.Localize();

            // Settings are applied only on OK; any other result leaves every option unchanged.
            var result = form.ShowDialog();

            if (result == DialogResult.OK)
            {
                foreach (var option in Options)
                {
                    option.ChangeSetting();
                }
            }

            return result;
        }

        public override Dialog Dialog { get { return form; } }

        public override MenuCategory MenuCategory { get { return Core.MenuCategory.Edit; } }

        /// <summary>
        /// Each read returns a new array with a fresh separator ahead of the same menu item.
        /// </summary>
        public override ToolStripItem[] MenuItems { get { return new ToolStripItem[] { new ToolStripSeparator(), menu }; } }
    }
}
