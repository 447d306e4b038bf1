/*
 * Holds the remote-service management record for one installation and decides when the next upload
 * may happen. ToXElement writes every field as an attribute of a RemoteManagementInfo element.
 * Either Create overload rebuilds an instance from that form, starting from the constructor
 * defaults so that a missing attribute keeps its default. Times are written in the "u" pattern and
 * read back as UTC, so IsUploadAvailableNow can compare them with DateTime.UtcNow.
 * IsUploadAvailableTime walks fixed periods forward from the setup time and allows an upload only
 * if the last upload is not already inside the period that holds the target time.
 */
using System;
using System.Xml.Linq;
using System.Globalization;

namespace BranoZa.Common.RemoteService
{
	/// <summary>
	/// リモートサービス管理情報
	/// </summary>
	/// <remarks>
	/// リモートサービスの状態確認などで用いられるデータ。
	/// </remarks>
	public class RemoteManagementInfo : ICloneable
	{
		/// <summary>
		/// 無効を意味する時刻
		/// </summary>
		public static readonly DateTime InvalidDateTime = DateTime.MinValue;

		/// <summary>
		/// WelsalioID を取得。
		/// </summary>
		public string WelsalioID { get; set; }

		/// <summary>
		/// InstallationID を取得。
		/// </summary>
		public string InstallationID { get; set; }

		/// <summary>
		/// コンピュータ名を取得。
		/// </summary>
		public string ComputerName { get; set; }

		/// <summary>
		/// セットアップ日時を取得。
		/// </summary>
		public DateTime SetupDateTime { get; set; }

		/// <summary>
		/// 最終データ送信日時を取得。
		/// </summary>
		public DateTime LastUploadDateTime { get; set; }

		/// <summary>
		/// 最大イベント識別番号を取得。
		/// </summary>
		/// <remarks>
		/// ガイダンステナント用ではない。
		/// </remarks>
		public UInt32 MaxEventSequenceNumber { get; set; }

		/// <summary>
		/// リモートアシスタント使用フラグを取得。
		/// </summary>
		public bool UseRemoteAssistant { get; set; }

		/// <summary>
		/// このXMLのバージョン情報
		/// </summary>
		public Version Version { get; protected set; }


		/// <summary>
		/// rootノードの名称
		/// </summary>
		public const string NODE_NAME = "RemoteManagementInfo";


		/// <summary>
		/// <see cref="RemoteManagementInfo"/> クラスの新しいインスタンスを初期化します。
		/// </summary>
		public RemoteManagementInfo()
		{
			// These defaults are what Create keeps for any attribute that is absent or empty, so
			// InvalidDateTime here also marks "not yet set up" and "never uploaded" for
			// IsUploadAvailableTime.
			Version = new Version("1.5.0.5");

			WelsalioID = string.Empty;
			InstallationID = string.Empty;
			ComputerName = string.Empty;
			SetupDateTime = RemoteManagementInfo.InvalidDateTime;
			LastUploadDateTime = RemoteManagementInfo.InvalidDateTime;
			MaxEventSequenceNumber = 0;
			UseRemoteAssistant = false;
		}


		/// <summary>
		/// イベント情報のアップロードが必要か否かを示す値を取得。
		/// </summary>
		/// <remarks>
		/// true:必要、false:不要。
		/// </remarks>
		public bool HasEvent
		{
			get
			{
				// Any non-zero number, even 1, counts as pending events; only 0 means none.
				if (0 != this.MaxEventSequenceNumber)
				{
					return true;
				}
				return false;
			}
		}


		public XElement ToXElement()
		{
			var obj = new XElement(NODE_NAME);

			XmlLinqHelper.AddAttribute(obj, "Version", this.Version.ToString());

			XmlLinqHelper.AddAttribute(obj, "WelsalioID", this.WelsalioID);
			XmlLinqHelper.AddAttribute(obj, "InstallationID", this.InstallationID);
			XmlLinqHelper.AddAttribute(obj, "ComputerName", this.ComputerName);
			// The "u" pattern writes the clock value with a trailing Z and does no time-zone
			// conversion, so stored times must already be UTC; InvalidDateTime is written as
			// 0001-01-01 00:00:00Z.
			XmlLinqHelper.AddAttribute(obj, "SetupDateTime", this.SetupDateTime.ToString("u"));
			XmlLinqHelper.AddAttribute(obj, "LastUploadDateTime", this.LastUploadDateTime.ToString("u"));
			XmlLinqHelper.AddAttribute(obj, "MaxEventSequenceNumber", this.MaxEventSequenceNumber.ToString());
			// A bool given to SetAttributeValue is written as "true" or "false".
			obj.SetAttributeValue("UseRemoteAssistant", this.UseRemoteAssistant);

			return obj;
		}


