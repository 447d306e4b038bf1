/*
 * Base for report update responses exchanged as XML. ToXElement writes a Version attribute, a
 * Result element and an optional ReportListDateTime element under a root named after the runtime
 * type, and Load reads them back. The static Create methods build a derived instance with new T()
 * followed by Load, and return null instead of throwing when parsing fails.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace BranoZa.Common
{
    /// <summary>
    /// レポート更新応答の基底クラスです。
    /// </summary>
    public abstract class UpdateReportResponseBase
    {
        /// <summary>
        /// 日時の書式文字列の定数です。
        /// </summary>
        public const string DateTimeFormat = "s";

        /// <summary>
        /// 更新結果
        /// </summary>
        public enum UpdateResult
        {
            UnknownError = 0,
            Updated = 1,
            UpToDate = 2,
            ReportNotFound = 3,
            NewReport = 4,
            LogError = 5,
            Failure = 6,
            Error = 7,
        }

        /// <summary>
        /// 応答データのバージョンを取得します。
        /// </summary>
        public Version Version
        {
            get;
            private set;
        }

        /// <summary>
        /// 更新結果を設定、取得します。
        /// </summary>
        public UpdateResult Result
        {
            get;
            set;
        }

        /// <summary>
        /// レポート一覧の日時を設定、取得します。
        /// </summary>
        public DateTime ReportListDateTime
        {
            get;
            set;
        }

        /// <summary>
        /// ルート要素の名前
        /// </summary>
        protected virtual string RootElementName
        {
            get
            {
                // For the UpdateReportResponse subclass this gives
                // "BranoZa.Common.Statistics.UpdateReportResponse"; Load never checks the root
                // name.
                return GetType().FullName;
            }
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        public UpdateReportResponseBase()
        {
            // Load replaces this Version with the value from the XML.
            this.Version = new Version(1, 2, 0, 0);
            this.Result = UpdateResult.UnknownError;
            this.ReportListDateTime = DateTime.MinValue;
        }

        /// <summary>
        /// インスタンスの現在の値を XML element に変換します。
        /// </summary>
        /// <returns>XML element</returns>
        public XElement ToXElement()
        {
            XElement element = new XElement(RootElementName, new XAttribute("Version", this.Version));

            XmlLinqHelper.AddElement(element, "Result", this.Result.ToString());

            // MinValue means "not set". It is not written, and Load leaves MinValue in place when
            // the element is absent, so the round trip preserves it.
            if (this.ReportListDateTime != DateTime.MinValue)
            {
                string dateTimeString = this.ReportListDateTime.ToString(DateTimeFormat);
                XmlLinqHelper.AddElement(element, "ReportListDateTime", dateTimeString);
            }

            return element;
        }

        /// <summary>
        /// 指定された XML element から値を読み込みます。
        /// </summary>
        /// <param name="parent">読み込み元 XML element</param>
        public virtual void Load(XElement parent)
        {
            // A missing Version attribute, a missing Result element or an unknown result name
            // throws here, and Create turns that into null.
            XAttribute attr = parent.Attribute("Version");
            this.Version = new Version(attr.Value);

            XElement e = parent.Element("Result");
            this.Result = (UpdateResult)Enum.Parse(typeof(UpdateResult), e.Value);

            e = parent.Element("ReportListDateTime");
            if (e != null)
            {
                this.ReportListDateTime = DateTime.Parse(e.Value);
            }
        }

        /// <summary>
        /// UTF-8 の XML データから新しいインスタンスを作成して返します。
        /// </summary>
        /// <param name="bytes">XML データ</param>
        /// <returns>生成されたインスタンス。読み込みに失敗した場合はnull。</returns>
        public static T Create<T>(byte[] bytes) where T : UpdateReportResponseBase, new()
        {
            // Invalid XML makes XElement.Parse throw here; that is turned into null.
            XElement element;
            try
            {
                element = XElement.Parse(Encoding.UTF8.GetString(bytes));
            }
            catch (XmlException)
            {
                return default(T);
            }
            return Create<T>(element);
        }

        /// <summary>
        /// 指定された XML element から新しいインスタンスを作成して返します。
        /// </summary>
        /// <param name="element">XML element</param>
        /// <returns>生成されたインスタンス。読み込みに失敗した場合はnull。</returns>
        public static T Create<T>(XElement element) where T : UpdateReportResponseBase, new()
        {
            T response = default(T);
            try
            {
                // Any exception from construction or Load yields default(T), which is null because
                // T is a class, so callers test for null instead of catching.
                response = new T();
                response.Load(element);
            }
            catch (Exception)
            {
                response = default(T);
            }
            return response;
        }
    }
}
