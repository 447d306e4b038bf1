using System.Collections.Generic;

namespace Jaltavel
{
	/// <summary>
	/// Gives, by name, the key tables and the byte order used to set up KeyObject.
	/// </summary>
	public interface IDataObjectConverter
	{
		IDictionary<string, KeyTable[]> ToDataObjectTable();
		IDictionary<string, EndianType> ToEndianTable();
	}
}
