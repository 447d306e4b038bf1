using System;
using System.Xml;
using System.Xml.Linq;

namespace BranoZa.Common.RemoteService
{
	/// <summary>
	/// リモートサービス 設定情報を扱うクラス。
	/// </summary>
	public class RemoteServiceSetting
	{
		/// <summary>
		/// ルート ノードの名前。
		/// </summary>
		public const string NODE_NAME = "RemoteServiceSetting";

		/// <summary>
		/// 通信診断情報に関する設定を取得または設定。
		/// </summary>
		public Diagnosis Diagnosis { get; set; }

		/// <summary>
		/// 緊急サポート情報に関する設定を取得または設定。
		/// </summary>
		public EmergencySupport EmergencySupport { get; set; }

		/// <summary>
		/// 統計情報に関する設定を取得または設定。
		/// </summary>
		public Statistics Statistics { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		public RemoteServiceSetting()
		{
			// All three items exist from the start, so Load and Save never meet a null child.
			this.Diagnosis = new Diagnosis();
			this.EmergencySupport = new EmergencySupport();
			this.Statistics = new Statistics();
		}

		/// <summary>
		/// <see cref="XmlNode"/> のデータを読み込んで <see cref="RemoteServiceSetting"/> の各メンバに設定する。
		/// </summary>
		/// <param name="node"><see cref="RemoteServiceSetting"/> オブジェクトを作成するために使用する XmlNode オブジェクト。</param>
		public void Load(XmlNode node)
		{
			// 通信診断情報
			var child = node.SelectSingleNode(this.Diagnosis.RootNodeString);
			if (child != null)
			{
				this.Diagnosis.Load(child);
			}

			// 緊急サポート情報
			child = node.SelectSingleNode(this.EmergencySupport.RootNodeString);
			if (child != null)
			{
				this.EmergencySupport.Load(child);
			}

			// 統計情報
			child = node.SelectSingleNode(this.Statistics.RootNodeString);
			if (child != null)
			{
				this.Statistics.Load(child);
			}
		}

		/// <summary>
		/// リモートサービス 設定情報を XmlNode に保存する。
		/// </summary>
		/// <param name="document">XML ドキュメントを表す XmlDocument オブジェクト。</param>
		public XmlNode Save(XmlDocument document)
		{
			// The root name is the runtime type name, which is what NODE_NAME holds only for this
			// class itself.
			var root = document.CreateElement(this.RootNodeString);
			XmlNode node;

			// 通信診断情報
			node = this.Diagnosis.Save(document);
			if (node != null)
			{
				root.AppendChild(node);
			}

			// 緊急サポート情報
			node = this.EmergencySupport.Save(document);
			if (node != null)
			{
				root.AppendChild(node);
			}

			// 統計情報
			node = this.Statistics.Save(document);
			if (node != null)
			{
				root.AppendChild(node);
			}

			return root;
		}

		/// <summary>
		/// ルート・ノードの名称を取得。
		/// </summary>
		public string RootNodeString { get { return this.GetType().Name; } }

		/// <summary>
		/// メンバ情報を XElement オブジェクトに変換。
		/// </summary>
		/// <returns>XElement オブジェクト。</returns>
		public XElement ToXElement()
		{
			var d = new XmlDocument();
			// Round-trips through XmlDocument so one Save serves both the XmlNode and the XElement
			// callers.
			return XElement.Parse(this.Save(d).OuterXml);
		}

		/// <summary>
		/// XElement オブジェクトから各メンバに読み込む。
		/// </summary>
		/// <param name="element">読み込み元の XElement オブジェクト。</param>
		public void Load(XElement element)
		{
			var doc = element.ToString();
			var d = new XmlDocument();
			d.LoadXml(doc);

			// A root with any other name makes node null, and Load then throws on the null node.
			var node = d.SelectSingleNode(NODE_NAME);

			this.Load(node);
		}

		/// <summary>
		/// XElement オブジェクトから RemoteServiceSetting オブジェクトを作成。
		/// </summary>
		/// <param name="element">設定元の XElement オブジェクト。</param>
		/// <returns>RemoteServiceSetting オブジェクト。</returns>
		public static RemoteServiceSetting Create(XElement element)
		{
			var instance = new RemoteServiceSetting();
			instance.Load(element);
			return instance;
		}
	}

	/// <summary>
	/// リモートサービス 設定情報の項目となるクラスのスーパークラス。
	/// </summary>
	public abstract class RemoteServiceSettingItem
	{
		/// <summary>
		/// 子ノードを追加する。
		/// </summary>
		/// <param name="parentNode">親ノード。</param>
		/// <param name="name">子ノード名。</param>
		/// <param name="textValue">文字（列）型データ 。</param>
		/// <returns>XmlNode オブジェクト。</returns>
		protected virtual XmlNode AppendChild(XmlNode parentNode, string name, string textValue)
		{
			// Requires parentNode to belong to a document, since OwnerDocument is used to create
			// the child.
			var child = parentNode.OwnerDocument.CreateElement(name);
			child.InnerText = textValue;
			parentNode.AppendChild(child);
			return child;
		}

