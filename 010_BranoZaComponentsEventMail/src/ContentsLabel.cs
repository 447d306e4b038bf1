/*
 * Draws the mail-notification settings of one NotificationSetting as stacked text blocks inside a
 * one-pixel outline, in a fixed order: job start, job end, low remaining ink, emergency stop.
 * UpdateLayout turns each valid content into a ContentRenderer, measures it with the label's
 * Graphics and stacks it below the previous block. It then sizes the label to the larger of that
 * stack and the parent's client area. It runs on every parent Layout event, on assigning Setting
 * or turning AutoLayout on, and after Localize. OnPaint draws the outline, then every renderer,
 * then raises the label's own Paint event. The subject and body prefixes are static, so every
 * instance shares them and they stay empty until some instance calls Localize.
 */
using BranoZa.Components.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BranoZa.Components.EventMail
{
    /// <summary>
    /// イベントメール通知の設定内容を表示するラベルのクラスです。
    /// </summary>
    public class ContentsLabel : Label, ILocalizable
    {
        /// <summary>
        /// Static and never disposed, so every label shares these drawing objects; OnPaint uses the
        /// pen for the outline.
        /// </summary>
        private static readonly Pen outlinePen = new Pen(Color.FromArgb(0xcc, 0xcc, 0xcd));
        private static readonly Brush backgroundBrush = new SolidBrush(Color.FromArgb(0xf2, 0xf2, 0xf2));
        /// <summary>
        /// Static, so Localize on one label changes the prefixes drawn and measured by every label
        /// in the process.
        /// </summary>
        private static string subjectPrefix = string.Empty;
        private static string bodyPrefix = string.Empty;

        /// <summary>
        /// 各メール項目が出力される順序です。
        /// </summary>
        private int[] notificationDisplayOrder = new int[]
       {
          (int)EventMailType.JobStart,
          (int)EventMailType.JobEnd,
          (int)EventMailType.LowRemainingInk,
          (int)EventMailType.EmergencyStop,
       };

        /// <summary>
        /// The setting being shown; when null, UpdateLayout drops all renderers and only the
        /// outline is drawn.
        /// </summary>
        private NotificationSetting setting;

        /// <summary>
        /// Rebuilt as a whole by UpdateLayout and replaced in one assignment; null or empty means
        /// nothing but the outline is painted.
        /// </summary>
        private ContentRenderer[] renderers;

        /// <summary>
        /// The loop bound for notificationDisplayOrder, so it must not exceed that array's four
        /// entries.
        /// </summary>
        private const int contentsCount = 4;

        /// <summary>
        /// Backs AutoLayout; it is separate from Label.AutoSize, which this class pins to false.
        /// </summary>
        private bool autoSize = true;

        /// <summary>
        /// One drawn block for a single event-mail content: an icon and a name on the first row,
        /// then prefixed subject and body rows. Positions are in the owner's client coordinates and
        /// are fixed when the block is built.
        /// </summary>
        private class ContentRenderer
        {
            private string name = string.Empty;
            private Image image = null;
            private string subject = string.Empty;
            private string body = string.Empty;

            private EventMailContent content;

            /// <summary>
            /// Stays empty (zero size) when the owner had no handle at construction, so such a
            /// block adds only the one-pixel gap to the stack.
            /// </summary>
            private Rectangle bounds = Rectangle.Empty;
            private Rectangle subjectBounds = Rectangle.Empty;
            private Rectangle boydBounds = Rectangle.Empty;

            /// <summary>
            /// Every measurement and every draw uses this one font, so the measured rectangles
            /// match what Draw paints.
            /// </summary>
            private static readonly Font font = SystemFonts.DefaultFont;
            private static readonly Pen linePen = new Pen(Color.FromArgb(0xe4, 0xe4, 0xe4));
            private static readonly Size imageSize = new Size(16, 16);

            //左側の画像の間隔
            private const int leftImageMargin = 7;

            //上の項目との間隔
            private const int topImageMargin = 13;

            //左側の文字の間隔
            private const int leftNameMargin = 28;

            //上の項目との間隔
            private const int topNameMargin = 13;

            //prefixと後ろの文字の間隔
            private const int prefixRightMargin = 13;

            //件名プレフィックスの左マージン
            private const int leftSubjectPrefixMargin = 28;

            //件名プレフィックスの上マージン
            private const int topSubjectPrefixMargin = 33;

            //本文プレフィックスの左マージン
            private const int leftBodyPrefixMargin = 28;

            //本文プレフィックスの上マージン
            private const int topBodyPrefixMargin = 52;

            /// <summary>
            /// Used to create the measuring Graphics and to find the right end of the separator
            /// line.
            /// </summary>
            private Control owner;

            /// <summary>
            /// A type outside the four listed cases leaves the name empty and gets a null image,
            /// which Draw simply skips.
            /// </summary>
            public ContentRenderer(EventMailContent content, EventMailType type, Point location, Control owner)
            {
                this.content = content;

                switch (type)
                {
                    case EventMailType.JobStart:
                        {
                            name = ResourceService.GetString("EventMailPanel_JobStartIconText");
                            break;
                        }
                    case EventMailType.JobEnd:
                        {
                            name = ResourceService.GetString("EventMailPanel_JobFinishIconText");
                            break;
                        }
                    case EventMailType.EmergencyStop:
                        {
                            name = ResourceService.GetString("EventMailPanel_EmergencyStopIconText");
                            break;
                        }
                    case EventMailType.LowRemainingInk:
                        {
                            name = ResourceService.GetString("EventMailPanel_LowRemainingInkIconText");
                            break;
                        }
                }

                image = type.GetImage();

                subject = content.Title;
                body = content.Body;

                this.owner = owner;

                // NOTE: ハンドルが作成済みの場合のみレイアウトを計算する。
                if (owner.Created && !owner.IsDisposed)
                {
                    // CreateGraphics needs a live handle, hence the Created/IsDisposed check; the
                    // Graphics is disposed right after measuring.
                    using (Graphics g = owner.CreateGraphics())
                    {
                        Update(g, location);
                    }
                }
            }

            /// <summary>
            /// Lays out a block with its top-left corner at p. The subject and body text column
            /// starts after the wider prefix plus its left margin. For example, prefixes measuring
            /// 40.5 and 35.2 give prefixLen 68.5, so the text starts at (int)69.5 + 13 = 82. A body
            /// measuring 120.3 by 13.6 becomes a 121 by 14 box at p.Y+52, so the block is 66 high.
            /// </summary>
            private void Update(Graphics g, Point p)
            {
                bounds.Location = p;

                SizeF size = g.MeasureString(null, font);

                SizeF subjectSize = g.MeasureString(subjectPrefix, font);
                SizeF bodySize = g.MeasureString(bodyPrefix, font);

                // Both prefixes share one column, so the wider prefix plus its margin decides
                // where the subject and body text begin.
                float prefixLen = Math.Max(subjectSize.Width + leftSubjectPrefixMargin, bodySize.Width + leftBodyPrefixMargin);

                Point subjectLocation = new Point((int)(prefixLen + 1) + prefixRightMargin, p.Y + topSubjectPrefixMargin);

                // An empty subject is measured as the prefix text instead, so its box still has a
                // line's height and a nonzero width.
                string str = string.IsNullOrEmpty(subject) ? subjectPrefix : subject;
                SizeF subjSize = g.MeasureString(str, font);

                // Adding 1 before truncating rounds the measured size up, so the box is never
                // smaller than the text it will be drawn into.
                subjectBounds = new Rectangle(subjectLocation, new Size((int)(subjSize.Width + 1), (int)(subjSize.Height + 1)));

                Point bodyLocation = new Point((int)(prefixLen + 1) + prefixRightMargin, p.Y + topBodyPrefixMargin);

                str = string.IsNullOrEmpty(body) ? bodyPrefix : body;
                SizeF boydSize = g.MeasureString(str, font);

                boydBounds = new Rectangle(bodyLocation, new Size((int)(boydSize.Width + 1), (int)(boydSize.Height + 1)));

                // The block is as wide as the widest of the body box, the subject box and the name
                // row.
                int width = Math.Max(boydBounds.Right, Math.Max((int)(size.Width + 1) + leftNameMargin, subjectBounds.Right));
                // Height runs from the block's top to the bottom of the body box; UpdateLayout
                // adds a one-pixel gap between blocks.
                int height = boydBounds.Bottom - p.Y;

                bounds.Size = new Size(width, height);
            }

            /// <summary>
            /// The icon, name and prefixes are drawn at fixed offsets from bounds. Subject and body
            /// are drawn into their measured rectangles, so any text outside those boxes is cut
            /// off.
            /// </summary>
            public void Draw(Graphics g)
            {
                if (this.image != null)
                {
                    g.DrawImageUnscaled(image, new Point(bounds.X + leftImageMargin, bounds.Y + topImageMargin));
                }

                g.DrawString(name, font, SystemBrushes.ControlText, new Point(bounds.X + leftNameMargin, bounds.Y + topNameMargin));
                g.DrawString(subjectPrefix, font, SystemBrushes.ControlText, new PointF(bounds.X + leftSubjectPrefixMargin, bounds.Y + topSubjectPrefixMargin));
                g.DrawString(bodyPrefix, font, SystemBrushes.ControlText, new PointF(bounds.X + leftBodyPrefixMargin, bounds.Y + topBodyPrefixMargin));

                g.DrawString(this.subject, font, SystemBrushes.ControlText, this.subjectBounds);
                g.DrawString(this.body, font, SystemBrushes.ControlText, this.boydBounds);

                // Draws a separator 5 pixels below the block, from 4 pixels inside its left edge
                // to 4 pixels short of the owner's Right.
                g.DrawLine(linePen, new Point(bounds.Left + 4, bounds.Bottom + 5), new Point(owner.Right - 4, bounds.Bottom + 5));
            }

            public string Name
            {
                get
                {
                    return this.name;
                }
            }

            public Image Image
            {
                get { return this.image; }
            }

            public string Title
            {
                get { return this.subject; }
            }

            public string Body
            {
                get { return this.body; }
            }

            public Rectangle Bounds
            {
                get
                {
                    return this.bounds;
                }
            }
        }

        /// <summary>
        /// Double buffering with all painting in WM_PAINT avoids flicker. ResizeRedraw repaints the
        /// whole label on every resize. Selectable lets the label take focus.
        /// </summary>
        public ContentsLabel()
            : base()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.Selectable, true);
        }

        /// <summary>
        /// Declares its own Paint event, hiding Control.Paint; OnPaint raises it after the outline
        /// and blocks are drawn and does not call base.OnPaint.
        /// </summary>
        public event PaintEventHandler Paint;

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle bounds = this.ClientRectangle;

            // DrawRectangle covers width+1 by height+1 pixels, so shrinking by one keeps the right
            // and bottom edges inside the client area.
            bounds.Width -= 1;
            bounds.Height -= 1;

            e.Graphics.DrawRectangle(outlinePen, bounds);

            // With no renderers, only the outline is drawn before the Paint event fires.
            if ((renderers != null) && (renderers.Length > 0))
            {
                foreach (var ren in renderers)
                {
                    ren.Draw(e.Graphics);
                }
            }

            if (Paint != null)
            {
                Paint(this, e);
            }
        }

        /// <summary>
        /// 設定に沿ってサイズとレイアウトを更新します。
        /// </summary>
        private void UpdateLayout()
        {
            // Both branches read Parent.ClientRectangle, so without a parent there is nothing to
            // size against.
            if (Parent == null)
            {
                return;
            }

            // A disposing label is treated like one with no setting: it is sized to the parent and
            // its renderers are cleared.
            if ((setting != null) && (!Disposing && !IsDisposed))
            {
                // Blocks are collected here and assigned to renderers only once all are built, so
                // OnPaint never sees a half-filled array.
                List<ContentRenderer> tempRenderers = new List<ContentRenderer>();

                int width = 0;
                int height = 0;

                using (Graphics graphics = CreateGraphics())
                {
                    // Only contents whose IsValid is true get a block, and invalid ones take no
                    // space. For example, three valid blocks 66 high sit at Y 0, 67 and 134,
                    // giving a total height of 201.
                    for (int i = 0; i < contentsCount; i++)
                    {
                        // aEventMailContents is indexed by each type's numeric value, so the array
                        // must hold an entry at every value listed in notificationDisplayOrder.
                        EventMailContent emc = setting.aEventMailContents[notificationDisplayOrder[i]];
                        if (emc.IsValid)
                        {
                            Point loc = new Point(0, height);
                            ContentRenderer renderer = new ContentRenderer(emc, (EventMailType)notificationDisplayOrder[i], loc, this);
                            tempRenderers.Add(renderer);
                            width = Math.Max(width, renderer.Bounds.Width);
                            height += renderer.Bounds.Height + 1;
                        }
                    }
                }

                renderers = tempRenderers.ToArray();

                if (Parent != null)
                {
                    // The label is never smaller than its parent's client area: with a 300 by 150
                    // parent and 210 by 201 of content, the size becomes 300 by 201.
                    width = Math.Max(Parent.ClientRectangle.Width, width);
                    height = Math.Max(Parent.ClientRectangle.Height, height);
                }

                Size = new Size(width, height);
            }
            else
            {
                // With no setting, the label simply fills the parent's client area.
                Size = new Size(Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
                renderers = null;
            }
        }

        /// <summary>
        /// Subscribes to each new parent's Layout event, so parent layouts rerun UpdateLayout
        /// whatever AutoLayout says.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
            {
                Parent.Layout += new LayoutEventHandler(this.Parent_Layout);
            }
        }

        private void Parent_Layout(object sender, LayoutEventArgs e)
        {
            UpdateLayout();
        }

        /// <summary>
        /// UI で表示する設定値を取得するか設定する。
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public NotificationSetting Setting
        {
            get
            {
                return setting;
            }
            // The layout is rebuilt only when AutoLayout is on, but the label is always
            // invalidated so the new setting is repainted.
            set
            {
                setting = value;
                if (autoSize)
                {
                    UpdateLayout();
                }
                Invalidate();
            }
        }

        /// <summary>
        /// サイズを自動で調整するか設定する。
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.All)]
        [Localizable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public bool AutoLayout
        {
            get
            {
                return autoSize;
            }
            // Turning the value on rebuilds the layout at once. Turning it off keeps the current
            // size and blocks, although parent Layout events still call UpdateLayout.
            set
            {
                autoSize = value;
                if (autoSize)
                {
                    UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Always reports false and ignores assignments, so Label's own text-based sizing never
        /// fights the size set by UpdateLayout.
        /// </summary>
        public override bool AutoSize
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reloads the shared prefix strings and then relays out and repaints only this label;
        /// other labels keep their old measurements until their next layout.
        /// </summary>
        public void Localize()
        {
            subjectPrefix = ResourceService.GetString("EventMailPanel_Subject_Prefix");
            bodyPrefix = ResourceService.GetString("EventMailPanel_Body_Prefix");

            UpdateLayout();

            Invalidate();
        }

    }
}
