using System.Xml.Linq;
using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Abstract implementation of the Xmla soap method result.
    /// </summary>
    public abstract class XmlaSoapMethodResult : IXmlaMethodResult
    {
        private const string ReturnPropertyName = "return";
        private XElement _returnField;

        /// <summary>
        /// Gets/sets the Xmla response.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(ElementName = ReturnPropertyName, Order = 0)]
        public XElement Return
        {
            // Holds the return element unparsed; the Deserializer reads the Axes and CellData from
            // it.
            get { return _returnField; }
            set { _returnField = value; }
        }
    }
}
