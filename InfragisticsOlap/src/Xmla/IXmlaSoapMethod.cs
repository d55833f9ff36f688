using System.Collections.Generic;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Represents a soap request abstraction.
	/// </summary>
	public interface IXmlaSoapMethod
	{
		#region Properties

		/// <summary>
		/// Gets the name of the request.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// Gets the parameters for the request.
		/// </summary>
		List<XElement> Parameters { get; }

		/// <summary>
		/// Gets the headers for the request.
		/// </summary>
		List<XElement> Headers { get; }

		#endregion Properties

		#region Methods

		/// <summary>
		/// Constructs the entire xml neseccary to send to the wire.
		/// </summary>
		/// <param name="headerNamespace">The header namespace to use.</param>
		void Construct(XNamespace headerNamespace);

		#endregion Methods
	}
}
