using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Maps to the detail tag of the SOAP fault node. 
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class FaultDetail
    {
        /// <summary>
        /// Gets/sets the list of errors in the detail tag.
        /// </summary>
        [XmlElementAttribute(ElementName = "Error", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Error[] Error { get; set; }
    }
}
