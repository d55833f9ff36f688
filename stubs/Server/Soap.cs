// Stand-in for the XMLA server and the AdomdConnector service: reads and writes the SOAP 1.1 envelopes of both.
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// The SOAP 1.1 envelope both endpoints share: the method is the first element of the body, and the answer or
    /// fault goes back in the body.
    /// </summary>
    internal static class Soap
    {
        #region Fields

        internal static readonly XNamespace EnvelopeNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        internal static readonly XNamespace XsiNamespace = "http://www.w3.org/2001/XMLSchema-instance";
        internal static readonly XNamespace XsdNamespace = "http://www.w3.org/2001/XMLSchema";

        #endregion

        #region Methods

        /// <summary>
        /// Reads the method element of a request: the first child of the envelope's body.
        /// </summary>
        /// <param name="requestXml">The SOAP envelope of the request.</param>
        /// <returns>The method element.</returns>
        public static XElement ReadMethod(string requestXml)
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
            XElement method = envelope.Elements(EnvelopeNamespace + "Body").Elements().FirstOrDefault();
            if (method == null)
            {
                throw new StandInException("MalformedRequest", "The request is not a SOAP 1.1 envelope with a method in its body.");
            }
            return method;
        }

        /// <summary>
        /// Writes the envelope of an answer.
        /// </summary>
        /// <param name="content">The body's content: the method's response or a fault.</param>
        /// <returns>The SOAP envelope.</returns>
        public static string Write(XElement content)
        {
            return new XElement(EnvelopeNamespace + "Envelope",
                new XAttribute(XNamespace.Xmlns + "s", EnvelopeNamespace),
                new XElement(EnvelopeNamespace + "Body", content)).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Creates a SOAP fault, with no namespace declaration inside the Fault element.
        /// </summary>
        /// <param name="code">The fault code.</param>
        /// <param name="text">The fault string.</param>
        /// <param name="detail">The detail element, or null for none.</param>
        /// <returns>The Fault element.</returns>
        public static XElement Fault(string code, string text, XElement detail)
        {
            return new XElement(EnvelopeNamespace + "Fault",
                new XElement("faultcode", code),
                new XElement("faultstring", text),
                detail);
        }

        #endregion
    }
}
