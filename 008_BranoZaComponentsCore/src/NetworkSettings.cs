/*
 * Holds the proxy mode, proxy host and port used for network access, and converts them to and from
 * an XML element. The constructor runs Reset, so a new instance starts as Direct with an empty
 * address and port 8080 until Load overwrites some of these values. Save writes three child
 * elements under a NetworkSettings element, and Load reads the same child names back, so one
 * instance can round-trip through the document that PreferencesStore builds.
 */
using System;
using System.Xml;

namespace BranoZa.Components.Core
{
    /// <summary>
    /// ネットワークに関する環境設定項目を管理します。
    /// </summary>
    public sealed class NetworkSettings : Setting
    {
        #region Variables

        NetworkProxyType networkProxyType;
        string proxyAddress;
        int port;

        #endregion

        #region Constants

        /// <summary>
        /// The same element name is passed to the base constructor and used as the root that Save
        /// writes. Load and Save share the three child names below, so renaming one on only one
        /// side stops saved values from being read back.
        /// </summary>
        const string XML_NETWORKSETTINGS_NODE = "NetworkSettings";
        const string XML_NETWORKPROXYTYPE_NODE = "NetworkProxyType";
        const string XML_PROXYADDRESS_NODE = "ProxyAddress";
        const string XML_PORT_NODE = "Port";

        #endregion

        #region Properties

        /// <summary>
        /// 取得または設定する、ネットワークのプロキシサーバーの接続方法を表す <see cref="NetworkProxyType"/> の値を設定します。
        /// </summary>
        public NetworkProxyType NetworkProxyType
        {
            get { return networkProxyType; }
            set { networkProxyType = value; }
        }

        /// <summary>
        /// 取得または設定する、ネットワークのプロキシサーバーのアドレスを表す文字列を設定します。
        /// </summary>
        public string ProxyAddress
        {
            get { return proxyAddress; }
            set { proxyAddress = value; }
        }

        /// <summary>
        /// 取得または設定する、ネットワークのプロキシサーバーの接続に使用するポート番号を設定します。
        /// </summary>
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// <see cref="NetworkSettings"/> クラスのインスタンスを初期化します。
        /// </summary>
        public NetworkSettings()
            : base(XML_NETWORKSETTINGS_NODE)
        {
            Reset();
        }

        #endregion

        #region Method

        /// <summary>
        /// XML のノードから環境設定を読み込みます。
        /// </summary>
        /// <param name="node">環境設定を読み込むノード。</param>
        public override void Load(XmlNode node)
        {
            // Load expects the NetworkSettings element itself, not its parent. A null node leaves
            // every value unchanged, and any missing child keeps its current value.
            XmlNode networkSettingsNode = node;
            if (networkSettingsNode != null)
            {
                XmlNode networkProxyTypeNode = networkSettingsNode.SelectSingleNode(XML_NETWORKPROXYTYPE_NODE);
                if (networkProxyTypeNode != null)
                {
                    try
                    {
                        // Parsing ignores case, so "manual" gives Manual. Text that names no
                        // member throws, the exception is swallowed, and the previous mode stays.
                        // Enum.Parse also accepts a number string such as "7", which yields an
                        // undefined value that ApplyDefaultWebProxy rejects through its default
                        // branch.
                        NetworkProxyType = (NetworkProxyType)Enum.Parse(typeof(NetworkProxyType), networkProxyTypeNode.InnerText, true);
                    }
                    catch (Exception)
                    { /* 不正な値については無視する。 */ }
                }

                XmlNode proxyAddressNode = networkSettingsNode.SelectSingleNode(XML_PROXYADDRESS_NODE);
                if (proxyAddressNode != null)
                { ProxyAddress = proxyAddressNode.InnerText; }

                XmlNode portNode = networkSettingsNode.SelectSingleNode(XML_PORT_NODE);
                if (portNode != null)
                {
                    int value;
                    // Text that is not an integer, such as "80a", leaves Port as it was. Any value
                    // that parses as an Int32 is taken, with no range check here.
                    if (int.TryParse(portNode.InnerText, out value))
                    { Port = value; }
                }
            }
        }

        /// <summary>
        /// 現在の環境設定を XML として保存します。
        /// </summary>
        /// <param name="document">保存するデータの XML を表す <see cref="XmlDocument"/>。</param>
        /// <returns>保存された環境設定の内容を含む XML ノード。</returns>
        public override XmlNode Save(XmlDocument document)
        {
            XmlElement networkSettingsElement = document.CreateElement(XML_NETWORKSETTINGS_NODE);

            XmlNode networkProxyTypeNode = document.CreateElement(XML_NETWORKPROXYTYPE_NODE);
            XmlNode proxyAddressNode = document.CreateElement(XML_PROXYADDRESS_NODE);
            XmlNode portNode = document.CreateElement(XML_PORT_NODE);

            networkProxyTypeNode.InnerText = NetworkProxyType.ToString();
            proxyAddressNode.InnerText = ProxyAddress;
            portNode.InnerText = Port.ToString();

            networkSettingsElement.AppendChild(networkProxyTypeNode);
            networkSettingsElement.AppendChild(proxyAddressNode);
            networkSettingsElement.AppendChild(portNode);

            return networkSettingsElement;
        }

        /// <summary>
        /// 環境設定に含まれる値をリセットし、初期化します。
        /// </summary>
        public override void Reset()
        {
            // Direct means ApplyDefaultWebProxy installs no proxy. The port is written through the
            // field, which the Port property also reads.
            NetworkProxyType = NetworkProxyType.Direct;
            ProxyAddress = string.Empty;
            port = 8080;
        }

        #endregion
    }
}
