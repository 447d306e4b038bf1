using System;
using System.Xml.Linq;

namespace BranoZa.Common.RemoteService
{
	/// <summary>
	/// リモートサービスのメンバ更新処理の結果
	/// </summary>
	public class SetRemoteManagementInfoResponse
	{
		/// <summary>
		/// 使用するスキーマのバージョンを取得
		/// </summary>
		public Version Version { get; private set; }

		/// <summary>
		/// リモートサービス管理情報を取得または設定。
		/// </summary>
		/// <remarks>
		/// ノードは登録結果であるリモートサービス管理情報。
		/// </remarks>
		public RemoteManagementInfo RemoteManagementInfo { get; set; }


		/// <summary>
		/// <see cref="SetRemoteManagementInfoResponse"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		public SetRemoteManagementInfoResponse()
		{
			// Schema version of this reply. No info node is written until RemoteManagementInfo is
			// set.
			this.Version = new Version(1, 1, 0, 0);
			this.RemoteManagementInfo = null;
		}


		/// <summary>
		/// 更新処理の結果を XML 形式に変換。
		/// </summary>
		public XElement ToXElement()
		{
			var obj = new XElement("SetRemoteManagementInfoResponse", new XAttribute("Version", this.Version));

			if (this.RemoteManagementInfo != null)
			{
				obj.Add(this.RemoteManagementInfo.ToXElement());
			}

			return obj;
		}

		/// <summary>
		/// 指定した XML から更新処理の結果を作成。
		/// </summary>
		/// <param name="element">更新処理の結果が記録された XML。</param>
		public void Load(XElement element)
		{
			XAttribute versionAttribute = element.Attribute("Version");
			// A missing Version attribute throws here, and Create turns that into null.
			this.Version = new Version(versionAttribute.Value);

			XElement managementInfoElement = element.Element("RemoteManagementInfo");
			// Without a child node, any RemoteManagementInfo already set is kept.
			if (managementInfoElement != null)
			{
				this.RemoteManagementInfo = RemoteManagementInfo.Create(managementInfoElement);
			}
		}

		/// <summary>
		/// 指定した XML から SetRemoteManagementInfoResponse を作成。
		/// </summary>
		/// <param name="element">作成元となる XML。</param>
		/// <returns>作成された SetRemoteManagementInfoResponse オブジェクト。読み込みに失敗した場合は null を返す。</returns>
		public static SetRemoteManagementInfoResponse Create(XElement element)
		{
			// Any failure to read returns null instead of a partly filled object.
			SetRemoteManagementInfoResponse obj = null;
			try
			{
				obj = new SetRemoteManagementInfoResponse();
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
