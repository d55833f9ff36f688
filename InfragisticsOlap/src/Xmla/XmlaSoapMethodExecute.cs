using System.Collections.Generic;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Rpresents the "Execute" Xmla method call.
    /// </summary>
    public class XmlaSoapMethodExecute : XmlaSoapMethod
    {
        private const string MethodName = "Execute";

        /// <summary>
        /// The command tag name constant.
        /// </summary>
        private const string CommandConstant = "Command";

        /// <summary>
        /// The statement tag name constant.
        /// </summary>
        private const string StatementConstant = "Statement";

        private Dictionary<string, string> _properties;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaSoapMethodExecute"/> class.
        /// </summary>
        /// <param name="statement">The statement.</param>
        public XmlaSoapMethodExecute(string statement)
        {
            // The statement is placed as element text, so characters such as < are escaped on
            // output.
            Statement = statement;
            _properties = new Dictionary<string, string>();
        }

        /// <summary>
        /// Gets the method name.
        /// </summary>
        public override string Name
        {
            get { return MethodName; }
        }

        /// <summary>
        /// Gets the statement.
        /// </summary>
        public string Statement { get; private set; }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public Dictionary<string, string> Properties { get { return _properties; } }

        /// <summary>
        /// Constructs the command method call parameters.
        /// </summary>
        /// <param name="headerNamespace">The namespace of the header prefix.</param>
        public override void Construct(XNamespace headerNamespace)
        {
            XNamespace xmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";
            XElement commandElement = new XElement(xmlaNamespace + CommandConstant);
            XElement statementElement = new XElement(xmlaNamespace + StatementConstant);
            // Command wraps Statement, and Command is added to Parameters before Properties.
            statementElement.Value = Statement;
            commandElement.Add(statementElement);

            // The Properties/PropertyList element is always sent, even when the dictionary is
            // empty.
            XElement propertiesElement = new XElement(XName.Get(PropertiesConstant, "urn:schemas-microsoft-com:xml-analysis"));

            XElement propertyList = new XElement(propertiesElement.Name.Namespace + PropertyListConstant);
            propertiesElement.Add(propertyList);

            // Add properties to the properties - property list node
            foreach (KeyValuePair<string, string> item in _properties)
            {
                // Each key must be a valid XML name, or the XElement constructor throws.
                propertyList.Add(new XElement(XName.Get(item.Key, "urn:schemas-microsoft-com:xml-analysis"), item.Value));
            }

            Parameters.Add(commandElement);
            Parameters.Add(propertiesElement);
        }
    }
}
