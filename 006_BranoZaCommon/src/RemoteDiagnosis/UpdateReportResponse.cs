using System.Xml.Linq;

namespace BranoZa.Common.RemoteDiagnosis
{
	/// <summary>
	/// Gives the base class Create methods a result of this subclass's type.
	/// </summary>
	public class UpdateReportResponse : UpdateReportResponseBase
	{
		/// <summary>
		/// バイト配列からオブジェクトを作成。
		/// </summary>
		/// <param name="bytes">作成元となるバイト配列。</param>
		/// <returns>作成されたオブジェクト。</returns>
		public new static UpdateReportResponse Create(byte[] bytes)
		{
			return Create<UpdateReportResponse>(bytes);
		}


		/// <summary>
		/// XML からオブジェクトを作成。
		/// </summary>
		/// <param name="element">作成元となる XML。</param>
		/// <returns>作成されたオブジェクト。</returns>
		public new static UpdateReportResponse Create(XElement element)
		{
			return Create<UpdateReportResponse>(element);
		}
	}
}
