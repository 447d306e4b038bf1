/*
 * Extends the application status with a Daemon flag that is stored in XML as a child element named
 * Daemon, holding the text from bool.ToString ("True" or "False").
 */
using BranoZa.Components.Core;
using System;
using System.Xml;

namespace BranoZa.EndUser
{
    /// <summary>
    /// Branoza用アプリケーションの状態を保持するクラス。
    /// </summary>
    public class EndUserStatus : ApplicationStatus
    {
        #region メンバ変数

        private const string XML_DAEMON_NODE = "Daemon";

        private bool daemon;

        #endregion

        #region Loadメソッド

        public override void Load(XmlNode node)
        {
            base.Load(node);

            // If the node is missing, or its text is rejected by Boolean.TryParse, Daemon keeps
            // its current value and Load continues without error.
            XmlNode daemonNode = node.SelectSingleNode(XML_DAEMON_NODE);

            if (daemonNode != null)
            {
                bool daemon;

                if (Boolean.TryParse(daemonNode.InnerText, out daemon))
                {
                    this.Daemon = daemon;
                }
            }
        }

        #endregion

        #region Saveメソッド

        public override XmlNode Save(XmlDocument document)
        {
            XmlNode node = base.Save(document);
            XmlNode element;

            element = document.CreateElement(XML_DAEMON_NODE);
            element.InnerText = this.daemon.ToString();
            // The element is appended under the node returned by base.Save, so the Daemon value
            // sits beside the base status fields.
            node.AppendChild(element);

            return node;
        }

        #endregion

        #region プロパティ

        public bool Daemon
        {
            get
            {
                return this.daemon;
            }
            set
            {
                this.daemon = value;
            }
        }

        #endregion
    }
}