		public static RemoteManagementInfo Create(XElement element)
		{
			var obj = new RemoteManagementInfo();
			
			var text = XmlLinqHelper.GetAttributeStringValue(element, "Version");
			if (!string.IsNullOrEmpty(text))
			{
				obj.Version = new Version(text);
			}

			obj.WelsalioID = XmlLinqHelper.GetAttributeStringValue(element, "WelsalioID");
			obj.InstallationID = XmlLinqHelper.GetAttributeStringValue(element, "InstallationID");
			obj.ComputerName = XmlLinqHelper.GetAttributeStringValue(element, "ComputerName");

			// An empty attribute leaves InvalidDateTime in place; a text that does not parse also
			// ends up as DateTime.MinValue, which is the same value.
			text = XmlLinqHelper.GetAttributeStringValue(element, "SetupDateTime");
			if (!string.IsNullOrEmpty(text))
			{
				obj.SetupDateTime = RemoteManagementInfo.ParseUtcTime(text);
			}

			text = XmlLinqHelper.GetAttributeStringValue(element, "LastUploadDateTime");
			if (!string.IsNullOrEmpty(text))
			{
				obj.LastUploadDateTime = RemoteManagementInfo.ParseUtcTime(text);
			}

			UInt32 uint32Value;
			XmlLinqHelper.TryParseUintAttributeValue(element, "MaxEventSequenceNumber", out uint32Value);
			obj.MaxEventSequenceNumber = uint32Value;

			obj.UseRemoteAssistant = XmlLinqHelper.GetAttributeBoolValue(element, "UseRemoteAssistant");

			return obj;
		}

		private static DateTime ParseUtcTime(string s)
		{
			var provider = CultureInfo.CreateSpecificCulture("en-US");
			// TryParse sets result to DateTime.MinValue on failure, so an unreadable time is
			// returned as InvalidDateTime. A "u" string ending in Z is read as UTC and kept, so
			// ToXElement followed by Create gives back the same clock time.
			DateTime result = DateTime.MinValue;

			// 書式の違いを吸収できるよう、カルチャを指定して UTC として解析する
			DateTime.TryParse(s, provider, DateTimeStyles.AdjustToUniversal, out result);

			return result;
		}


		/// <summary>
		/// Parses the text with XmlLinqHelper.Load and then applies the same rules as the XElement
		/// overload.
		/// </summary>
		public static RemoteManagementInfo Create(string xmlString)
		{
			var element = XmlLinqHelper.Load(xmlString);
			return Create(element);
		}


		/// <summary>
		/// 指定したオブジェクトと設定情報が同じであるかを取得。
		/// </summary>
		/// <param name="obj">比較対象の RemoteManagementInfo オブジェクト。</param>
		public bool IsSameSetting(RemoteManagementInfo obj)
		{
			// Only the three identity strings are compared; times, the sequence number, the flag
			// and Version are ignored. A null argument throws.
			if (this.InstallationID == obj.InstallationID &&
				this.WelsalioID == obj.WelsalioID &&
				this.ComputerName == obj.ComputerName)
			{
				return true;
			}
			return false;
		}


		#region ICloneable メンバ

		/// <summary>
		/// このインスタンスの複製を作成します。
		/// </summary>
		/// <returns>複製されたオブジェクト。</returns>
		public virtual object Clone()
		{
			var clone = new RemoteManagementInfo();
			CopyTo(clone);
			return clone;
		}

		#endregion

		/// <summary>
		/// このインスタンスの内容を指定したオブジェクトにコピーします。
		/// </summary>
		/// <param name="dst">このオブジェクトの値を受け取るオブジェクト。</param>
		public void CopyTo(RemoteManagementInfo dst)
		{
			// Clone is called on Version and on each string, so none of them may be null here.
			dst.Version = this.Version.Clone() as Version;
			dst.InstallationID = this.InstallationID.Clone() as String;
			dst.WelsalioID = this.WelsalioID.Clone() as String;
			dst.ComputerName = this.ComputerName.Clone() as String;
			dst.SetupDateTime = this.SetupDateTime;
			dst.LastUploadDateTime = this.LastUploadDateTime;
			dst.MaxEventSequenceNumber = this.MaxEventSequenceNumber;
			dst.UseRemoteAssistant = this.UseRemoteAssistant;
		}

