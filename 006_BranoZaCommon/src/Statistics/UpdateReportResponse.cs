/*
 * Concrete report update response whose two factory methods call the generic base Create with this
 * type.
 */
using System.Xml.Linq;

namespace BranoZa.Common.Statistics
{
	public class UpdateReportResponse : UpdateReportResponseBase
	{
		public static UpdateReportResponse Create(byte[] bytes)
		{
			return Create<UpdateReportResponse>(bytes);
		}

		public static UpdateReportResponse Create(XElement element)
		{
			return Create<UpdateReportResponse>(element);
		}
	}
}
