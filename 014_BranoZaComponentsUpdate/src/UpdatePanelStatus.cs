/*
 * Holds the update panel's persisted state, which is the device view layout and the queue of files
 * to delete at the next start-up, and reads and writes it as XML. Save nests the view status and
 * one DeleteFileListAtStartUp element per path under an element named after the class. Load
 * appends the read paths, so entries already in the list are kept.
 */
using BranoZa.Components.CommonUI;
using BranoZa.Components.Core;
using System;
using System.Collections.Generic;
using System.Xml;

namespace BranoZa.Components.Update
{
    public class UpdatePanelStatus : IXmlIO
    {
        public DataGridViewStatus DeviceViewStatus { get; set; }

        public List<String> DeleteFileListAtStartUp { get; private set; }

        public UpdatePanelStatus()
        {
            this.DeviceViewStatus = new DataGridViewStatus();
            // Defaults for four columns, used until Load finds a saved view status.
            this.DeviceViewStatus.ColumnWidths = new int[] { 187, 114, 114, 165 }; // デフォルトサイズ

            this.DeleteFileListAtStartUp = new List<String>();
        }

        public void Load(XmlNode node)
        {
            XmlNode node2 = node.SelectSingleNode(this.DeviceViewStatus.RootNodeString);
            if (node2 != null)
            {
                this.DeviceViewStatus.Load(node2);
            }

            XmlNodeList nodes = node.SelectNodes("DeleteFileListAtStartUp");
            foreach (XmlNode node3 in nodes)
            {
                this.DeleteFileListAtStartUp.Add(node3.InnerText);
            }
        }

        public XmlNode Save(XmlDocument document)
        {
            XmlNode node;

            XmlNode node2 = document.CreateElement(this.RootNodeString);

            node = this.DeviceViewStatus.Save(document);
            if (node != null)
            {
                node2.AppendChild(node);
            }

            foreach (String path in this.DeleteFileListAtStartUp)
            {
                XmlIOHelper.AppendChild(node2, "DeleteFileListAtStartUp", path);
            }

            return node2;
        }


        /// <summary>
        /// Uses the runtime type name, so a subclass writes its own root element name.
        /// </summary>
        public String RootNodeString => this.GetType().Name;

    }
}
