using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Browser;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Base class for the Xmla web client.
    /// </summary>
    public abstract class XmlaSoapWebClient
    {
        /// <summary>
        /// The list is static and shared by all clients, and nothing in this class guards access to
        /// it across threads.
        /// </summary>
        private static List<string> _registeredPrefixes;
        
        /// <summary>
        /// Initializes the static members of <see cref="XmlaSoapWebClient"/>.
        /// </summary>
        static XmlaSoapWebClient()
        {
            _registeredPrefixes = new List<string>();
        }

        /// <summary>
        /// Registers the prefix so that WebRequest.Create will create requests with
        /// the client HTTP implementation which will allow changing request properties before request call is being done.
        /// </summary>
        /// <param name="prefix">The URI prefix to register, for example "http" to process all HTTP requests.</param>
        /// <returns>True if the registration was successfull. Any request creation with the registered prefix 
        /// will create objects with the <see cref="WebRequestCreator.ClientHttp"/> implementaiton.</returns>
        public static bool RegisterPrefix(string prefix)
        {
            // A prefix already registered through this class returns true without registering it
            // again.
            if (_registeredPrefixes.Contains(prefix))
            {
                return true;
            }

            // WebRequest.RegisterPrefix returns false when the prefix is already registered
            // elsewhere, and the prefix is then left out of the cache.
            bool registered = WebRequest.RegisterPrefix(prefix, WebRequestCreator.ClientHttp);
            if (registered)
            {
                _registeredPrefixes.Add(prefix);
            }
            return registered;
        }
    }
}