		/// <summary>
		/// 現在の時刻からの更新可能状態を取得。
		/// </summary>
		/// <param name="frequency">更新周期。</param>
		public bool IsUploadAvailableNow(UpdateFrequency frequency)
		{
			// UtcNow matches the UTC values that ParseUtcTime produces for the stored times.
			var now = DateTime.UtcNow;
			return RemoteManagementInfo.IsUploadAvailableTime(this.SetupDateTime, this.LastUploadDateTime, now, frequency);
		}

		/// <summary>
		/// 指定日時の更新可能状態を取得。
		/// </summary>
		/// <param name="setupTime">今回の操作が発生したセットアップ日時。</param>
		/// <param name="lastUploadTime">今回の操作が発生した直前の最終更新日時。</param>
		/// <param name="targetTime">情報提供操作が可能(true)か否か(false)を取得する対象の日時。</param>
		/// <param name="frequency">更新周期。</param>
		public static bool IsUploadAvailableTime(DateTime setupTime, DateTime lastUploadTime, DateTime targetTime, UpdateFrequency frequency)
		{
			// セットアップと起動前の場合は、周期に関わらず次の起動までは情報送信しない
			// （BranoZa クライアント内では更新できないが、他のソースから更新可能状態を呼び出した場合の予防）
			if (frequency == UpdateFrequency.Invalid)
			{
				return false;
			}

			// 定周期を無視した設定なら常に可能とする
			if (frequency == UpdateFrequency.Realtime)
			{
				return true;
			}
			
			// 基準日は、セットアップした日時
			// （日跨ぎなどは気にしない）

			// セットアップ日時が未設定の場合は、最初の更新を経過していないので
			// 更新日未設定の初回判定となるように直前処理で打ち切る
			if (setupTime == RemoteManagementInfo.InvalidDateTime)
			{
				// Without a setup time there is no starting point for the periods.
				return false;
			}

			// 初回の更新日時は、セットアップ日時とする
			if (lastUploadTime == RemoteManagementInfo.InvalidDateTime)
			{
				// No upload has happened since setup, so the first one is allowed at once.
				return true;
			}

			// Only Start and End are used here; Enabled is never consulted.
			var period = new Period<DateTime>();

			// 周期起点となる日時を代入
			period.Start = setupTime;

			// 判定対象日時を含む周期が見つかるまで処理する
			// 無限ループを避けるため、再処理の上限値も設定しておく
			int retryTime = 1;
			do
			{
				// 参照値が取得出来ない時は、更新周期の指定が不正となります
				switch (frequency)
				{
					// Invalid and Realtime have already returned, so the default branch is reached
					// only by values other than Daily, Weekly and Monthly.
					case UpdateFrequency.Daily:
						period.End = period.Start.AddDays(1);
						break;
					case UpdateFrequency.Weekly:
						period.End = period.Start.AddDays(1 * 7);
						break;
					case UpdateFrequency.Monthly:
						// AddMonths clamps the day, so a period starting on Jan 31 ends on the
						// last day of February, and every later period starts from that clamped
						// day.
						period.End = period.Start.AddMonths(1);
						break;
					default:
						throw new ArgumentException("未対応の更新周期です。", "frequency");
				}

				// 起点を基準とした判定
				// 判定対象日時が周期内であれば下記判定を行う
				// 判定対象日時が周期後であれば周期終了を起点とした次の周期で判定する
				if (targetTime < period.End)
				{
					// 最終更新日時が対象期間内であれば不可能と判定
					if (period.Start <= lastUploadTime && lastUploadTime < period.End)
					{
						// Example: setup Jan 1 10:00, Weekly, last upload Jan 9, target Jan 10.
						// The first period, Jan 1 to Jan 8, ends before the target, so the next
						// one is Jan 8 to Jan 15. The last upload falls inside it, so the result
						// is false. With the last upload on Jan 3 instead, the result is true.
						return false;
					}
					// 最初の周期で、最終更新日時がセットアップ日時より前であれば不可能と判定
					else if (retryTime == 1 && lastUploadTime < setupTime)
					{
						// This applies only while the target lies in the first period, for example
						// a last upload from an earlier setup that came before the current setup
						// time.
						return false;
					}

					// いずれにも当てはまらなければ可能と判定
					return true;
				}

				// 判定対象日時が周期の終了日時を過ぎている場合は、次の周期を設定して再判定する
				period.Start = period.End;
				// Each pass moves the window forward by exactly one period, with End becoming the
				// new Start.
				retryTime++;
			} while (retryTime <= 3650 || period != null);

			// バグ予防
			throw new InvalidOperationException();
		}
	}
}
