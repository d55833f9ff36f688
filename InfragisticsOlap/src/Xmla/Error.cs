using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents an error in the soap fault detail tag.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class Error
    {
        /// <summary>
        /// Gets/sets the error code.
        /// </summary>
        [XmlAttribute(AttributeName = "ErrorCode")]
        public string ErrorCode { get; set; }

        /// <summary>
        /// Gets/sets the description.
        /// </summary>
        [XmlAttribute(AttributeName = "Description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets/sets the source.
        /// </summary>
        [XmlAttribute(AttributeName = "Source")]
        public string Source { get; set; }
    }
}
