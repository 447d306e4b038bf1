/*
 * Extends the base status with a Daemon flag, stored as a child element named Daemon alongside
 * whatever the base class reads and writes.
 */
using BranoZa.Components.Core;
using System.Xml;

namespace BranoZa.EndUser
{
    /// <summary>
    /// システムの実行ステータスを管理します
    /// </summary>
    public class EndUserStatus : ApplicationStatus
    {
        private bool daemon;

        private const string XML_DAEMON_NODE = "Daemon";


        public override void Load(XmlNode node)
        {
            base.Load(node);

            XmlNode daemonNode = node.SelectSingleNode(XML_DAEMON_NODE);
            // A missing element, or text that bool.TryParse rejects, leaves the flag unchanged.
            // The True or False text written by Save parses back.
            if (daemonNode != null && bool.TryParse(daemonNode.InnerText, out var value))
            {
                this.daemon = value;
            }
        }

        public override XmlNode Save(XmlDocument document)
        {
            XmlNode node = base.Save(document);

            // The element is appended to the node from base.Save, which must be non-null here.
            XmlNode daemonNode = document.CreateElement(XML_DAEMON_NODE);
            daemonNode.InnerText = this.daemon.ToString();
            node.AppendChild(daemonNode);

            return node;
        }

        /// <summary>
        /// Daemon起動フラグを設定/取得する
        /// </summary>
        /// <remarks>タスクトレイからDaemonで起動したかどうかの判定に使用する</remarks>
        public bool Daemon
        {
            get { return this.daemon; }
            set { this.daemon = value; }
        }
    }
}
