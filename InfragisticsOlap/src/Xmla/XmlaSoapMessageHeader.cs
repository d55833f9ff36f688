
namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Denotes which xmla soap message header should be sent with the message.
	/// </summary>
	public enum XmlaSoapMessageHeader
	{
		/// <summary>
		/// Send no headers with the message.
		/// </summary>
		None,
		/// <summary>
		/// Send a session id header with the message.
		/// </summary>
		Session,
		/// <summary>
		/// Send a begin session header with the message.
		/// </summary>
		BeginSession,
		/// <summary>
		/// Send an end session header with the message.
		/// </summary>
		EndSession,
	}
}
