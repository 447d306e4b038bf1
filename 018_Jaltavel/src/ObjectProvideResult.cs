/*
 * A serializable base that pairs a name with an arbitrary result object, both of which can be set
 * after construction.
 */
using System;

namespace Jaltavel
{
	[Serializable()]
	public abstract class ObjectProvideResult
	{
		private object result = null;
		private string name = string.Empty;
		public ObjectProvideResult(string name, object result)
		{
			this.name = name;
			this.result = result;
		}
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public object Result
		{
			get { return result; }
			set { result = value; }
		}
	}
}
