/*
 * Holds the enabled flag and the per-extension entries for the extension feature, and round-trips
 * them through XML. Entries are keyed by name. Add replaces the path and flag of an existing entry
 * or appends a new one. The indexer and Remove act on the first entry with that name. Save writes
 * an element named after the runtime type, with an enabled attribute and one child per entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using BranoZa.Components.Core;

namespace BranoZa.Components.Extension
{
	/// <summary>
	/// 拡張機能設定情報
	/// </summary>
	public class ExtensionSettings : IXmlIO
	{
		#region プロパティ

		/// <summary>拡張機能の有効・無効</summary>
		public bool Enabled { get; set; }

		/// <summary>拡張機能の設定</summary>
		public IEnumerable<ExtentionSetting> Settings
		{
			get { return this.settings; }
		}

		/// <summary>名前から拡張機能の値を返す</summary>
		public ExtentionSetting this[string name]
		{
			// Returns null when no entry has the name.
			get { return this.settings.FirstOrDefault(s => s.Name == name); }
		}

		#endregion

		#region プライベートフィールド

		/// <summary>拡張機能の設定</summary>
		private List<ExtentionSetting> settings = new List<ExtentionSetting>();

		#endregion

		#region メソッド

		/// <summary>
		/// 拡張機能を追加する
		/// </summary>
		/// <param name="name"></param>
		/// <param name="path"></param>
		/// <param name="enabled"></param>
		public void Add(string name, string path, bool enabled)
		{
			ExtentionSetting item = this.settings.FirstOrDefault(s => s.Name == name);
			if (item != null)
			{
				item.Path = path;
				item.Enabled = enabled;
				return;
			}

			item = new ExtentionSetting() { Name = name, Path = path, Enabled = enabled };
			this.settings.Add(item);
		}

		/// <summary>
		/// 名前を指定して、拡張機能を削除する
		/// </summary>
		/// <param name="name">拡張機能の名前</param>
		public void Remove(string name)
		{
			ExtentionSetting item = this.settings.FirstOrDefault(s => s.Name == name);
			if (item != null)
			{
				this.settings.Remove(item);
			}
		}

		#endregion

		#region IXmlIO の実装

		/// <summary>情報の読み込みメソッド</summary>
		public void Load(System.Xml.XmlNode node)
		{
			// 拡張機能の設定保存用属性「enabled」
			XmlAttribute xmlattibute = node.Attributes["enabled"];
			// An absent or unparseable attribute leaves Enabled at its current value rather than
			// resetting it.
			if (xmlattibute != null)
			{
				bool value = false;
				if (bool.TryParse(xmlattibute.Value, out value))
				{
					this.Enabled = value;
				}
			}

			// 拡張機能の設定の読み込み
			XmlNodeList nodelist = node.SelectNodes("Extension");
			// Each Extension child becomes a new entry appended to the current list. Unlike Add,
			// no lookup by name is done.
			foreach (XmlNode n in nodelist)
			{
				ExtentionSetting extentionsetting = new ExtentionSetting();
				extentionsetting.Load(n);
				this.settings.Add(extentionsetting);
			}
		}

		/// <summary>情報の保存メソッド</summary>
		public XmlNode Save(System.Xml.XmlDocument document)
		{
			XmlElement rootnode = document.CreateElement(this.RootNodeString);

			// 拡張機能の設定を保存
			XmlAttribute xmlattribute = document.CreateAttribute("enabled");
			xmlattribute.Value = this.Enabled.ToString();
			rootnode.Attributes.Append(xmlattribute);

			foreach (ExtentionSetting setting in this.settings)
			{
				XmlNode node = setting.Save(document);
				rootnode.AppendChild(node);
			}

			return rootnode;
		}

		/// <summary>保存する際のルートノード名</summary>
		public string RootNodeString
		{
			// Uses the runtime type name, so a derived type would write its own element name.
			get { return this.GetType().Name; }
		}

		#endregion
	}
}
