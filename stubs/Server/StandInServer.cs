// Stand-in for the XMLA server (and the AdomdConnector service): the HTTP listener that serves both on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIn
{
    /// <summary>
    /// Serves the stand-in catalogs over HTTP on 127.0.0.1: XMLA (Discover, Execute) at /xmla and the AdomdConnector
    /// service (on the first catalog) at /adomd. Each request runs on a thread-pool thread.
    /// </summary>
    public sealed class StandInServer : IDisposable
    {
        #region Fields

        private const string XmlaPath = "/xmla";
        private const string AdomdPath = "/adomd";

        private readonly HttpListener _listener;
        private readonly XmlaHandler _xmlaHandler;
        private readonly AdomdConnectorHandler _adomdHandler;

        #endregion

        #region Constructor

        private StandInServer(HttpListener listener, int port, Catalog[] catalogs)
        {
            _listener = listener;
            XmlaUri = new Uri("http://127.0.0.1:" + port + XmlaPath);
            AdomdUri = new Uri("http://127.0.0.1:" + port + AdomdPath);
            _xmlaHandler = new XmlaHandler(catalogs);
            _adomdHandler = new AdomdConnectorHandler(catalogs[0]);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the XMLA endpoint, http://127.0.0.1:port/xmla.
        /// </summary>
        public Uri XmlaUri { get; private set; }

        /// <summary>
        /// Gets the AdomdConnector service endpoint, http://127.0.0.1:port/adomd.
        /// </summary>
        public Uri AdomdUri { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts a server on 127.0.0.1.
        /// </summary>
        /// <param name="port">The port, or 0 to pick a free one.</param>
        /// <returns>The running server; dispose it to stop it.</returns>
        public static StandInServer Start(int port)
        {
            for (int attempt = 0; ; attempt++)
            {
                int chosen = port != 0 ? port : FindFreePort();
                HttpListener listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + chosen + "/");
                try
                {
                    listener.Start();
                }
                catch (HttpListenerException)
                {
                    listener.Close();
                    // A picked port may be taken between the probe and the start: try another one.
                    if (port != 0 || attempt >= 5)
                    {
                        throw;
                    }
                    continue;
                }
                StandInServer server = new StandInServer(listener, chosen, new[] { SampleCube.CreateCatalog(), SampleCube.CreateStockCatalog() });
                listener.BeginGetContext(server.OnContext, null);
                return server;
            }
        }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Dispose()
        {
            _listener.Close();
        }

        private static int FindFreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void OnContext(IAsyncResult asyncResult)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(asyncResult);
                _listener.BeginGetContext(OnContext, null);
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (HttpListenerException)
            {
                return;
            }
            ThreadPool.QueueUserWorkItem(state => Serve(context));
        }

        private void Serve(HttpListenerContext context)
        {
            try
            {
                string path = context.Request.Url.AbsolutePath.TrimEnd('/');
                bool isXmla = string.Equals(path, XmlaPath, StringComparison.OrdinalIgnoreCase);
                if (context.Request.HttpMethod != "POST" || !(isXmla || string.Equals(path, AdomdPath, StringComparison.OrdinalIgnoreCase)))
                {
                    context.Response.StatusCode = 404;
                    context.Response.Close();
                    return;
                }
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                int statusCode = 200;
                string answer = isXmla ? _xmlaHandler.Handle(body) : _adomdHandler.Handle(body, out statusCode);
                WriteResponse(context.Response, statusCode, answer);
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException || ex is ObjectDisposedException)
            {
                // The client went away or the server is stopping: there is no one to answer.
            }
        }

        /// <summary>
        /// Writes an XML answer as UTF-8 (no byte-order mark) with the given status code and closes the response.
        /// </summary>
        /// <param name="response">The response.</param>
        /// <param name="statusCode">The HTTP status code.</param>
        /// <param name="xml">The XML text.</param>
        private static void WriteResponse(HttpListenerResponse response, int statusCode, string xml)
        {
            byte[] bytes = new UTF8Encoding(false).GetBytes(xml);
            response.StatusCode = statusCode;
            response.ContentType = "text/xml; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            // One answer a connection: Mono's listener may otherwise glue the next answer's status
            // line onto this body when the server stops while requests are in flight.
            response.KeepAlive = false;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        #endregion
    }
}
