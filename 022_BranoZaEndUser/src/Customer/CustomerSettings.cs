/*
 * Holds two registration flags and round-trips them through XML: Save writes each flag as a child
 * element under an element named after the runtime type, and Load reads those children back.
 */
using System.Xml;
using BranoZa.Components.Core;

namespace BranoZa.EndUser.Customer {
	public class CustomerSettings : IXmlIO {
		public bool Registered { get; set; }
		public bool RegisterNoticeDisabled { get; set; }
		public CustomerSettings()
		{
			Registered = false;
			RegisterNoticeDisabled = false;
		}
		/// <summary>
		/// A null root or a missing child keeps the current value; text that bool.Parse rejects
		/// throws FormatException.
		/// </summary>
		public void Load(XmlNode rootNode) {
			if (rootNode == null) {
				return;
			}
			var node = rootNode.SelectSingleNode("Registered");
			if (node != null) {
				Registered = bool.Parse(node.InnerText);
			}
			node = rootNode.SelectSingleNode("RegisterNoticeDisabled");
			if (node != null) {
				RegisterNoticeDisabled = bool.Parse(node.InnerText);
			}
		}
		public XmlNode Save(XmlDocument document) {
			var rootNode = document.CreateElement(RootNodeString);
			var node = document.CreateElement("Registered");
			node.InnerText = Registered.ToString();
			rootNode.AppendChild(node);
			node = document.CreateElement("RegisterNoticeDisabled");
			node.InnerText = RegisterNoticeDisabled.ToString();
			rootNode.AppendChild(node);
			return rootNode;
		}
		/// <summary>
		/// Uses the runtime type name, so a subclass writes a differently named root element.
		/// </summary>
		public string RootNodeString { get { return this.GetType().Name; } }
	}
}
