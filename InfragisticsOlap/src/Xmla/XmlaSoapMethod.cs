using System.Collections.Generic;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Wraps an xmla method.
    /// </summary>
    public abstract class XmlaSoapMethod : IXmlaSoapMethod
    {
        /// <summary>
        /// Represents the properties element in the method parameter.
        /// </summary>
        protected const string PropertiesConstant = "Properties";

        /// <summary>
        /// RepResents the property list element in the parameter.
        /// </summary>
        protected const string PropertyListConstant = "PropertyList";
        /// <summary>
        /// These lists are created once per instance and are only appended to, never cleared.
        /// </summary>
        private List<XElement> _parameters;
        private List<XElement> _headers;

        /// <summary>
        /// The name of the method.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// Constructs the parameters for the Xmla method.
        /// </summary>
        /// <param name="headerNamespace">The namespace of the header prefix.</param>
        public abstract void Construct(XNamespace headerNamespace);

        /// <summary>
        /// Initializes a new instance of the Xmla method type.
        /// </summary>
        protected XmlaSoapMethod()
        {
            _parameters = new List<XElement>();
            _headers = new List<XElement>();
        }

        /// <summary>
        /// Returns the parameters for the method call.
        /// </summary>
        public List<XElement> Parameters { get { return _parameters; } }

        /// <summary>
        /// Returns the Xmla headers.
        /// </summary>
        public List<XElement> Headers { get { return _headers; } }
    }
}
