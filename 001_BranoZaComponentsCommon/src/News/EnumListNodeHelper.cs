/*
 * Converts in both directions between an XML node whose inner text is a comma-separated list of
 * enum values and a List of TEnum. CreateList reads the text and skips blanks, "0" tokens and
 * tokens that fail to parse. CreateNode writes a list back in the same comma-separated form.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace BranoZa.Components.Common.News {

    /// <summary>
    ///     This class enables to create node for enum lists.
    /// </summary>
    public class EnumListNodeHelper<TEnum> {
        public static List<TEnum> CreateList(XmlNode node) {
            List<TEnum> result = new List<TEnum>();
            string[] tokens = null;

            if (node == null || string.IsNullOrEmpty(node.InnerText)) {
                return result;
            }

            // Spaces are removed before splitting, so " A, B" gives "A" and "B".
            // RemoveEmptyEntries drops the empty tokens left by doubled or trailing commas.
            var selected_langs = node.InnerText.Replace(" ", "");
            tokens = selected_langs.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);

            foreach (var item in tokens) {

                // A literal "0" token is ignored rather than parsed.
                if (item == "0") {
                    continue;
                }

                // A token EnumHelper cannot parse is silently dropped, so "A, X, B" with X unknown
                // yields [A, B].
                try {
                    var tmp = Core.EnumHelper<TEnum>.Parse(item);
                    result.Add(tmp);
                } catch (System.Exception) {

                }

            }

            return result;
        }

        public static XmlNode CreateNode(XmlDocument document, string nodeName, List<TEnum> enumList) {

            XmlNode node = document.CreateElement(nodeName);
            StringBuilder sb = new StringBuilder();

            // The separator goes only between items, so [A, B] gives "A, B" and an empty list
            // gives an element with empty text.
            for (int i = 0; i < enumList.Count; i++) {
                sb.Append(enumList[i].ToString());
                if (i != enumList.Count -1) {
                    sb.Append(", ");
                }
            }
            node.InnerText = sb.ToString();
            return node;
        }
    }
}
