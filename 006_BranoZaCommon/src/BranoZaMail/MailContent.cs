using System;
using System.Xml.Linq;

namespace BranoZa.Common.BranoZaMail
{
	/// <summary>
	/// メール送信リクエスト情報
	/// </summary>
	/// <remarks>
	/// このクラスは、BranoZa サーバーで使われる。
	/// </remarks>
	public class MailContent
	{
		/// <summary>
		/// このXMLのバージョン情報を取得
		/// </summary>
		public Version Version { get; private set; }

		/// <summary>
		/// 送信元メールアドレスを取得もしくは設定。
		/// </summary>
		public string From { get; set; }

		/// <summary>
		/// 最終的な受信者のメールアドレスを取得もしくは設定。
		/// </summary>
		public string MailTo { get; set; }

		/// <summary>
		/// メールの件名を取得もしくは設定。
		/// </summary>
		public string Subject { get; set; }

		/// <summary>
		/// メールの本文を取得もしくは設定。
		/// </summary>
		public string Body { get; set; }


		/// <summary>
		/// <see cref="MailContent"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		public MailContent()
		{
			// The addresses, subject and body start as null until they are set or loaded.
			this.Version = new Version(1, 2, 0, 0);
		}


		/// <summary>
		/// メール送信リクエスト情報を XML 出力用に XElement 化。
		/// </summary>
		/// <returns>メール送信リクエスト情報に対応した XElement オブジェクト。</returns>
		public XElement ToXElement()
		{
			var obj = new XElement("MailContent", new XAttribute("Version", this.Version));

			XmlLinqHelper.AddElement(obj, "From", this.From);
			XmlLinqHelper.AddElement(obj, "MailTo", this.MailTo);
			XmlLinqHelper.AddElement(obj, "Subject", this.Subject);
			XmlLinqHelper.AddElement(obj, "Body", this.Body);

			return obj;
		}

		/// <summary>
		/// XML からメール送信リクエスト情報を読み込む。
		/// </summary>
		/// <param name="parent">読み込み元の XML。</param>
		public void Load(XElement parent)
		{
			XAttribute versionAttribute = parent.Attribute("Version");
			// A missing Version attribute throws, and Create then returns null.
			this.Version = new Version(versionAttribute.Value);


			// Missing elements take whatever GetElementStringValue returns for them.
			this.From = XmlLinqHelper.GetElementStringValue(parent, "From");
			this.MailTo = XmlLinqHelper.GetElementStringValue(parent, "MailTo");
			this.Subject = XmlLinqHelper.GetElementStringValue(parent, "Subject");
			this.Body = XmlLinqHelper.GetElementStringValue(parent, "Body");
		}

		/// <summary>
		/// XML から MailContent オブジェクトを作成。
		/// </summary>
		/// <param name="element">作成元となる XML。</param>
		/// <returns>作成された MailContent オブジェクト。
		/// 読み込みに失敗した場合は null を返す。
		/// </returns>
		public static MailContent Create(XElement element)
		{
			// A failed read returns null and never a half-loaded mail.
			MailContent obj = null;
			try
			{
				obj = new MailContent();
				obj.Load(element);
			}
			catch (Exception)
			{
				obj = null;
			}

			return obj;
		}
	}
}
