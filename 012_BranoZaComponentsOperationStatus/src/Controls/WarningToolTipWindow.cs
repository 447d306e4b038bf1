using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BranoZa.Components.CommonUI;
using BranoZa.Components.Core.Status;
using BranoZa.Components.Core.Status.GlobalMessages;

namespace BranoZa.Components.OperationStatus.Controls
{
    /// <summary>
    /// The tooltip of the server link's error picture: the caution message, the notices of the
    /// global message (title and lines, through MessageParser) and the senders that could not reach
    /// the server. It shows above the picture while the mouse is over it.
    /// </summary>
    public class WarningToolTipWindow : ToolTipWindow
    {
        private string cautionMessage;
        private GlobalMessage noticeMessage;
        private string serverErrorMessage;

        /// <summary>
        /// Rebuilt so the server error heading and the notice language follow the current UI
        /// culture.
        /// </summary>
        public void Localize()
        {
            this.UpdateText();
        }

        public void SetCautionMessage(string message)
        {
            this.cautionMessage = message;
            this.UpdateText();
        }

        public void SetNoticeMessage(GlobalMessage globalMessage)
        {
            this.noticeMessage = globalMessage;
            this.UpdateText();
        }

        public void SetServerErrorMessage(string message)
        {
            this.serverErrorMessage = message;
            this.UpdateText();
        }

        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible && this.AttachedControl != null && this.Parent != null)
            {
                // The point (0, -Height) sets the tooltip's bottom edge on the picture's top edge,
                // in the parent's coordinates.
                this.Location = this.AttachedControl.Transform(new Point(0, -this.Height), this.Parent);
            }
        }

        private void UpdateText()
        {
            var lines = new List<string>();
            if (!string.IsNullOrEmpty(this.cautionMessage))
            {
                lines.Add(this.cautionMessage);
            }
            if (this.noticeMessage != null)
            {
                // Titles and contents are looked up by the two-letter language code of the UI
                // culture.
                string language = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                foreach (var message in this.noticeMessage.Messages)
                {
                    if (message.Title != null)
                    {
                        lines.Add(message.Title[language]);
                    }
                    if (message.Content != null && message.Content[language] != null)
                    {
                        // The content is XML whose top-level child elements are parsed into
                        // tokens. Malformed XML throws XmlException out of the setter that called
                        // this.
                        var tokens = new MessageParser().Parse(XElement.Parse(message.Content[language]).Elements());
                        lines.AddRange(tokens.Select(token => token.Text));
                    }
                }
            }
            if (!string.IsNullOrEmpty(this.serverErrorMessage))
            {
                lines.Add(OperationStatusMessage.ServerConnectionError);
                lines.Add(this.serverErrorMessage);
            }
            // The first line is the title and the rest is the caption. Caution text plus two
            // notice lines gives the caution as title and two CRLF-joined caption lines. With
            // nothing set, both are empty.
            this.Title = lines.FirstOrDefault() ?? string.Empty;
            this.Caption = string.Join("\r\n", lines.Skip(1));
        }
    }
}
