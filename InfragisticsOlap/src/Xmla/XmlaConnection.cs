/*
 * Holds connection settings and optional credentials, and builds SOAP web clients pointed at the
 * settings' server URI. The static constructor registers, under this connection type, a
 * composition in the XmlaCommand container.
 */
namespace Infragistics.Olap.Xmla
{
	public class XmlaConnection: IOlapConnection
	{
		private readonly IConnectionSettings _settings;

		/// <summary>
		/// Runs once, before the type is first used, so the registration exists before any instance
		/// is created.
		/// </summary>
		static XmlaConnection()
		{
			OlapComposition composition = new OlapComposition();
			composition.AddOlapPart<XmlaCommand>(typeof(XmlaConnection));
			composition.AddOlapPart<XmlaConnection>();

			OlapContainer<XmlaCommand>.Instance.Register(typeof(XmlaConnection), composition);
		}

		public XmlaConnection(IConnectionSettings settings)
		{
			this._settings = settings;
		}

		public IConnectionSettings ConnectionSettings
		{
			get { return this._settings; }
		}

		public XmlaNetworkCredential Credentials { get; set; }

		protected XmlaConnectionSettings XmlaConnectionSettings
		{
			get { return this._settings as XmlaConnectionSettings; }
		}

		/// <summary>
		/// The settings must be an XmlaConnectionSettings; otherwise the cast yields null and
		/// reading ServerUri throws. Credentials are copied to the client only when set, so the
		/// client's own default stays in place otherwise.
		/// </summary>
		public XmlaSoapWebClient<T> GetXmlaSoapWebClient<T>() where T : class, IXmlaMethodResult
		{
            XmlaSoapWebClient<T> client = new XmlaSoapWebClient<T>(this.XmlaConnectionSettings.ServerUri);
			if (this.Credentials != null)
				client.Credentials = this.Credentials;
			return client;
		}
	}
}
