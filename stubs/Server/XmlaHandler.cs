// Stand-in for the XMLA server: reads the SOAP request, runs Discover or Execute and writes the SOAP answer or fault.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// Answers XMLA SOAP 1.1 requests: the method is the first element of the SOAP body (Discover or Execute in the
    /// XMLA namespace). A request the stand-in can't answer gets a SOAP fault, sent with HTTP 200 as XMLA servers do.
    /// </summary>
    internal sealed class XmlaHandler
    {
        #region Fields

        internal static readonly XNamespace SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        internal static readonly XNamespace XmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";
        internal static readonly XNamespace XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        internal static readonly XNamespace XsdNamespace = "http://www.w3.org/2001/XMLSchema";

        private readonly XmlaDiscover _discover;
        private readonly Catalog _catalog;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaHandler"/> class.
        /// </summary>
        /// <param name="catalog">The catalog to answer from.</param>
        public XmlaHandler(Catalog catalog)
        {
            _catalog = catalog;
            _discover = new XmlaDiscover(catalog);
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
            XElement answer;
            try
            {
                answer = Dispatch(requestXml);
            }
            catch (StandInException ex)
            {
                answer = CreateFault(ex.Code, ex.Message);
            }
            return new XElement(SoapNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "soap", SoapNamespace),
                new XElement(SoapNamespace + "Body", answer)).ToString(SaveOptions.DisableFormatting);
        }

        private XElement Dispatch(string requestXml)
        {
            XElement envelope;
            try
            {
                envelope = XElement.Parse(requestXml);
            }
            catch (XmlException ex)
            {
                throw new StandInException("MalformedRequest", "The request is not well-formed XML: " + ex.Message);
            }
            XElement body = envelope.Element(SoapNamespace + "Body");
            XElement method = body != null ? body.Elements().FirstOrDefault() : null;
            if (envelope.Name != SoapNamespace + "Envelope" || method == null)
            {
                throw new StandInException("MalformedRequest", "The request is not a SOAP 1.1 envelope with a method in its body.");
            }
            if (method.Name == XmlaNamespace + "Discover")
            {
                string requestType = (string)method.Element(XmlaNamespace + "RequestType") ?? string.Empty;
                Dictionary<string, string> restrictions = ReadList(method.Element(XmlaNamespace + "Restrictions"), "RestrictionList");
                Dictionary<string, string> properties = ReadList(method.Element(XmlaNamespace + "Properties"), "PropertyList");
                XElement root = _discover.Discover(requestType.Trim(), restrictions, properties);
                return new XElement(XmlaNamespace + "DiscoverResponse", new XElement(XmlaNamespace + "return", root));
            }
            if (method.Name == XmlaNamespace + "Execute")
            {
                XElement statement = method.Elements(XmlaNamespace + "Command").Elements(XmlaNamespace + "Statement").FirstOrDefault();
                if (statement == null)
                {
                    throw new StandInException("MalformedRequest", "The Execute request has no Command/Statement.");
                }
                Cellset cellset = new MdxEvaluator(_catalog).Evaluate(statement.Value);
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

        /// <summary>
        /// Creates the SOAP fault: faultcode, faultstring and an XMLA error in detail, with no namespace declaration
        /// inside the Fault element.
        /// </summary>
        private static XElement CreateFault(string code, string text)
        {
            return new XElement(SoapNamespace + "Fault",
                new XElement("faultcode", "XMLAnalysisError." + code),
                new XElement("faultstring", text),
                new XElement("detail",
                    new XElement("Error",
                        new XAttribute("ErrorCode", code),
                        new XAttribute("Description", text),
                        new XAttribute("Source", "StandInServer"))));
        }

        #endregion
    }
}
