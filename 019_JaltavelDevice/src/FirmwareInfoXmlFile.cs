/*
 * Reads an XML firmware description and fills a FirmwareInfo with the root's version attribute,
 * the series name, the device type, the model list and the firmware version list. The stream
 * overload does the parsing. The path overload opens the file and hands the stream to it, and the
 * two-argument overload creates the FirmwareInfo and calls the path overload. Each list reader
 * picks child elements by the fixed names held in static fields at the end of the class and passes
 * each one to a per-item reader, going down through service ports, port kinds, key tables and
 * keys. The extlibrarypath given to Read is stored on the instance first, so the DLL port reader
 * can use it later in the same pass. Enum-valued elements that fail to parse fall back to a
 * default value and do not stop the read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Jaltavel;

namespace Jaltavel.Device
{
    [Serializable]
    public class FirmwareInfoXmlFile : FirmwareInfoFile
    {
        public FirmwareInfoXmlFile()
            : base()
        {
        }

		/// <summary>
		/// Parses the whole document and writes into the caller's FirmwareInfo. Scalar properties
		/// are overwritten, but both lists are extended with AddRange. Calling this twice on the
		/// same object therefore piles up duplicate model and firmware entries instead of replacing
		/// them.
		/// </summary>
		public override void Read(Stream fmiFileStream, FirmwareInfo firmwareInfo, string extlibrarypath)
		{
			// This must be set before any node is read. ReadDllPortInfo reads this field instead
			// of taking a parameter, so without this step it would see the value left by an
			// earlier call.
			this.extlibrarypath = extlibrarypath;


			XmlDocument doc = new XmlDocument();
			// Malformed XML makes Load throw, and nothing here catches it. The exception reaches
			// the caller directly, or through the capture-and-rethrow in the path overload.
			doc.Load(fmiFileStream);

			/* FirmewareInfoノードの取得 */
			XmlNode firmwareInfoNode = doc.SelectSingleNode(FirmwareInfoXmlFile.XML_FIRMWAREINFO_NODE);
			// The relative XPath on the document matches the root element only when that root is
			// named FirmwareInfo. The node is used below without a null check.
			XmlAttribute attrVersion = firmwareInfoNode.Attributes[XML_FIRMWAREINFO_VERSION_ATTR];
			// When the Version attribute is absent, firmwareInfo.Version keeps whatever value it
			// already had.
			if (attrVersion != null)
			{
				firmwareInfo.Version = attrVersion.InnerText;
			}

			/* SeriesNameノードの取得 */
			firmwareInfo.SeriesName = this.ReadSeriasNameNode(firmwareInfoNode);

			/* DeviceTypeノードの取得 */
			firmwareInfo.DeviceType = this.ReadDeviceTypeNode(firmwareInfoNode);

			/* ModelInfoListノードの取得 */
			IEnumerable<ModelInfo> modelInfoList = this.ReadModelInfoListNode(firmwareInfoNode);
			// Both list readers always return an array, possibly empty, so this check never skips.
			// An empty array simply adds nothing.
			if (modelInfoList != null)
			{
				firmwareInfo.ModelInfoList.AddRange(modelInfoList);
			}

			/* FirmwareVersionInfoListノードの取得 */
			IEnumerable<FirmwareVersionInfo> firmwareVersionInfoList = this.ReadFirmwareVersionInfoList(firmwareInfoNode);
			if (firmwareVersionInfoList != null)
			{
				firmwareInfo.FirmwareVersionInfoList.AddRange(firmwareVersionInfoList);
			}
		}

		/// <summary>
		/// The path is stored on the base before the existence check. It stays recorded even when
		/// this method throws FileNotFoundException.
		/// </summary>
		public override void Read(string filePath, FirmwareInfo firmwareInfo, string extlibrarypath)
		{
			base.path = filePath;

			// A missing file is reported here, before any stream is opened. It is not routed
			// through the capture below, so no debug trace is written for it.
			if (File.Exists(filePath) == false)
			{
				throw new FileNotFoundException("FirmwareInfo::Read()", filePath);
			}

			// Any exception from opening or parsing is held in ex until the finally block has
			// closed the stream. The caller therefore only sees the error once the file handle has
			// been released.
			FileStream fileStream = null;
			Exception ex = null;
			try
			{
				//XMLファイル読込
				fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
				this.Read(fileStream, firmwareInfo, extlibrarypath);
			}
			catch (Exception e)
			{
				ex = e;
				System.Diagnostics.Debug.WriteLine(e);
			}
			finally
			{
				// fileStream is still null when the FileStream constructor itself threw, for
				// example on a sharing or access error. In that case there is nothing to close.
				if (fileStream != null)
				{
					fileStream.Close();
				}
			}
			if (ex != null)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Passes this reader to the new FirmwareInfo's constructor and then fills it through the
		/// path overload. If that overload throws, the exception propagates and no object is
		/// returned.
		/// </summary>
		public override FirmwareInfo Read(string filePath, string extlibrarypath)
		{
			FirmwareInfo firmwareInfo = new FirmwareInfo(this);
			this.Read(filePath, firmwareInfo, extlibrarypath);
			return firmwareInfo;
		}

        public override void Write(string filePath, FirmwareInfo firmwareInfo)
        {
            base.path = filePath;
        }


        /// <summary>
        /// Returns the SeriesName element's text, or an empty string when the element is absent.
        /// The result is never null.
        /// </summary>
        protected string ReadSeriasNameNode(XmlNode node)
        {
			XmlNode xmlSeriesNode = node.SelectSingleNode(XML_SERIES_NODE);
			if (xmlSeriesNode != null)
			{
				return xmlSeriesNode.InnerText;
			}
			return string.Empty;
		}

		/// <summary>
		/// Yields UnKnown both when the DeviceType element is missing and when its text cannot be
		/// parsed. Callers cannot tell these two cases apart.
		/// </summary>
		protected DeviceType ReadDeviceTypeNode(XmlNode node)
		{
			DeviceType deviceType = DeviceType.UnKnown;

			XmlNode xmlDeviceTypeNode = node.SelectSingleNode(XML_DEVICETYPE_NODE);
			if (xmlDeviceTypeNode != null)
			{
				// All spaces are removed first, then Trim strips other surrounding whitespace such
				// as newlines. For example, text " A B " with a trailing newline becomes "AB"
				// before Enum.Parse runs.
				string deviceTypeText = xmlDeviceTypeNode.InnerText.Replace(" ", string.Empty).Trim();
				Exception ex = null;
				try
				{
					// Enum.Parse here is case-sensitive, and it also accepts a numeric string even
					// when that number is not a named member. An empty string throws, which lands
					// in the catch below.
					deviceType = (DeviceType)Enum.Parse(typeof(DeviceType), deviceTypeText);
				}
				catch (Exception e)
				{
					ex = e;
					deviceType = DeviceType.UnKnown;
					System.Diagnostics.Debug.WriteLine(ex);
				}
			}
			return deviceType;
		}


		/// <summary>
		/// Reads every ModelInfo element under ModelInfoList, in document order. A missing list
		/// element gives an empty array, never null.
		/// </summary>
		protected ModelInfo[] ReadModelInfoListNode(XmlNode node)
		{
			List<ModelInfo> modelInfoList = new List<ModelInfo>();
			XmlNode modelInfoListNode = node.SelectSingleNode(XML_MODELINFOLIST_NODE);
			if (modelInfoListNode != null)
			{
				// The relative name matches direct ModelInfo children of the list element only.
				// Nested or differently cased elements are ignored.
				XmlNodeList nodeList = modelInfoListNode.SelectNodes(XML_MODELINFO_NODE);
				if (nodeList != null)
				{
					foreach (XmlNode modelInfoNode in nodeList)
					{
						ModelInfo modelInfo = this.ReadModelInfoNode(modelInfoNode);
						// ReadModelInfoNode always returns a new object, so in practice no entry
						// is dropped here.
						if (modelInfo != null)
						{
							modelInfoList.Add(modelInfo);
						}
					}
				}
			}
			return modelInfoList.ToArray();
		}

		/// <summary>
		/// Builds one ModelInfo from its child elements. Any child element that is absent leaves
		/// the matching property as the ModelInfo constructor set it.
		/// </summary>
		protected ModelInfo ReadModelInfoNode(XmlNode node)
		{
			ModelInfo modelInfo = new ModelInfo();

			XmlNode longModelNameNode = node.SelectSingleNode(XML_MODELINFO_LONGNAME_NODE);
			if (longModelNameNode != null)
			{
				modelInfo.Name = longModelNameNode.InnerText;
			}

			XmlNode mibModelNameNode = node.SelectSingleNode(XML_MODELINFO_MIBNAME_NODE);
			if (mibModelNameNode != null)
			{
				modelInfo.MibModelName = mibModelNameNode.InnerText;
			}

			XmlNode bitmapNode = node.SelectSingleNode(XML_MODELINFO_BITMAP_NODE);
			if (bitmapNode != null)
			{
				modelInfo.BitmapFileName = bitmapNode.InnerText;
			}

			XmlNode headPositionIndexListNode = node.SelectSingleNode(XML_MODELINFO_HEADPOSITIONINDEXLIST_NODE);
			if (headPositionIndexListNode != null)
			{
				List<int> indexList = new List<int>();
				// Walks ChildNodes and filters by Name instead of using SelectNodes. Text, comment
				// and other-named nodes are simply passed over.
				foreach (XmlNode indexNode in headPositionIndexListNode.ChildNodes)
				{
					if (indexNode.Name == XML_HEADPOSITIONINDEX_NODE)
					{
						int index = 0;
						// Entries whose text does not parse are dropped silently, so later indices
						// move up. For example, children with texts "0", "x" and "2" produce the
						// array [0, 2].
						if (indexNode.InnerText.TryParseNumberString(ref index))
						{
							indexList.Add(index);
						}
					}
				}
				// This is assigned only when HeadPositionIndexList exists. An empty list element
				// gives an empty array, while a missing element leaves the property untouched.
				modelInfo.HeadPositionIndexList = indexList.ToArray();
			}


			// The ink configuration elements are matched by literal names written inline, not by
			// the static name fields. A rename has to be made here separately.
			XmlNode inkConfigListNode = node.SelectSingleNode("InkConfigList");
			if (inkConfigListNode != null)
			{
				foreach (XmlNode inkConfigNode in inkConfigListNode.ChildNodes)
				{
					if (inkConfigNode.Name == "InkConfig")
					{
						InkConfig inkConfig = new InkConfig();

						XmlAttribute nameAttribute = inkConfigNode.Attributes["Name"];
						if (nameAttribute != null)
						{
							inkConfig.Name = nameAttribute.InnerText;
						}

						// Unlike the head position list, InkIndexList is always assigned. It
						// becomes an empty array when the InkIndexList element is missing or none
						// of its entries parse.
						List<int> indexList = new List<int>();
						XmlNode indexListNode = inkConfigNode.SelectSingleNode("InkIndexList");
						if (indexListNode != null)
						{
							foreach (XmlNode indexNode in indexListNode.ChildNodes)
							{
								if (indexNode.Name == "InkIndex")
								{
									int index = 0;
									if (indexNode.InnerText.TryParseNumberString(ref index))
									{
										indexList.Add(index);
									}
								}
							}
						}
						inkConfig.InkIndexList = indexList.ToArray();

						XmlNode dsrFileNameNode = inkConfigNode.SelectSingleNode("DsrFileName");
						if (dsrFileNameNode != null)
						{
							inkConfig.DsrFileName = dsrFileNameNode.InnerText;
						}

						// Each InkConfig element found produces exactly one entry, appended in
						// document order, even when it has no Name attribute or no DsrFileName
						// element.
						modelInfo.InkConfigList.Add(inkConfig);
					}
				}
			}

			return modelInfo;
		}



		/// <summary>
		/// Follows the same pattern as the model list: direct FirmwareVersionInfo children,
		/// document order, and an empty array when the list element is missing.
		/// </summary>
		protected FirmwareVersionInfo[] ReadFirmwareVersionInfoList(XmlNode node)
		{
			List<FirmwareVersionInfo> firmwareVersionInfoList = new List<FirmwareVersionInfo>();
			XmlNode firmwareVersionInfoListNode = node.SelectSingleNode(XML_FIRMWAREVERISONINFOLIST_NODE);
			if (firmwareVersionInfoListNode != null)
			{
				XmlNodeList nodeList = firmwareVersionInfoListNode.SelectNodes(XML_FIRMWAREVERISONINFO_NODE);
				if (nodeList != null)
				{
					foreach (XmlNode firmwareVersionInfoNode in nodeList)
					{
						FirmwareVersionInfo firmwareVersionInfo = this.ReadFirmwareVersionInfo(firmwareVersionInfoNode);
						if (firmwareVersionInfo != null)
						{
							firmwareVersionInfoList.Add(firmwareVersionInfo);
						}
					}
				}
			}
			return firmwareVersionInfoList.ToArray();
		}

		protected FirmwareVersionInfo ReadFirmwareVersionInfo(XmlNode node)
		{
			FirmwareVersionInfo firmwareVersionInfo = new FirmwareVersionInfo();

			/* VersionNumber ノードの取得 */
			XmlNode versionNumberNode = node.SelectSingleNode(XML_FIRMWAREVERISONINFO_VERIOSN_NODE);
			if (versionNumberNode != null)
			{
				// The VersionNumber text is stored in the Name property. When the element is
				// absent, Name keeps its default.
				firmwareVersionInfo.Name = versionNumberNode.InnerText;
			}


			/* ServicePortInfoListノードの取得 */
			XmlNode servicePortInfoListNode = node.SelectSingleNode(XML_SERVICEPORTINFOLIST_NODE);
			// The service port reader filters out ports it cannot build, so this list may hold
			// fewer entries than the file has ServicePortInfo elements.
			if (servicePortInfoListNode != null)
			{
				IEnumerable<ServicePortInfo> servicePortInfoList = this.ReadServicePortInfoList(servicePortInfoListNode);
				if (servicePortInfoList != null)
				{
					firmwareVersionInfo.ServicePortInfoList.AddRange(servicePortInfoList);
				}
			}

			return firmwareVersionInfo;
		}


		/// <summary>
		/// サービスポートリスト情報を読み込みます
		/// </summary>
		/// <param name="node">サービスポートリストノード</param>
		/// <returns>サービスポートリスト</returns>
		protected ServicePortInfo[] ReadServicePortInfoList(XmlNode node)
		{
			List<ServicePortInfo> servicePortInfoList = new List<ServicePortInfo>();
			// Only direct ServicePortInfo children of the list node are considered.
			XmlNodeList nodeList = node.SelectNodes(XML_SERVICEPORTINFO_NODE);
			if (nodeList != null)
			{
				foreach (XmlNode servicePortInfoNode in nodeList)
				{
					ServicePortInfo servicePortInfo = this.ReadServicePortInfo(servicePortInfoNode);
					// ReadServicePortInfo returns null whenever no usable port could be built.
					// Such entries are dropped here without any trace.
					if (servicePortInfo != null)
					{
						servicePortInfoList.Add(servicePortInfo);
					}
				}
			}
			return servicePortInfoList.ToArray();
		}

        /// <summary>
        /// サービスポート情報を読み込みます
        /// </summary>
        /// <param name="node">サービスポートノード</param>
        /// <returns>サービスポート</returns>
        protected ServicePortInfo ReadServicePortInfo(XmlNode node)
        {
            // The raw ServiceType text is kept even when parsing fails and becomes the port's
            // Name. For example, text "Foo" that matches no enum member gives type Unknown with
            // Name "Foo".
            string serviceTypeText     = string.Empty;
            ServiceType serviceType    = ServiceType.Unknown;
            XmlNode     serviceTypeNode = node.SelectSingleNode(XML_SERVICEPORTINFO_SERVICETYPE_NODE);
            if (serviceTypeNode != null)
            {
                serviceTypeText = serviceTypeNode.InnerText;
                Exception exception = null;
                try
                {
                    // Unlike the device type, this text is passed to Enum.Parse as it is.
                    // Surrounding spaces or newlines make the parse fail and select Unknown.
                    serviceType = (ServiceType)Enum.Parse(typeof(ServiceType), serviceTypeNode.InnerText);
                }
                catch (Exception e)
                {
                    exception = e;
                    serviceType = ServiceType.Unknown;
                    System.Diagnostics.Debug.WriteLine(exception);
                }
            }

            /* PortInfoノードの取得 */
            PortInfo portInfo = null;
            // portInfo stays null when the PortInfo element is missing, or when its PortType or
            // ProtocolType is not recognised. That null decides the result further down.
            XmlNode  portNode = node.SelectSingleNode(XML_PORTINFO_NODE);
            if (portNode != null)
            {
                portInfo = this.ReadPortInfo(portNode);
            }


            PresentationControlInfo presentationInfo = null;
            XmlNode presentationInfoNode = node.SelectSingleNode(XML_PRESENTATIONCONTROLINFO_NODE);
            if (presentationInfoNode != null)
            {
                // LittleEndian is used when the EndianType element is missing or cannot be parsed.
                // A PresentationControlInfo is still created whenever its parent element exists,
                // even if that element is empty.
                EndianType endianType = EndianType.LittleEndian;
                XmlNode endianTypeNode = presentationInfoNode.SelectSingleNode(XML_PRESENTATIONCONTROLINFO_ENDIANTYPE);
                if (endianTypeNode != null)
                {
                    Exception exception = null;
                    try
                    {
                        endianType = (EndianType)Enum.Parse(typeof(EndianType), endianTypeNode.InnerText);
                    }
                    catch (Exception e)
                    {
                        exception = e;
                        endianType = EndianType.LittleEndian;
                        System.Diagnostics.Debug.WriteLine(exception);
                    }
                }
                presentationInfo = new PresentationControlInfo(endianType);
            }


            /* KeyTableListノードの取得 */
            IEnumerable<KeyTable> keyTableList = null;
            // The key tables are parsed before it is known whether a port exists. If no port
            // exists, that parsed work is thrown away below.
            XmlNode keyTableListNode = node.SelectSingleNode(XML_KEYTABLELIST_NODE);
            if (keyTableListNode != null)
            {
                keyTableList = this.ReadKeyTableList(keyTableListNode);
            }

            /* ServicePortInfo 作成 */
            ServicePortInfo servicePortInfo = null;
			// A ServicePortInfo is built only when a port was recognised. Otherwise null is
			// returned, and the presentation and key table data read above are discarded.
			if (portInfo != null)
			{
				servicePortInfo = new ServicePortInfo(serviceType, portInfo);
				servicePortInfo.Name = serviceTypeText;

				if (presentationInfo != null)
				{
					servicePortInfo.PresentationControlInfo = presentationInfo;
				}
				if (keyTableList != null)
				{
					servicePortInfo.AddRangeKeyTable(keyTableList);
				}
			}
			return servicePortInfo;
        }

        /// <summary>
        /// ポート情報を読み込みます
        /// </summary>
        /// <param name="node">ポート情報ノード</param>
        /// <returns></returns>
        protected PortInfo ReadPortInfo(XmlNode node)
        {
            // Stays null when PortType is missing or does not equal one of the four names exactly.
            // The string comparison is case-sensitive, so "usb" is not recognised.
            PortInfo portInfo = null;


            /* ポートタイプの確認 */
            XmlNode portTypeNode = node.SelectSingleNode(XML_PORTINFO_TYPE_NODE);
            if (portTypeNode != null)
            {
                // The USB case needs no further elements and builds the object directly. It does
                // not read any children of the port node.
                if (portTypeNode.InnerText == XML_PORTINFO_TYPE_USB)
                {
                    /* USBの場合 */
                    portInfo = new UsbPortInfo();
                }
                else if (portTypeNode.InnerText == XML_PORTINFO_TYPE_SERIALPORT)
                {
                    /* シリアルポートの場合 */
                    portInfo = this.ReadSerialPortInfo(node);
                }
                else if (portTypeNode.InnerText == XML_PORTINFO_TYPE_ETHERNET)
                {
                    /* イーサネットの場合 */
                    portInfo = this.ReadEthernetPortInfo(node);
                }
                else if (portTypeNode.InnerText == XML_PORTINFO_TYPE_DLL)
                {
                    /* ダイナミックリンクライブラリの場合 */
                    portInfo = this.ReadDllPortInfo(node);
                }
            }

            return portInfo;
        }

        /// <summary>
        /// USBポート情報を読み込みます
        /// </summary>
        /// <param name="node">USBポート情報ノード</param>
        /// <returns>USBポート情報</returns>
        protected UsbPortInfo ReadUsbPortInfo(XmlNode node)
        {
            // Returns a UsbPortInfo with its default values. The node argument is not read.
            UsbPortInfo usbPortInfo = new UsbPortInfo();
            return usbPortInfo;
        }


        /// <summary>
        /// シリアルポート情報を読み込みます
        /// </summary>
        /// <param name="node">シリアルポート情報ノード</param>
        /// <returns>シリアルポート情報</returns>
        protected SerialPortInfo ReadSerialPortInfo(XmlNode node)
        {
            SerialPortInfo serialPortInfo = new SerialPortInfo();
            // Speed_bps is set only when the Speed element exists and its text parses. Otherwise
            // the SerialPortInfo default is kept.
            XmlNode speedNode = node.SelectSingleNode(XML_PORTINFO_SPEED_NODE);
            int speed = 0;
            if (speedNode != null && speedNode.InnerText.TryParseNumberString(ref speed))
            {
                serialPortInfo.Speed_bps = speed;
            }
            return serialPortInfo;
        }


        /// <summary>
        /// イーサネットポート情報を読み込みます
        /// </summary>
        /// <param name="node">イーサネットポート情報ノード</param>
        /// <returns>イーサネットポート情報</returns>
        protected EthernetPortInfo ReadEthernetPortInfo(XmlNode node)
        {
            // Returns null when ProtocolType is missing or matches none of SnmpOid, Tcp or TcpMux.
            // ReadPortInfo passes that null on, and the service port is then dropped.
            EthernetPortInfo ethernetPortInfo = null;
            XmlNode protocolNode = node.SelectSingleNode(XML_PORTINFO_PROTOCOL_NODE);
            if (protocolNode != null)
            {
                if (protocolNode.InnerText == XML_PORTINFO_PROTOCOL_SNMP)
                {
                    ethernetPortInfo = this.ReadSnmpPortInfo(node);
                }
                else if (protocolNode.InnerText == XML_PORTINFO_PROTOCOL_TCP)
                {
                    ethernetPortInfo = this.ReadTcpPortInfo(node);	
                }
                else if (protocolNode.InnerText == XML_PORTINFO_PROTOCOL_TCPMUX)
                {
                    ethernetPortInfo = this.ReadTcpMuxPortInfo(node);
                }
            }
            return ethernetPortInfo;
        }


        /// <summary>
        /// SNMPポート情報を読み込みます
        /// </summary>
        /// <param name="node">SNMPポート情報ノード</param>
        /// <returns>SNMPポート情報</returns>
        protected SnmpPortInfo ReadSnmpPortInfo(XmlNode node)
        {
            SnmpPortInfo snmpPortInfo = new SnmpPortInfo();
            // The Oid text is copied as written, with no trimming or checking.
            XmlNode oidNode = node.SelectSingleNode(XML_PORTINFO_OID_NODE);
            if (oidNode != null)
            {
                snmpPortInfo.OIDString = oidNode.InnerText;
            }
            return snmpPortInfo;
        }


        /// <summary>
        /// TCPポート情報を読み込みます
        /// </summary>
        /// <param name="node">TCPポート情報ノード</param>
        /// <returns>TCPポート情報</returns>
        protected TcpPortInfo ReadTcpPortInfo(XmlNode node)
        {
            TcpPortInfo tcpPortInfo = new TcpPortInfo();
            int portNumber = 0;
            XmlNode portNumberNode = node.SelectSingleNode(XML_PORTINFO_PORTNUMBER_NODE);
            // Both PortNumber and Name are set only when the number parses. Name is the parsed
            // value's ToString form, so the file's own formatting, such as leading zeros, is not
            // kept.
            if (portNumberNode != null && portNumberNode.InnerText.TryParseNumberString(ref portNumber))
            {
                tcpPortInfo.PortNumber = portNumber;
                tcpPortInfo.Name = portNumber.ToString();
            }
            return tcpPortInfo;
        }


        /// <summary>
        /// TCPMUXポート情報を読み込みます
        /// </summary>
        /// <param name="node">TCPMUXポート情報ノード</param>
        /// <returns>TCPMUXポート情報</returns>
        protected TcpMuxPortInfo ReadTcpMuxPortInfo(XmlNode node)
        {
            TcpMuxPortInfo tcpPortInfo = new TcpMuxPortInfo();
            int portNumber = 0;
            XmlNode portNumberNode = node.SelectSingleNode(XML_PORTINFO_PORTNUMBER_NODE);
            // Handles the port number exactly as ReadTcpPortInfo does. The logical channel below
            // is read on its own, so a port can end up with only one of the two values set.
            if (portNumberNode != null && portNumberNode.InnerText.TryParseNumberString(ref portNumber))
            {
                tcpPortInfo.PortNumber = portNumber;
                tcpPortInfo.Name = portNumber.ToString();
            }
            int logicalChannelID = 0;
            XmlNode logicalChannelIDNode = node.SelectSingleNode(XML_PORTINFO_LOGICALCHANNELID_NODE);
            if (logicalChannelIDNode != null && logicalChannelIDNode.InnerText.TryParseNumberString(ref logicalChannelID))
            {
                tcpPortInfo.LogicalChannelID = logicalChannelID;
            }
            return tcpPortInfo;
        }


        /// <summary>
        /// ダイナミックリンクライブラリのポート情報を読み込みます
        /// </summary>
        /// <param name="node">ダイナミックリンクライブラリのポート情報ノード</param>
        /// <returns>ダイナミックリンクライブラリのポート情報</returns>
        protected DllPortInfo ReadDllPortInfo(XmlNode node)
        {
            DllPortInfo dllPortInfo = new DllPortInfo();
            XmlNode dllNameNode = node.SelectSingleNode(XML_PORTINFO_DLLNAME_NODE);
            if (dllNameNode != null)
            {
                // The DLL name is used as written when no library path was given to Read.
                // Otherwise it is joined to that path.
                if (string.IsNullOrEmpty(this.extlibrarypath))
                {
                    dllPortInfo.DllName = dllNameNode.InnerText;
                }
                else
                {
                    // For example, extlibrarypath "lib" and DllName "a.dll" give "lib\a.dll" on
                    // Windows. If DllName is already rooted, Path.Combine returns DllName alone.
                    dllPortInfo.DllName = System.IO.Path.Combine(this.extlibrarypath, dllNameNode.InnerText);
                }
                // Name mirrors the resolved DllName. It is therefore set only when a DllName
                // element exists.
                dllPortInfo.Name = dllPortInfo.DllName;
            }

            // DriverName, ApiVersion and InterfaceType are each optional and copied as raw text. A
            // missing element leaves its property at the DllPortInfo default.
            XmlNode driverNode = node.SelectSingleNode(XML_PORTINFO_DRIVERNAME_NODE);
            if(driverNode != null)
            {
                dllPortInfo.DriverName = driverNode.InnerText;
            }

            XmlNode apiVersionNode = node.SelectSingleNode(XML_PORTINFO_VERSION_NODE);
            if (apiVersionNode != null)
            {
                dllPortInfo.ApiVersion = apiVersionNode.InnerText;
            }

            XmlNode interfaceNode = node.SelectSingleNode(XML_PORTINFO_INTERFACETYPE_NODE);
            if (interfaceNode != null)
            {
                dllPortInfo.InterfaceType = interfaceNode.InnerText;
            }
            return dllPortInfo;
        }

        protected PresentationControlInfo ReadPresentationControlInfo(XmlNode node)
        {
            PresentationControlInfo presentationControlInfo = new PresentationControlInfo();
            return presentationControlInfo;
        }

        /// <summary>
        /// KeyTableのリストを読み込みます
        /// </summary>
        /// <param name="node">KeyTableのリストのノード</param>
        /// <returns>KeyTableのリスト</returns>
        protected KeyTable[] ReadKeyTableList(XmlNode node)
        {
            List<KeyTable> keyTableList = new List<KeyTable>();
            // Only direct KeyTable children are read. ReadKeyTable always returns an object, so
            // every matched element yields one table.
            XmlNodeList keyTableNodeList = node.SelectNodes(XML_KEYTABLE_NODE);
            foreach (XmlNode keyTableNode in keyTableNodeList)
            {
                KeyTable keyTable = this.ReadKeyTable(keyTableNode);
                if (keyTable != null)
                {
                    keyTableList.Add(keyTable);
                }
            }
            return keyTableList.ToArray();
        }


        /// <summary>
        /// KeyTableを読み込みます
        /// </summary>
        /// <param name="node">KeyTableのノード</param>
        /// <returns>KeyTable</returns>
        protected KeyTable ReadKeyTable(XmlNode node)
        {
			Exception exception      = null;
			Exception exception2     = null;
            // Builds one KeyTable. Elements that are absent leave the KeyTable defaults in place.
            KeyTable  keyTable          = new KeyTable();
            XmlNode   keyTableNameNode  = node.SelectSingleNode(XML_KEYTABLE_KEYTABLENAME_NODE);
            if (keyTableNameNode != null)
            {
                keyTable.KeyTableName = keyTableNameNode.InnerText;
            }
            XmlNode encodeTypeNode = node.SelectSingleNode(XML_KEYTABLE_ENCODETYPE_NODE);
            if (encodeTypeNode != null)
            {
                // When EncodeType is present but cannot be parsed, Binary is assigned. When the
                // element is absent, the property is not touched at all.
                EncodeType encodeType = EncodeType.Binary;
                try
                {
                    encodeType = (EncodeType)Enum.Parse(typeof(EncodeType), encodeTypeNode.InnerText);
                }
                catch (Exception e)
                {
                    exception = e;
                    encodeType = EncodeType.Binary;
                    System.Diagnostics.Debug.WriteLine(exception);
                }
                keyTable.EncodeType = encodeType;
            }
            XmlNode dataLengthTypeNode = node.SelectSingleNode(XML_KEYTABLE_DATALENGTHTYPE_NODE);
            if (dataLengthTypeNode != null)
            {
                // When DataLengthType is present but cannot be parsed, FixedLength is assigned.
                // When the element is absent, the KeyTable's own default stays.
                DataLengthType dataLengthType = DataLengthType.FixedLength;
                try
                {
                    dataLengthType = (DataLengthType)Enum.Parse(typeof(DataLengthType), dataLengthTypeNode.InnerText);
                }
                catch (Exception e)
                {
                    exception2 = e;
                    dataLengthType = DataLengthType.FixedLength;
                    System.Diagnostics.Debug.WriteLine(exception2);
                }
                keyTable.DataLengthType = dataLengthType;
            }

            XmlNode keyListNode = node.SelectSingleNode(XML_KEYLIST_NODE);
            if (keyListNode != null)
            {
                // ReadKeyList never returns null, so this check always passes. An empty KeyList
                // adds no keys.
                Key[] keyList = this.ReadKeyList(keyListNode);
                if (keyList != null)
                {
                    keyTable.AddRange(keyList);
                }
            }
            return keyTable;
        }


        /// <summary>
        /// キーリストを読み込みます
        /// </summary>
        /// <param name="node">キーリストのノード</param>
        /// <returns>キーリスト</returns>
        protected Key[] ReadKeyList(XmlNode node)
        {
            List<Key> keyList = new List<Key>();
            // Only direct Key children are read, in document order. ReadKey always returns a key,
            // so no entry is filtered out.
            XmlNodeList keyNodeList = node.SelectNodes(XML_KEY_NODE);
            if (keyNodeList != null)
            {
                foreach (XmlNode keyNode in keyNodeList)
                {
                    Key key     = this.ReadKey(keyNode);
                    if (key != null)
                    {
                        keyList.Add(key);
                    }
                }
            }
            return keyList.ToArray();
        }


        protected Key ReadKey(XmlNode node)
        {
            // Name, type and position default to empty strings when their elements are absent, so
            // the key properties are never set to null by this method.
            string  keyName     = string.Empty;
            XmlNode keyNameNode = node.SelectSingleNode(XML_KEY_NAME_NODE);
            if (keyNameNode != null)
            {
                keyName = keyNameNode.InnerText;
            }

            string  keyType     = string.Empty;
            XmlNode keyTypeNode = node.SelectSingleNode(XML_KEY_TYPE_NODE);
            if (keyTypeNode != null)
            {
                // Only the first child's text is taken. For an enum key, the Type element holds
                // the text "Enum" followed by a MemberList element, and the whole element's
                // InnerText would run the member texts into it.
                keyType = keyTypeNode.FirstChild.InnerText.Trim();
            }

			XmlNode keyPositionNode = node.SelectSingleNode(XML_KEY_POSITION_NODE);
			string keyPosition = string.Empty;
			if (keyPositionNode != null)
			{
				keyPosition = keyPositionNode.InnerText;
			}

			Key key = null;
            // An exact, case-sensitive match on "Enum" selects the enum branch. An empty type,
            // from a missing Type element, falls through to the array and basic-type check.
            if (keyType == XML_KEY_TYPE_ENUM)
            {
                EnumIntKey enumIntKey = new EnumIntKey();
                // keyTypeNode is non-null here, because keyType can only equal "Enum" after it was
                // read from that node.
                XmlNode memberListNode = keyTypeNode.SelectSingleNode(XML_KEY_MEMBERLIST_NODE);
                if (memberListNode != null)
                {
                    XmlNodeList memberList= memberListNode.SelectNodes(XML_KEY_MEMBER_NODE);
                    if (memberList != null)
                    {
                        foreach (XmlNode member in memberList)
                        {
                            string  memberName  = string.Empty;
                            string  memberValue = string.Empty;
                            XmlNode memberNameNode = member.SelectSingleNode(XML_KEY_MEMBER_NAME_NODE);
                            if (memberNameNode != null)
                            {
                                memberName = memberNameNode.InnerText;
                            }
                            XmlNode memberValueNode = member.SelectSingleNode(XML_KEY_MEMBER_VALUE_NODE);
                            if (memberValueNode != null)
                            {
                                memberValue = memberValueNode.InnerText;
                            }
                            // A member is added only when both Name and Value are non-empty and
                            // Value parses as a number. Any other member is skipped silently, with
                            // no placeholder entry.
                            if ((string.IsNullOrEmpty(memberName) == false) && (string.IsNullOrEmpty(memberValue) == false))
                            {
                                int value = 0;
                                if (memberValue.TryParseNumberString(ref value))
                                {
                                    enumIntKey.AddEnumMember(memberName, value);
                                }
                            }
                        }
                    }
                }
                key = enumIntKey;
            }
            else
            {
                int[] arrayNum = null;
                string typeString = string.Empty;
                // TypeParser.IsArray decides from the type text whether this is an array key, and
                // provides the element type and the dimensions used to build ArrayTypeKey. Any
                // other type text becomes a BasicTypeKey.
                if (TypeParser.IsArray(keyType, out typeString, out arrayNum))
                {
                    ArrayTypeKey arrayTypeKey = new ArrayTypeKey(typeString, arrayNum);
                    key = arrayTypeKey;
                }
                else
                {
                    BasicTypeKey basicTypeKey = new BasicTypeKey();
                    key = basicTypeKey;
                }
            }

            // These are set for every key kind. Type keeps the full trimmed type text, including
            // for array keys, where the element type and dimensions are also held separately.
            key.Name = keyName;
            key.Type = keyType;
			key.Position = keyPosition;
            return key;
        }
		// Static Readonly ---------------------------------------------------------------------------------------
		private static readonly string XML_FIRMWAREINFO_NODE = "FirmwareInfo";
		/// <summary>
		/// The element and attribute names below are matched exactly and case-sensitively, both by
		/// the XPath selections and by the == comparisons. Changing one changes the file format
		/// this reader accepts.
		/// </summary>
		private static readonly string XML_FIRMWAREINFO_VERSION_ATTR = "Version";

		private static readonly string XML_DEVICETYPE_NODE = "DeviceType";
		private static readonly string XML_SERIES_NODE = "SeriesName";

		private static readonly string XML_MODELINFOLIST_NODE = "ModelInfoList";
		private static readonly string XML_MODELINFO_NODE = "ModelInfo";
		private static readonly string XML_MODELINFO_LONGNAME_NODE = "LongModelName";
		private static readonly string XML_MODELINFO_MIBNAME_NODE = "MibModelName";
		private static readonly string XML_MODELINFO_BITMAP_NODE = "BitmapFileName";
		private static readonly string XML_MODELINFO_HEADPOSITIONINDEXLIST_NODE = "HeadPositionIndexList";
		private static readonly string XML_HEADPOSITIONINDEX_NODE = "HeadPositionIndex";

		private static readonly string XML_FIRMWAREVERISONINFOLIST_NODE = "FirmwareVersionInfoList";
        private static readonly string XML_FIRMWAREVERISONINFO_NODE = "FirmwareVersionInfo";
        private static readonly string XML_FIRMWAREVERISONINFO_VERIOSN_NODE = "VersionNumber";
                         
        private static readonly string XML_SERVICEPORTINFOLIST_NODE         = "ServicePortInfoList";
        private static readonly string XML_SERVICEPORTINFO_NODE            = "ServicePortInfo";
        private static readonly string XML_SERVICEPORTINFO_SERVICETYPE_NODE = "ServiceType";

        private static readonly string XML_PORTINFO_NODE      = "PortInfo";
        private static readonly string XML_PORTINFO_TYPE_NODE = "PortType";
            
        private static readonly string XML_PORTINFO_TYPE_USB          = "Usb";
        private static readonly string XML_PORTINFO_TYPE_ETHERNET     = "Ethernet";
        private static readonly string XML_PORTINFO_TYPE_SERIALPORT    = "SerialPort";
        private static readonly string XML_PORTINFO_SPEED_NODE        = "Speed";
            
        private static readonly string XML_PORTINFO_TYPE_DLL          = "Dll";
        private static readonly string XML_PORTINFO_DLLNAME_NODE      = "DllName";
        private static readonly string XML_PORTINFO_VERSION_NODE      = "ApiVersion";
        private static readonly string XML_PORTINFO_INTERFACETYPE_NODE = "InterfaceType";
        private static readonly string XML_PORTINFO_DRIVERNAME_NODE    = "DriverName";

        private static readonly string XML_PORTINFO_PROTOCOL_NODE     = "ProtocolType";
        private static readonly string XML_PORTINFO_PROTOCOL_USB      = "Usb";
        private static readonly string XML_PORTINFO_PROTOCOL_SNMP     = "SnmpOid";
        private static readonly string XML_PORTINFO_OID_NODE          = "Oid";
        private static readonly string XML_PORTINFO_PROTOCOL_TCP      = "Tcp";
        private static readonly string XML_PORTINFO_PORTNUMBER_NODE   = "PortNumber";
        private static readonly string XML_PORTINFO_PROTOCOL_TCPMUX   = "TcpMux";
        private static readonly string XML_PORTINFO_LOGICALCHANNELID_NODE = "LogicalChannelId";

        private static readonly string XML_PRESENTATIONCONTROLINFO_NODE = "PresentationControlInfo";
        private static readonly string XML_PRESENTATIONCONTROLINFO_ENDIANTYPE = "EndianType";
                         
        private static readonly string XML_KEYTABLELIST_NODE                 = "KeyTableList";
        private static readonly string XML_KEYTABLE_NODE                     = "KeyTable";
        private static readonly string XML_KEYTABLE_KEYTABLENAME_NODE        = "KeyTableName";
        private static readonly string XML_KEYTABLE_ENCODETYPE_NODE          = "EncodeType";
        private static readonly string XML_KEYTABLE_DATALENGTHTYPE_NODE      = "DataLengthType";
        private static readonly string XML_KEYLIST_NODE                      = "KeyList";
        private static readonly string XML_KEY_NODE                          = "Key";
        /// <summary>
        /// Key names and enum member names both use "Name". Each is selected relative to its own
        /// parent node, Key or Member, so the two do not collide.
        /// </summary>
        private static readonly string XML_KEY_NAME_NODE                     = "Name";
        private static readonly string XML_KEY_TYPE_NODE                     = "Type";
        private static readonly string XML_KEY_TYPE_ENUM                     = "Enum";
        private static readonly string XML_KEY_MEMBERLIST_NODE               = "MemberList";
        private static readonly string XML_KEY_MEMBER_NODE                   = "Member";
        private static readonly string XML_KEY_MEMBER_NAME_NODE              = "Name";
        private static readonly string XML_KEY_MEMBER_VALUE_NODE             = "Value";

		/// <summary>
		/// Position is read as raw text and stored unparsed on every key.
		/// </summary>
		private static readonly string XML_KEY_POSITION_NODE = "Position";
    }
}
