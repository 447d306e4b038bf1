/*
 * Parses one Message element into an optional Title and Content, each a per-language lookup over
 * its child elements. LanguageElement returns the requested language's child, else the "en" child,
 * else the first child, else null. ContentElement does the same lookup but returns the child's
 * full XML markup instead of its text.
 */
using System.Linq;
using System.Xml.Linq;

namespace BranoZa.Components.Core.Status.GlobalMessages
{
    public class Message
    {
        public Message() { }

        public Message(XElement elem)
            : this()
        {
            Load(elem);
        }

        public LanguageElement Title { get; private set; }

        public ContentElement Content { get; private set; }

        public void Load(XElement element)
        {
            var title = element.Element("Title");
            // A missing Title or Content element leaves that property null.
            if (title != null)
            {
                this.Title = new LanguageElement(title);
            }

            var content = element.Element("Content");
            if (content != null)
            {
                this.Content = new ContentElement(content);
            }
        }

        public class LanguageElement
        {
            private XElement _element;

            public LanguageElement(XElement element)
            {
                _element = element;
            }

            public virtual string this[string language]
            {
                get
                {
                    // For <Title><en>Hi</en><de>Hallo</de></Title>, this["fr"] finds no fr child
                    // and returns "Hi", while this["de"] returns "Hallo".
                    var elem = _element.Element(language);
                    if (elem != null)
                        return this.ToValue(elem);

                    elem = _element.Element("en");
                    if (elem != null)
                        return this.ToValue(elem);

                    elem = _element.Elements().FirstOrDefault();
                    if (elem != null)
                        return this.ToValue(elem);

                    return null;
                }
            }

            protected virtual string ToValue(XElement element)
            {
                // Value joins the text of all descendants and drops any markup.
                return element.Value;
            }
        }

        public class ContentElement : LanguageElement
        {
            public ContentElement(XElement element)
                : base(element)
            { }

            protected override string ToValue(XElement element)
            {
                // ToString keeps the language element's own tags and any nested markup, e.g.
                // "<en><TextLine>Hi</TextLine></en>".
                return element.ToString();
            }
        }
    }
}
