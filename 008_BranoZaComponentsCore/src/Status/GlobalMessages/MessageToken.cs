/*
 * Defines the tokens that MessageParser produces. Each token has a line index and text, and the
 * Type property tells a label from a link.
 */
using System;
using System.Diagnostics;

namespace BranoZa.Components.Core.Status.GlobalMessages
{
    [DebuggerDisplay("Line={Line}, Text={Text}")]
    public abstract class MessageToken
    {
        public abstract MessageTokenType Type { get; }

        public int Line { get; set; }

        public string Text { get; set; }

        public int Length
        {
            get
            {
                // Returns 0 for null or empty Text, so callers need no null check.
                if (string.IsNullOrEmpty(this.Text))
                {
                    return 0;
                }

                return this.Text.Length;
            }
        }
    }

    public class LabelToken : MessageToken
    {
        public override MessageTokenType Type
        {
            get { return MessageTokenType.Label; }
        }
    }

    /// <summary>
    /// A link is also a LabelToken, so test Type, or check for LinkLabelToken first, when telling
    /// the two apart.
    /// </summary>
    [DebuggerDisplay("Line={Line}, Text={Text}, Link={Link}")]
    public class LinkLabelToken : LabelToken
    {
        public override MessageTokenType Type
        {
            get { return MessageTokenType.LinkLabel; }
        }

        public string Align { get; set; }

        public string Link { get; set; }
    }
}
