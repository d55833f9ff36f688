using System;

namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Contains Xmla namespaces.
	/// </summary>
	public static class XmlaNamespace
	{
		/// <summary>
		/// Namespace for sql results.
		/// </summary>
		public const string Sql = "urn:schemas-microsoft-com:xml-sql";

		/// <summary>
		/// Namespace for xmla general stuff.
		/// </summary>
		public const string Analysis = "urn:schemas-microsoft-com:xml-analysis";

		/// <summary>
		/// Namespace for multidimensional datasets.
		/// </summary>
		public const string MdDataset = "urn:schemas-microsoft-com:xml-analysis:mddataset";

		/// <summary>
		/// Namespace for tabular rows.
		/// </summary>
		public const string Rowset = "urn:schemas-microsoft-com:xml-analysis:rowset";

		/// <summary>
		/// Namespace for empty elements.
		/// </summary>
		public const string Empty = "urn:schemas-microsoft-com:xml-analysis:empty";

		/// <summary>
		/// Namespace for xmla exceptions.
		/// </summary>
		public const string Exception = "urn:schemas-microsoft-com:xml-analysis:exception";
	}
}
