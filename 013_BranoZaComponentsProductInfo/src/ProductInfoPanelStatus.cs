using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BranoZa.Components.Core;

namespace BranoZa.Components.ProductInfo
{
	/// <summary>
	/// 製品情報パネルに記録するステータス情報: 新しく届いてまだ開いていない文書の訳 (「新着」マーク)。
	/// Each is kept by the names DocumentLibrary.FindTranslation looks it up by.
	/// </summary>
	public class ProductInfoPanelStatus : IXmlIO
	{
		/// <summary>新規・更新された未読の訳。開くと取り除かれます。</summary>
		public List<DocumentLibrary.Translation> UpdateTranslationInfoList { get; private set; }

		/// <summary>Names read from the settings that no loaded library has resolved yet.</summary>
		private List<string[]> savedNames = new List<string[]>();

		private static readonly string[] NameAttributes = { "Tab", "Series", "Bitmap", "Document", "Language" };

		public ProductInfoPanelStatus()
		{
			this.UpdateTranslationInfoList = new List<DocumentLibrary.Translation>();
		}

		/// <summary>
		/// Points the list at the library's translations (those kept before, then the updates) and
		/// marks them, and only them, as new.
		/// </summary>
		public void Apply(DocumentLibrary library, IEnumerable<DocumentLibrary.Translation> updates)
		{
			List<string[]> names = this.savedNames.Concat(this.UpdateTranslationInfoList.Select(Names)).ToList();
			this.savedNames.Clear();
			this.UpdateTranslationInfoList.Clear();
			foreach (DocumentLibrary.Translation translation in names.Select(n => library.FindTranslation(n[0], n[1], n[2], n[3], n[4])).Concat(updates))
			{
				if (translation != null && !this.UpdateTranslationInfoList.Contains(translation))
				{
					this.UpdateTranslationInfoList.Add(translation);
				}
			}
			foreach (DocumentLibrary.Translation translation in library.AllTranslationList)
			{
				translation.IsNew = this.UpdateTranslationInfoList.Contains(translation);
			}
		}

		private static string[] Names(DocumentLibrary.Translation t)
		{
			DocumentLibrary.Series series = t.Owner.Owner;
			return new[] { series.Owner.Content, series.SeriesName, series.BitmapFileName, t.Owner.Content, t.Language.Name };
		}

		#region IXmlIO メンバ

		public void Load(XmlNode node)
		{
			foreach (XmlNode info in node.SelectNodes("UpdateTranslationInfo"))
			{
				this.savedNames.Add(NameAttributes.Select(a => XmlIOHelper.ReadAttribute(info, a)).ToArray());
			}
		}

		public XmlNode Save(XmlDocument document)
		{
			XmlNode result = document.CreateElement(this.RootNodeString);
			foreach (string[] names in this.savedNames.Concat(this.UpdateTranslationInfoList.Select(Names)))
			{
				XmlElement info = document.CreateElement("UpdateTranslationInfo");
				for (int i = 0; i < NameAttributes.Length; i++)
				{
					info.SetAttribute(NameAttributes[i], names[i]);
				}
				result.AppendChild(info);
			}
			return result;
		}

		public string RootNodeString
		{
			get { return GetType().Name; }
		}

		#endregion
	}
}
