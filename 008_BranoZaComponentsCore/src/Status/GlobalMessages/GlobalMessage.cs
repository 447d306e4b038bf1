/*
 * Holds the messages parsed from a global message XML file. Load reads each Message child of the
 * root element and appends it to Messages.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace BranoZa.Components.Core.Status.GlobalMessages
{
    public class GlobalMessage
    {
        public List<Message> Messages { get; private set; }

        public GlobalMessage()
        {
            this.Messages = new List<Message>();
        }

        public void Load(string filename)
        {
            // Only direct children named Message are read. Load appends, so calling it twice on
            // one instance repeats the entries.
            var elements = XElement.Load(filename).Elements("Message");

            foreach (var element in elements)
            {
                Message message = new Message(element);
                this.Messages.Add(message);
            }
        }
    }
}
