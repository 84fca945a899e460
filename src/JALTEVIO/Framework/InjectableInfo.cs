using System;

namespace JALTEVIO.Framework
{
	//存储 注入对象 的 信息
	internal class InjectableInfo
	{
		/// <summary>
		/// InjectablesFinder fills this for each injectable field or property.
		/// </summary>
		public string 		SourceName;
		public Type 		ContractType;
		public Action<object, object> Setter;
	}
}
