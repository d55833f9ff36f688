using System;
using System.Net;
using System.ComponentModel;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Collections.Generic;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents an XMLA web client that can call XMLA web methods and query an XMLA provider for information
    /// using structured XMLA Discovery and Execute requests and responses.
    /// </summary>
    /// <typeparam name="T">Type of XMLA response that this web client will retrieve.</typeparam>
    /// <remarks>
    /// Use an instance of this class to call web methods on an XMLA provider.
    /// </remarks>
    public class XmlaSoapWebClient<T> : XmlaSoapWebClient where T : class, IXmlaMethodResult
    {
        private WebClient _webClient;
        /// <summary>
        /// Occurs when an asynchronous query to the XMLA provider has completed.
        /// </summary>
        public event EventHandler<RequestCompletedEventArgs<T>> RequestCompleted;

        /// <summary>
        /// Gets or sets the login credentials to be used to log into the XMLA server.
        /// </summary>
        public NetworkCredential Credentials
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the server URI.
        /// </summary>
        public Uri ServerUri
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaSoapWebClient"/> class and points it at the location of an XMLA server.
        /// </summary>
        /// <param name="serverUri">The location of the XMLA server.</param>
        public XmlaSoapWebClient(Uri serverUri)
        {
            _webClient = new WebClient();
            // One WebClient is created per instance, and its completion handler is attached once
            // here for every later request that finds it free.
            _webClient.UploadStringCompleted += RequestAsyncCompleted;
            ServerUri = serverUri;
        }

        /// <summary>
        /// Executes an asynchronous XMLA discover or execute web request.
        /// </summary>
        /// <param name="xmlaSoapMethod">An XMLA discover or execute web method object that describes what information to request from the XMLA provider.</param>
        public void RequestAsync(IXmlaSoapMethod xmlaSoapMethod)
        {
            RequestAsync(xmlaSoapMethod, null);
        }

        /// <summary>
        /// Executes an asynchronous XMLA discover or execute web request.
        /// </summary>
        /// <param name="xmlaSoapMethod">An XMLA discover or execute web method object that describes what information to request from the XMLA provider.</param>
        /// <param name="userData">A user-defined object that qualifies or contains information about an asynchronous operation.</param>
        public void RequestAsync(IXmlaSoapMethod xmlaSoapMethod, object userData)
        {
            // At design time no request is sent and RequestCompleted is never raised.
            if (DesignerProperties.IsInDesignTool)
            {
                return;
            }
            XmlaSoapMessageBuilder builder = new XmlaSoapMessageBuilder() { XmlaMethod = xmlaSoapMethod };
            string soapMessage = builder.Build();
            // When the prefix cannot be registered, nothing is sent and no completion event
            // follows.
            if (RegisterPrefix(ServerUri.AbsoluteUri) == true)
            {
                // A WebClient runs one request at a time, so a request made while the shared one
                // is busy gets a WebClient of its own.
                WebClient webClient = _webClient;
                if (webClient.IsBusy)
                {
                    webClient = new WebClient();
                    webClient.UploadStringCompleted += RequestAsyncCompleted;
                }
                // Explicit Credentials take priority over the default login. Each branch resets
                // the setting the other branch uses, so a reused client does not keep the previous
                // mode.
                if (this.Credentials != null)
                {
                    webClient.UseDefaultCredentials = false;
                    webClient.Credentials = this.Credentials;
                }
                else
                {
                    webClient.Credentials = null;
                    webClient.UseDefaultCredentials = true;
                }
                // Set before every upload so each SOAP request is sent as text/xml.
                webClient.Headers["Content-Type"] = "text/xml";
                // A null method means the WebClient default method is used. userData comes back as
                // UserState in the completion args.
                webClient.UploadStringAsync(ServerUri, null, soapMessage, userData);
            }       
        }

        /// <summary>
        /// Raises the <see cref="RequestCompleted"/> event.
        /// </summary>
        /// <param name="args">A <see cref="RequestCompletedEventArgs"/> object that contains the event data.</param>
        protected virtual void OnRequestCompleted(RequestCompletedEventArgs<T> args)
        {
            if (RequestCompleted != null)
            {
                // Raised on whatever context the WebClient completion runs on. Handlers get the
                // sender and args unchanged.
                RequestCompleted(this, args);
            }
        }

        /// <summary>
        /// Called when the web client's uploading of a string completes.
        /// </summary>
        /// <param name="sender">The object that raised this event.</param>
        /// <param name="e">An <see cref="UploadStringCompletedEventArgs"/> object that contains the event data.</param>
        private void RequestAsyncCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            OnRequestCompletedImpl(e);
        }

        /// <summary>
        /// Raises the <see cref="RequestCompleted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="UploadStringCompletedEventArgs"/> object that contains the event data.</param>
        private void OnRequestCompletedImpl(UploadStringCompletedEventArgs e)
        {
            // Result stays null (the default for a class type) whenever the transport fails or the
            // server returns a fault.
            T result = default(T);
            Exception fault = null;            
            if (e.Error == null)
            {
                XElement faultElement = FindFaultElement(e.Result);                
                if (faultElement != null)
                {                    
                    Message message = Message.CreateMessage(MessageVersion.Soap11, null, faultElement);                    
                    // Uses int.MaxValue as the maximum buffer size, so fault detail of any length
                    // is read.
                    MessageFault faultMessage = MessageFault.CreateFault(message, int.MaxValue);
                    XmlSerializer serFault = new XmlSerializer(typeof(XmlaSoapFault));
                    string xmlFault = faultElement.ToString();
                    XmlaSoapFault xmlaFault = (XmlaSoapFault)serFault.Deserialize(new StringReader(xmlFault));
                    // Wraps the typed XMLA fault detail together with the SOAP reason and code, so
                    // listeners can read both.
                    fault = new FaultException<XmlaSoapFault>(xmlaFault, faultMessage.Reason,
                        faultMessage.Code, null);
                }
                else
                {
                    // Only reached when the response contains no Fault element. The rowset is
                    // located by the XmlRoot name of T.
                    XElement rowsetElement = FindRowsetElement(e.Result);
                    XmlSerializer ser = new XmlSerializer(typeof(T));
                    result = (T)ser.Deserialize(new StringReader(rowsetElement.ToString()));
                }                
            }

            // A transport error takes precedence. Fault is only set when e.Error is null, so at
            // most one of the two is non-null here.
            Exception error = e.Error ?? fault;
            RequestCompletedEventArgs<T> args = new RequestCompletedEventArgs<T>(result, error, e.Cancelled, e.UserState);
            OnRequestCompleted(args);
        }        

        /// <summary>
        /// Finds the fault XElement.
        /// </summary>
        /// <param name="xmlResult">Soap message as an XML string.</param>
        /// <returns>Fault element if one exists in the message; otherwise null.</returns>
        private XElement FindFaultElement(string xmlResult)
        {
            XmlReader xmlReader = XmlReader.Create(new StringReader(xmlResult));
            // A synthetic root gives the document's top-level element a parent. Only the Fault
            // element is returned, so this root itself is never used.
            XElement root = new XElement("root");
            XElement parent = root;

            XElement fault = null;            
            bool insideFault = false;
            
            Stack<XElement> elementStack = new Stack<XElement>();

            // parse the xml message
            while (xmlReader.Read())
            {
                switch (xmlReader.NodeType)
                {
                    case XmlNodeType.Element:
                        // Sometimes when the XML element name is not prefixed, the NamespaceURI returns the value
                        // of the default namespace, this can cause issues with XML element deserialization
                        // down the way. This is especially true when the XMLA server's metadata and responses
                        // include elements where the same node name is used once with a namespace and once without one.

                        XNamespace xmlnsName = xmlReader.NamespaceURI;
                        string xmlnsPrefix = xmlReader.Prefix;
                        string xmlElementName = xmlReader.LocalName;

                        if (insideFault)
                        {
                            // Explicitly set the XML namespace to be empty for this section of the XML
                            // because its alias (i.e. prefix) is not used when its elements are prefixed.
                            // http://schemas.microsoft.com/analysisservices/2003/xmla
                            xmlnsPrefix = string.Empty;
                            // Clearing the prefix here also means the prefix check below adds no
                            // xmlns declaration for these elements.
                            xmlnsName = XNamespace.Get(string.Empty);
                        }

                        // construct fully-qualified element name
                        XElement element = new XElement(xmlnsName + xmlElementName);

                        if (xmlElementName == "Fault")
                        {
                            fault = element;
                            // Each element named Fault flips this flag. Elements after the first
                            // Fault, up to the next element named Fault, are rebuilt with an empty
                            // namespace, so their contents deserialize without a namespace.
                            insideFault = !insideFault;
                        }

                        // if the element has a prefix, make sure we add a namespace declaration
                        if (!string.IsNullOrEmpty(xmlnsPrefix))
                        {
                            element.Add(new XAttribute(XNamespace.Xmlns + xmlnsPrefix, xmlnsName));
                        }

                        // add the element to the parent
                        parent.Add(element);

                        // if the element is not empty, push it to the stack and make it parent
                        if (!xmlReader.IsEmptyElement)
                        {
                            // Only non-empty elements become the parent. Self-closing elements
                            // raise no EndElement, so pushing them would leave the stack
                            // unbalanced at EndElement.
                            elementStack.Push(parent);
                            parent = element;
                        }

                        // add attributes
                        if (xmlReader.HasAttributes)
                        {
                            for (int i = 0; i < xmlReader.AttributeCount; i++)
                            {
                                xmlReader.MoveToAttribute(i);
                                // Skips any attribute whose value equals the element's own
                                // namespace URI. This drops the reader's namespace declaration for
                                // the element, which the prefix check above has already re-added
                                // under the element's prefix.
                                if ((XNamespace)xmlReader.Value != xmlnsName)
                                {
                                    element.Add(new XAttribute(xmlReader.LocalName, xmlReader.Value));
                                }
                            }
                        }
                        break;
                    case XmlNodeType.Text:
                        // Assigning Value replaces the parent's whole content, so text after a
                        // child element or comment removes those children. For example,
                        // <a><b/>x</a> becomes <a>x</a>.
                        parent.Value = xmlReader.Value;
                        break;
                    case XmlNodeType.Comment:
                        parent.Add(new XComment(xmlReader.Value));
                        break;
                    case XmlNodeType.EndElement:
                        // Restores the enclosing parent. It relies on every EndElement matching an
                        // earlier non-empty Element push.
                        parent = elementStack.Pop();
                        break;
                    default:
                        // we don't handle these other node types
                        break;
                }
            }

            // Returns the last element named Fault that was read, matched by local name in any
            // namespace. Returns null when there is none.
            return fault;
        }

        /// <summary>
        /// Finds the root element of the rowset.
        /// </summary>
        /// <param name="xmlResult">Soap message as an XML string.</param>
        /// <returns>Root element of the rowset.</returns>
        private XElement FindRowsetElement(string xmlResult)
        {
            // It is much simpler to use LINQ to XML to retrieve the resulting rowset element
            XDocument doc = XDocument.Parse(xmlResult);

            string resultRootElement = null;
            Type resultType = typeof(T);
            // Passing false means only XmlRoot attributes declared directly on T count, not
            // inherited ones.
            foreach (Attribute attribute in resultType.GetCustomAttributes(false))
            {
                XmlRootAttribute rootAttribute = attribute as XmlRootAttribute;

                if (rootAttribute != null)
                {
                    resultRootElement = rootAttribute.ElementName;
                    break;
                }
            }

            // T must carry an XmlRootAttribute. Without one, no element name is known to search
            // for.
            if (resultRootElement == null)
            {
                throw new Exception("XmlTypeAttribute is missing for result type.");
            }

            XElement rowsetElement = FindElement(doc.Elements(), resultRootElement);

            return rowsetElement;
        }

        /// <summary>
        /// Finds child element in specified collection.
        /// </summary>
        /// <param name="children">A collection of child elements.</param>
        /// <param name="elementName">Name of the child element to find.</param>
        /// <returns>Child element.</returns>
        private XElement FindElement(IEnumerable<XElement> children, string elementName)
        {
            // Searches depth-first in document order and matches on the local name only. The first
            // match at any depth wins, and null is returned when nothing matches.
            XElement resultElement = null;

            foreach (XElement child in children)
            {
                if (child.Name.LocalName == elementName)
                {
                    resultElement = child;
                    break;
                }
                else
                {
                    XElement element = FindElement(child.Elements(), elementName);

                    if (element != null)
                    {
                        resultElement = element;
                        break;
                    }
                }
            }

            return resultElement;
        }
    }
}