		/// <summary>
		/// 子ノードを追加する。
		/// </summary>
		/// <param name="parentNode">親ノード。</param>
		/// <param name="name">子ノード名。</param>
		/// <param name="period">Period オブジェクト。</param>
		/// <returns>XmlNode オブジェクト。</returns>
		protected virtual XmlNode AppendChild(XmlNode parentNode, string name, Period<DateTime> period)
		{
			// A disabled period writes nothing and returns null.
			var node = period.Save(parentNode.OwnerDocument, name);
			if (node != null)
			{
				parentNode.AppendChild(node);
			}
			return node;
		}

		/// <summary>
		/// 更新周期ノードの値を読み取る。
		/// </summary>
		/// <param name="parentNode">親ノード。</param>
		/// <param name="name">更新周期ノードの名称。</param>
		/// <returns>UpdateFrequency 型データ。親ノードでの名称ノードが見つからない場合は Invalid を返す。</returns>
		protected virtual UpdateFrequency ReadFrequencyNode(XmlNode parentNode, string name)
		{
			var value = UpdateFrequency.Invalid;
			var node = parentNode.SelectSingleNode(name);
			if (node != null)
			{
				// An empty or unknown name gives Invalid, which blocks uploads.
				value = this.ParseFrequency(node.InnerText);
			}
			return value;
		}

		/// <summary>
		/// 文字列を UpdateFrequency に変換する。
		/// </summary>
		/// <param name="value">変換対象の文字列。</param>
		/// <returns>UpdateFrequency 型データ。</returns>
		protected virtual UpdateFrequency ParseFrequency(string value)
		{
			var result = UpdateFrequency.Invalid;
			if (string.IsNullOrEmpty(value))
			{
				return result;
			}

			try
			{
				result = (UpdateFrequency)Enum.Parse(typeof(UpdateFrequency), value);
			}
			catch (Exception)
			{
			}
			return result;
		}
	}

	/// <summary>
	/// 通信診断情報に関する設定情報を扱うクラス。
	/// </summary>
	public class Diagnosis : RemoteServiceSettingItem
	{
		/// <summary>
		/// 更新周期１を取得または設定
		/// </summary>
		public UpdateFrequency UpdateFrequency1 { get; set; }

		/// <summary>
		/// 情報提供可能期間の更新周期１を取得または設定。
		/// </summary>
		public Period<DateTime> ValidPeriod1 { get; set; }

		/// <summary>
		/// 更新周期２を取得または設定
		/// </summary>
		public UpdateFrequency UpdateFrequency2 { get; set; }

		/// <summary>
		/// 情報提供可能期間の更新周期２を取得または設定。
		/// </summary>
		public Period<DateTime> ValidPeriod2 { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		public Diagnosis()
		{
			this.UpdateFrequency1 = UpdateFrequency.Invalid;
			this.ValidPeriod1 = new Period<DateTime>();

			this.UpdateFrequency2 = UpdateFrequency.Invalid;
			this.ValidPeriod2 = new Period<DateTime>();
		}

		/// <summary>
		/// 通信診断情報の設定情報で XmlNode を読み込んで各メンバに設定。
		/// </summary>
		/// <param name="node">情報提供操作に関する設定情報が記述された XmlNode。</param>
		public void Load(XmlNode node)
		{
			// A missing frequency node resets the value to Invalid. Missing periods instead keep
			// their earlier values.
			this.UpdateFrequency1 = this.ReadFrequencyNode(node, "UpdateFrequency1");
			var child = node.SelectSingleNode("ValidPeriod1");
			if (child != null)
			{
				this.ValidPeriod1.Load(child);
			}

			this.UpdateFrequency2 = this.ReadFrequencyNode(node, "UpdateFrequency2");
			child = node.SelectSingleNode("ValidPeriod2");
			if (child != null)
			{
				this.ValidPeriod2.Load(child);
			}
		}

		/// <summary>
		/// 通信診断情報の各メンバの値を XmlNode に書き込んで作成。
		/// </summary>
		/// <param name="document">XML ドキュメントを表す XmlDocument オブジェクト。</param>
		public XmlNode Save(XmlDocument document)
		{
			var root = document.CreateElement(this.RootNodeString);

			// Invalid is written as its name, and it reads back as Invalid.
			this.AppendChild(root, "UpdateFrequency1", this.UpdateFrequency1.ToString());
			this.AppendChild(root, "ValidPeriod1", this.ValidPeriod1);

			this.AppendChild(root, "UpdateFrequency2", this.UpdateFrequency2.ToString());
			this.AppendChild(root, "ValidPeriod2", this.ValidPeriod2);

			return root;
		}

		/// <summary>
		/// ルート・ノードの名称を取得。
		/// </summary>
		public string RootNodeString { get { return this.GetType().Name; } }
	}

