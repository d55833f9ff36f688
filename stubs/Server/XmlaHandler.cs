// Stand-in for the XMLA server: reads the SOAP request, runs Discover or Execute and writes the SOAP answer or fault.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// Answers XMLA SOAP 1.1 requests: the method is the first element of the SOAP body (Discover or Execute in the
    /// XMLA namespace), run on the catalog its Catalog property names, else on the first. A request the stand-in can't
    /// answer gets a SOAP fault, sent with HTTP 200 as XMLA servers do.
    /// </summary>
    internal sealed class XmlaHandler
    {
        #region Fields

        private static readonly XNamespace XmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";

        private readonly XmlaDiscover _discover;
        private readonly IList<Catalog> _catalogs;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaHandler"/> class.
        /// </summary>
        /// <param name="catalogs">The catalogs to answer from.</param>
        public XmlaHandler(IList<Catalog> catalogs)
        {
            _catalogs = catalogs;
            _discover = new XmlaDiscover(catalogs);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Answers one request.
        /// </summary>
        /// <param name="requestXml">The SOAP envelope of the request.</param>
        /// <returns>The SOAP envelope of the answer or of the fault.</returns>
        public string Handle(string requestXml)
        {
            try
            {
                return Soap.Write(Answer(Soap.ReadMethod(requestXml)));
            }
            catch (StandInException ex)
            {
                return Soap.Write(Soap.Fault("XMLAnalysisError." + ex.Code, ex.Message,
                    new XElement("detail",
                        new XElement("Error",
                            new XAttribute("ErrorCode", ex.Code),
                            new XAttribute("Description", ex.Message),
                            new XAttribute("Source", "StandInServer")))));
            }
        }

        private XElement Answer(XElement method)
        {
            Dictionary<string, string> properties = ReadList(method.Element(XmlaNamespace + "Properties"), "PropertyList");
            if (method.Name == XmlaNamespace + "Discover")
            {
                string requestType = (string)method.Element(XmlaNamespace + "RequestType") ?? string.Empty;
                Dictionary<string, string> restrictions = ReadList(method.Element(XmlaNamespace + "Restrictions"), "RestrictionList");
                XElement root = _discover.Discover(requestType.Trim(), restrictions, properties);
                return new XElement(XmlaNamespace + "DiscoverResponse", new XElement(XmlaNamespace + "return", root));
            }
            if (method.Name == XmlaNamespace + "Execute")
            {
                string statement = method.Elements(XmlaNamespace + "Command").Elements(XmlaNamespace + "Statement").Select(e => e.Value).FirstOrDefault();
                string catalogName;
                properties.TryGetValue("Catalog", out catalogName);
                Cellset cellset = new MdxEvaluator(Catalog.Find(_catalogs, catalogName)).Evaluate(statement);
                return new XElement(XmlaNamespace + "ExecuteResponse", new XElement(XmlaNamespace + "return", XmlaCellsetWriter.Write(cellset)));
            }
            throw new StandInException("UnknownMethod", "The method " + method.Name + " is not an XMLA Discover or Execute.");
        }

        /// <summary>
        /// Reads the children of Restrictions/RestrictionList or Properties/PropertyList by local name: clients send
        /// restrictions in no namespace and properties in the XMLA namespace.
        /// </summary>
        private static Dictionary<string, string> ReadList(XElement parent, string listName)
        {
            Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (parent != null)
            {
                foreach (XElement item in parent.Elements().Where(e => e.Name.LocalName == listName).Elements())
                {
                    values[item.Name.LocalName] = item.Value;
                }
            }
            return values;
        }

        #endregion
    }
}
