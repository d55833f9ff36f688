using System;
using System.Xml;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Builds the xml for a Xmla request.
    /// </summary>
    internal class XmlaSoapMessageBuilder
    {
        private const string EnvelopeConstant = "Envelope";
        private const string HeaderConstant = "Header";
        private const string BodyConstant = "Body";
        private const string SoapPrefixConstant = "soap";
        private const string XmlnsEnvelope = "http://schemas.xmlsoap.org/soap/envelope/";

        /// <summary>
        /// Sets/gets the xmla method for which the message is built.
        /// </summary>
        public IXmlaSoapMethod XmlaMethod { get; set; }

        /// <summary>
        /// Builds the string representation of the xml request based on the set xmla request.
        /// </summary>
        /// <returns>String representation of the Xml request.</returns>
        public string Build()
        {
            if (XmlaMethod == null)
            {
                // Construct and the envelope both depend on the method, so building without one
                // cannot proceed.
                throw new InvalidOperationException("XmlaMethod is not specified.");
            }
            XNamespace envelopeNamespace = XmlnsEnvelope;

            // Construct must run before the envelope is made, because it fills the Headers and
            // Parameters lists that AddHeader and AddBody read. It appends each time it is called,
            // so a second Build on the same method repeats every element.
            XmlaMethod.Construct(envelopeNamespace);
            XElement envelope = CreateEnvelope();
            return envelope.ToString();
        }

        private XElement CreateEnvelope()
        {
            XNamespace envelopeNamespace = XmlnsEnvelope;

            XElement envelope = new XElement(XName.Get(EnvelopeConstant, XmlnsEnvelope));

            // add namespace declarations
            envelope.Add(new XAttribute(XNamespace.Xmlns + SoapPrefixConstant, envelopeNamespace));
            // add header
            AddHeader(envelope);
            // add body
            AddBody(envelope);

            return envelope;
        }

        private void AddHeader(XElement parentElement)
        {
            // A Header element is written even when the method has no headers.
            XElement headerElement = new XElement(parentElement.Name.Namespace + HeaderConstant);
            parentElement.Add(headerElement);

            foreach (XElement element in XmlaMethod.Headers)
            {
                // An element that already has a parent is copied when added, so the method's own
                // list is left unchanged.
                headerElement.Add(element);
            }
        }

        private void AddBody(XElement parentElement)
        {
            XElement bodyElement = new XElement(parentElement.Name.Namespace + BodyConstant);
            parentElement.Add(bodyElement);

            // The method element always uses the XMLA namespace, whatever namespace the method's
            // parameters carry.
            XElement methodElement = new XElement(XName.Get(XmlaMethod.Name, "urn:schemas-microsoft-com:xml-analysis"));
            bodyElement.Add(methodElement);

            foreach (XElement parameter in XmlaMethod.Parameters)
            {
                methodElement.Add(parameter);
            }
        }
    }
}