	/// <summary>
	/// 緊急サポート情報に関する設定情報を扱うクラス。
	/// </summary>
	public class EmergencySupport : RemoteServiceSettingItem
	{
		/// <summary>
		/// 情報提供可能期間の更新周期１を取得または設定。
		/// </summary>
		public Period<DateTime> ValidPeriod1 { get; set; }

		/// <summary>
		/// 情報提供可能期間の更新周期２を取得または設定。
		/// </summary>
		public Period<DateTime> ValidPeriod2 { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		public EmergencySupport()
		{
			this.ValidPeriod1 = new Period<DateTime>();
			this.ValidPeriod2 = new Period<DateTime>();
		}

		/// <summary>
		/// 緊急サポートの設定情報の XmlNode を読み込んで各メンバに設定。
		/// </summary>
		/// <param name="node">情報提供操作に関する設定情報が記述された XmlNode。</param>
		public void Load(XmlNode node)
		{
			var child = node.SelectSingleNode("ValidPeriod1");
			if (child != null)
			{
				this.ValidPeriod1.Load(child);
			}

			child = node.SelectSingleNode("ValidPeriod2");
			if (child != null)
			{
				this.ValidPeriod2.Load(child);
			}
		}

		/// <summary>
		/// 緊急サポートの各メンバの値を XmlNode に書き込んで作成。
		/// </summary>
		/// <param name="document">XML ドキュメントを表す XmlDocument オブジェクト。</param>
		public XmlNode Save(XmlDocument document)
		{
			var root = document.CreateElement(this.RootNodeString);

			this.AppendChild(root, "ValidPeriod1", this.ValidPeriod1);
			this.AppendChild(root, "ValidPeriod2", this.ValidPeriod2);

			return root;
		}

		/// <summary>
		/// ルート・ノードの名称を取得。
		/// </summary>
		public string RootNodeString { get { return this.GetType().Name; } }
	}

	/// <summary>
	/// リモートサービスの統計情報に関する設定情報を扱うクラス。
	/// </summary>
	public class Statistics : RemoteServiceSettingItem
	{
		/// <summary>
		/// 更新周期１を取得または設定
		/// </summary>
		public UpdateFrequency UpdateFrequency1 { get; set; }

		/// <summary>
		/// 情報提供可能期間の更新周期１を取得または設定。
		/// </summary>
		public Period<DateTime> ValidPeriod1 { get; set; }

		/// <summary>
		/// 更新周期２を取得または設定
		/// </summary>
		public UpdateFrequency UpdateFrequency2 { get; set; }

		/// <summary>
		/// 情報提供可能期間の更新周期２を取得または設定。
		/// </summary>
		public Period<DateTime> ValidPeriod2 { get; set; }

		/// <summary>
		/// 初期化
		/// </summary>
		public Statistics()
		{
			this.UpdateFrequency1 = UpdateFrequency.Invalid;
			this.ValidPeriod1 = new Period<DateTime>();

			this.UpdateFrequency2 = UpdateFrequency.Invalid;
			this.ValidPeriod2 = new Period<DateTime>();
		}

		/// <summary>
		/// 統計情報の設定情報で XmlNode を読み込んで各メンバに設定。
		/// </summary>
		/// <param name="node">情報提供操作に関する設定情報が記述された XmlNode。</param>
		public void Load(XmlNode node)
		{
			// A missing frequency node resets the value to Invalid, and missing periods keep their
			// earlier values.
			this.UpdateFrequency1 = this.ReadFrequencyNode(node, "UpdateFrequency1");
			var child = node.SelectSingleNode("ValidPeriod1");
			if (child != null)
			{
				this.ValidPeriod1.Load(child);
			}

			this.UpdateFrequency2 = this.ReadFrequencyNode(node, "UpdateFrequency2");
			child = node.SelectSingleNode("ValidPeriod2");
			if (child != null)
			{
				this.ValidPeriod2.Load(child);
			}
		}

		/// <summary>
		/// 統計情報の各メンバの値を XmlNode に書き込んで作成。
		/// </summary>
		/// <param name="document">XML ドキュメントを表す XmlDocument オブジェクト。</param>
		public XmlNode Save(XmlDocument document)
		{
			var root = document.CreateElement(this.RootNodeString);

			this.AppendChild(root, "UpdateFrequency1", this.UpdateFrequency1.ToString());
			this.AppendChild(root, "ValidPeriod1", this.ValidPeriod1);

			this.AppendChild(root, "UpdateFrequency2", this.UpdateFrequency2.ToString());
			this.AppendChild(root, "ValidPeriod2", this.ValidPeriod2);

			return root;
		}

		/// <summary>
		/// ルート・ノードの名称を取得。
		/// </summary>
		public string RootNodeString { get { return this.GetType().Name; } }
	}
}
