using System;
using System.Linq;
using System.Xml;

namespace BranoZa.Common.RemoteService
{
	/// <summary>
	/// A Start and End pair. It counts as enabled only when Start differs from default(T).
	/// </summary>
	public class Period<T> where T : IComparable<T>, new()
	{
		public T Start { get; set; }
		public T End { get; set; }


		public Period()
		{
			this.Start = default(T);
			this.End = default(T);
		}

		public Period(T start, T end)
		{
			this.Start = start;
			this.End = end;
		}

		/// <summary>
		/// 期間が有効か。
		/// </summary>
		/// <remarks>
		/// Start が既定値のときは無効とみなす
		/// </remarks>
		public bool Enabled
		{
			get
			{
				if (Start == null)
					return false;

				// For DateTime this means DateTime.MinValue marks a disabled period.
				return Start.CompareTo(default(T)) != 0;
			}
		}
	}

	public static class PeriodExtensions
	{
		/// <summary>
		/// <see cref="XmlNode"/> のデータを読み込んで <see cref="Period{T}"/> 型オブジェクトに設定する。
		/// </summary>
		/// <param name="period">設定先の <see cref="Period{T}"/> オブジェクト。</param>
		/// <param name="node">読み込み元の XmlNode オブジェクト。</param>
		public static void Load(this Period<DateTime> period, XmlNode node)
		{
			// Start and End are read separately. A missing attribute leaves the current value, and
			// a bad one becomes MinValue.
			var attr = node.Attributes["Start"];
			if (attr != null)
			{
				period.Start = PeriodExtensions.ParseDateTime(attr.Value);
			}

			attr = node.Attributes["End"];
			if (attr != null)
			{
				period.End = PeriodExtensions.ParseDateTime(attr.Value);
			}
		}

		/// <summary>
		/// 文字列を <see cref="DateTime"/> に変換する。
		/// </summary>
		private static DateTime ParseDateTime(string text)
		{
			DateTime dt;
			// Parses with the current culture. Text that fails to parse yields MinValue, which
			// disables the period when it is the Start.
			if (DateTime.TryParse(text, out dt))
			{
				return dt;
			}

			return default(DateTime);
		}

		/// <summary>
		/// <see cref="Period{T}"/> オブジェクトのデータを <see cref="XmlNode"/> に保存する。
		/// </summary>
		/// <param name="period"><see cref="Period{T}"/> オブジェクト。</param>
		/// <param name="document"><see cref="XmlDocument"/> オブジェクト。</param>
		/// <param name="name">データ設定値名。</param>
		/// <returns><see cref="XmlNode"/> オブジェクト。</returns>
		public static XmlNode Save(this Period<DateTime> period, XmlDocument document, string name)
		{
			// XML の表示形式に合わせて、日付だけに変更
			// （時刻を表示するようになっているのを回避）
			string format = "d";
			// Writes a date-only string in the "ja" culture. The time of day is lost, and Load
			// parses with the current culture.
			IFormatProvider provider = System.Globalization.CultureInfo.CreateSpecificCulture("ja");
			return Save(period, document, name, format, provider);
		}

		/// <summary>
		/// <see cref="Period{T}"/> オブジェクトのデータを <see cref="XmlNode"/> に保存する。
		/// </summary>
		/// <param name="period"><see cref="Period{T}"/> オブジェクト。</param>
		/// <param name="document"><see cref="XmlDocument"/> オブジェクト。</param>
		/// <param name="name">データ設定値名。</param>
		/// <param name="format">書式指定文字列。</param>
		/// <param name="provider">書式指定情報を提供するオブジェクト。</param>
		/// <returns><see cref="XmlNode"/> オブジェクト。</returns>
		public static XmlNode Save(
			this Period<DateTime> period,
			XmlDocument document,
			string name,
			string format,
			IFormatProvider provider)
		{
			XmlNode node = null;
			// A disabled period returns null, and callers then skip the node entirely.
			if (period.Enabled == true)
			{
				var root = document.CreateElement(name);
				var attr = document.CreateAttribute("Start");
				attr.Value = period.Start.ToString(format, provider);
				root.Attributes.Append(attr);

				attr = document.CreateAttribute("End");
				attr.Value = period.End.ToString(format, provider);
				root.Attributes.Append(attr);

				node = root;
			}
			return node;
		}

		/// <summary>
		/// Copies only Start and End as ticks, so DateTimeKind is reset to Unspecified.
		/// </summary>
		public static Period<DateTime> Clone(this Period<DateTime> period)
		{
			return new Period<DateTime>()
			{
				Start = new DateTime(period.Start.Ticks),
				End = new DateTime(period.End.Ticks),
			};
		}
	}
}
