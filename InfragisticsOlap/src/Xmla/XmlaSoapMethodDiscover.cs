using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Wraps the "Discover" Xmla method.
    /// </summary>
    public sealed class XmlaSoapMethodDiscover : XmlaSoapMethod
    {
        private const string MethodName = "Discover";

        /// <summary>
        /// The request type constant.
        /// </summary>
        private const string RequestTypeConstant = "RequestType";

        /// <summary>
        /// The restrictions tag name constant.
        /// </summary>
        private const string RestrictionsConstant = "Restrictions";
        
        /// <summary>
        /// The restriction list element name.
        /// </summary>
        private const string RestrictionListConstant = "RestrictionList";

        /// <summary>
        /// The session id element name.
        /// </summary>
        private const string SessionIdConstant = "SessionId";

        private Dictionary<string, string> _properties;
        private Dictionary<string, object> _restrictions;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaSoapMethodDiscover"/> class.
        /// </summary>
        /// <param name="requestType">The request type.</param>
        public XmlaSoapMethodDiscover(string requestType)
        {
            // RequestType is not checked, and a null value writes an empty RequestType element.
            RequestType = requestType;
            _properties = new Dictionary<string, string>();
            _restrictions = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public Dictionary<string, string> Properties { get { return _properties; } }

        /// <summary>
        /// Gets the restrictions.
        /// </summary>
        public Dictionary<string, object> Restrictions { get { return _restrictions; } }

        /// <summary>
        /// Gets the request type.
        /// </summary>
        public string RequestType { get; private set; }

        /// <summary>
        /// Gets the method name.
        /// </summary>
        public override string Name
        {
            get { return MethodName; }
        }

        /// <summary>
        /// Gets/sets the header session type.
        /// </summary>
        public XmlaSoapMessageHeader HeaderType { get; set; }

        /// <summary>
        /// Gets/sets the session id.
        /// </summary>
        public string SessionId { get; set; }

        /// <summary>
        /// Constructs the discover method call parameters.
        /// </summary>
        /// <param name="headersNamespace">The headers namespace prefix.</param>
        public override void Construct(XNamespace headersNamespace)
        {
            XNamespace xmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";
            // discovery parameters
            XElement requestTypeElement = new XElement(xmlaNamespace + RequestTypeConstant);
            // Parameters are added in the order RequestType, Restrictions, Properties, and keep
            // that order in the body.
            requestTypeElement.Value = RequestType;

            XElement propertiesElement = new XElement(XName.Get(PropertiesConstant, "urn:schemas-microsoft-com:xml-analysis"));

            XElement propertyList = new XElement(propertiesElement.Name.Namespace + PropertyListConstant);
            propertiesElement.Add(propertyList);

            // Empty Restrictions and Properties elements are still sent when no entries exist.
            XElement restrictionElement = new XElement(XName.Get(RestrictionsConstant, "urn:schemas-microsoft-com:xml-analysis"));
            XElement restrictionList = new XElement(restrictionElement.Name.Namespace + RestrictionListConstant);
            restrictionElement.Add(restrictionList);

            // Add properties to the properties - property list node
            foreach (KeyValuePair<string, string> item in _properties)
            {
                // Property keys become element names, so a key that is not a valid XML name throws
                // XmlException.
                propertyList.Add(new XElement(XName.Get(item.Key, "urn:schemas-microsoft-com:xml-analysis"), item.Value));
            }

            // Add restrictions to the restrictions - restriction list node
            foreach (KeyValuePair<string, object> item in _restrictions)
            {
                // Restriction keys are cast with no namespace, unlike property keys. A namespaced
                // key uses the form {namespace}name. Values are added as XElement content, so
                // strings become text and XElement values become child elements.
                restrictionList.Add(new XElement((XName)item.Key, item.Value));
            }

            Parameters.Add(requestTypeElement);
            Parameters.Add(restrictionElement);
            Parameters.Add(propertiesElement);

            // With no session header, the Headers list stays empty.
            if (HeaderType == XmlaSoapMessageHeader.None)
            {
                return;
            }

            // The header element name is the enum member name, so renaming a member changes the
            // XML that is sent.
            string headerName = HeaderType.ToString();
            XElement headerElement = new XElement(headersNamespace + headerName);
            
            // BeginSession is sent without a SessionId attribute; any other header type requires
            // SessionId to be set.
            if (HeaderType != XmlaSoapMessageHeader.BeginSession)
            {
                // session header case
                if (string.IsNullOrEmpty(SessionId))
                {
                    throw new InvalidOperationException(string.Format("{0} needs SessionId.", HeaderType));
                }
                headerElement.Add(new XAttribute(SessionIdConstant, SessionId));
            }

            Headers.Add(headerElement);
        }
    }
}
