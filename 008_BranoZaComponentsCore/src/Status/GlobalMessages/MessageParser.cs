/*
 * Turns a sequence of XML elements into display tokens. Each TextLine becomes a LabelToken, and
 * each Link a LinkLabelToken carrying its Align and Url attributes. Elements with any other name
 * are skipped without using up a line number, and tokens get consecutive line indexes starting at
 * 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace BranoZa.Components.Core.Status.GlobalMessages
{
    public class MessageParser
    {
        protected int LineNumber;

        public virtual IEnumerable<MessageToken> Parse(IEnumerable<XElement> elements)
        {
            List<MessageToken> tokenList = new List<MessageToken>();

            // Reset at the start of each call, so every Parse numbers its tokens from 0.
            this.LineNumber = 0;

            foreach (var elem in elements)
            {
                MessageToken token;
                switch (elem.Name.LocalName)
                {
                    case "TextLine":
                        token = this.Parse_TextLine(elem);
                        tokenList.Add(token);
                        break;

                    case "Link":
                        token = this.Parse_Link(elem);
                        tokenList.Add(token);
                        break;
                }
            }

            return tokenList;
        }

        protected virtual MessageToken Parse_TextLine(XElement element)
        {
            var token = new LabelToken();
            token.Line = this.LineNumber;
            token.Text = element.Value;

            this.LineNumber++;

            return token;
        }

        protected virtual MessageToken Parse_Link(XElement element)
        {
            var token = new LinkLabelToken();
            token.Line = this.LineNumber;
            token.Text = element.Value;
            // A missing attribute gives null through the explicit string conversion.
            token.Align = (string)element.Attribute("Align");
            token.Link = (string)element.Attribute("Url");

            this.LineNumber++;

            return token;
        }
    }
}
