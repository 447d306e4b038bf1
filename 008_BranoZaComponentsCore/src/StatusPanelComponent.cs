/*
 * Base for components that show a status panel. Visible and Enabled forward to Panel, and
 * subclasses decide how caution and notice messages reach the status bar.
 */
using BranoZa.Components.Core.Status.GlobalMessages;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ステータスパネルを表示する機構を表します。
    /// </summary>
    public abstract class StatusPanelComponent : ControlComponent
    {
        #region ControlComponent Properties

        /// <summary>
        /// ステータスバー更新用。
        /// </summary>
        public override bool Visible
        {
            // Without a Panel the getter reports false and the setter does nothing, so setting
            // Visible to true before a panel exists has no lasting effect. Enabled behaves the
            // same way.
            get { return Panel != null && Panel.Visible; }
            set
            {
                if (Panel != null)
                {
                    Panel.Visible = value;
                }
            }
        }

        /// <summary>
        /// ステータスバー更新用。
        /// </summary>
        public override bool Enabled
        {
            get { return Panel != null && Panel.Enabled; }
            set
            {
                if (Panel != null)
                {
                    Panel.Enabled = value;
                }
            }
        }

        #endregion

        /// <summary>
        /// ステータスバーを通じて警告メッセージを発行します。
        /// </summary>
        /// <param name="message">通知メッセージ。</param>
        public abstract void SetCautionMessage(string message);

        /// <summary>
        /// Takes a GlobalMessage object, where SetCautionMessage takes plain text.
        /// </summary>
        public abstract void SetNoticeMessage(GlobalMessage globalMessage);
    }
}
