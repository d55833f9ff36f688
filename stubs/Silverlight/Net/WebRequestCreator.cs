// Stand-in for Silverlight's System.Net.Browser.WebRequestCreator: the desktop framework has no
// browser HTTP stack, so the client HTTP creator hands out the framework's own HTTP requests.
using System;

namespace System.Net.Browser
{
    /// <summary>
    /// Provides the creators of web requests.
    /// </summary>
    public static class WebRequestCreator
    {
        /// <summary>
        /// Gets the creator of client HTTP requests.
        /// </summary>
        public static IWebRequestCreate ClientHttp
        {
            get { return ClientHttpCreator.Instance; }
        }

        private sealed class ClientHttpCreator : IWebRequestCreate
        {
            internal static readonly ClientHttpCreator Instance = new ClientHttpCreator();

            public WebRequest Create(Uri uri)
            {
                return WebRequest.CreateDefault(uri);
            }
        }
    }
}
