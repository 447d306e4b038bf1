/*
 * Carries the server's answer to a device-history upload, with a result and, on success, the last
 * event number the server recorded. ToXElement writes these as attributes, and Create reads them
 * back with lenient fallbacks.
 */
using System;
using System.Xml.Linq;

namespace BranoZa.Common.RemoteService
{
	public class UploadDeviceHistoryResponse
	{
		/// <summary>
		/// このXMLのバージョン情報
		/// </summary>
		public Version Version { get; protected set; }

		/// <summary>
		/// 処理結果
		/// </summary>
		public UploadDeviceHistoryResult Result { get; set; }

		/// <summary>
		/// サーバー側のデバイス履歴の最終記録番号
		/// </summary>
		/// <remarks>
		/// ガイダンステナント用ではない。
		/// </remarks>
		public UInt32 MaxEventSequenceNumber { get; set; }


		public UploadDeviceHistoryResponse(
			UploadDeviceHistoryResult result
		)
		{
			this.Version = new Version("1.1.0.0");
			this.Result = result;
			this.MaxEventSequenceNumber = 0;
		}


		public XElement ToXElement()
		{
			var root = new XElement("UploadDeviceHistoryResponse");

			XmlLinqHelper.AddAttribute(root, "Version", this.Version.ToString());
			XmlLinqHelper.AddAttribute(root, "Result", this.Result.ToString());

			// Only an OK result carries MaxEventSequenceNumber, so a reader of an NG reply gets
			// whatever TryParseUintAttributeValue yields for a missing attribute.
			if (this.Result == UploadDeviceHistoryResult.OK)
			{
				XmlLinqHelper.AddAttribute(root, "MaxEventSequenceNumber", this.MaxEventSequenceNumber.ToString());
			}

			return root;
		}


		public static UploadDeviceHistoryResponse Create(XElement element)
		{
			// Starting from NG means that a missing, empty or unrecognised Result is read as a
			// failure.
			var obj = new UploadDeviceHistoryResponse(UploadDeviceHistoryResult.NG);
			
			var text = XmlLinqHelper.GetAttributeStringValue(element, "Version");
			if (!string.IsNullOrEmpty(text))
			{
				obj.Version = new Version(text);
			}

			text = XmlLinqHelper.GetAttributeStringValue(element, "Result");
			if (!string.IsNullOrEmpty(text))
			{
				// A Result name that Enum.Parse rejects is ignored, so NG from the constructor
				// stands.
				try
				{
					obj.Result = (UploadDeviceHistoryResult)Enum.Parse(typeof(UploadDeviceHistoryResult), text);
				}
				catch (Exception)
				{
				}
			}

			UInt32 uint32Value;
			XmlLinqHelper.TryParseUintAttributeValue(element, "MaxEventSequenceNumber", out uint32Value);
			obj.MaxEventSequenceNumber = uint32Value;

			return obj;
		}


		public static UploadDeviceHistoryResponse Create(string xmlString)
		{
			var element = XmlLinqHelper.Load(xmlString);
			return Create(element);
		}
	}
}
