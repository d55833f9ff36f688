using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Maps to the Fault Xml tag.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(ElementName = "Fault", Namespace = "http://schemas.xmlsoap.org/soap/envelope/")]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName = "Fault", AnonymousType = true)]
    public class XmlaSoapFault
    {
        /// <summary>
        /// Gets/sets the fault code node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("faultcode", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FaultCode { get; set; }

        /// <summary>
        /// Gets/sets the fault string node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("faultstring", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FaultString { get; set; }

        /// <summary>
        /// Gets/sets the fault actor node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("faultactor", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FaultActor { get; set; }

        /// <summary>
        /// Gets/sets the detail node.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("detail", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FaultDetail FaultDetail { get; set; }

    }
}
