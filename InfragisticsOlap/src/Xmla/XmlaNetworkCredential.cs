using System.Net;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents the logon information that is supplied with Xmla requests.
    /// </summary>
    public class XmlaNetworkCredential : NetworkCredential
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaNetworkCredential"/> type.
        /// </summary>
        public XmlaNetworkCredential()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaNetworkCredential"/> type.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        public XmlaNetworkCredential(string username, string password)
            : base(username, password)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaNetworkCredential"/> type.
        /// </summary>
        /// <param name="username">The username.</param>
        /// <param name="password">The password.</param>
        /// <param name="domain">The domain.</param>
        public XmlaNetworkCredential(string username, string password, string domain)
            : base(username, password, domain)
        {
        }
    }
}
