// Stand-in for the AdomdConnector service: takes the POSTs to /adomd to the AdomdConnector handler.
using System.IO;
using System.Net;
using System.Text;

namespace StandIn
{
    public sealed partial class StandInServer
    {
        #region Methods

        /// <summary>
        /// Answers a POST to the AdomdConnector endpoint with the operation its SOAPAction header names.
        /// </summary>
        /// <param name="context">The request and its response.</param>
        /// <param name="handled">Set to true when the response was written.</param>
        partial void ServeAdomd(HttpListenerContext context, ref bool handled)
        {
            if (context.Request.HttpMethod != "POST")
            {
                return;
            }
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            int statusCode;
            string answer = new AdomdConnectorHandler(Catalog).Handle(context.Request.Headers["SOAPAction"], body, out statusCode);
            WriteResponse(context.Response, statusCode, answer);
            handled = true;
        }

        #endregion
    }
}
