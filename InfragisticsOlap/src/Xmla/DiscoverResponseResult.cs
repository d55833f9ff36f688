using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Wraps the resutl returned from the "Discover" xmla call.
    /// </summary>
    [XmlRoot("DiscoverResponse", Namespace = "urn:schemas-microsoft-com:xml-analysis")]
    public class DiscoverResponseResult : XmlaSoapMethodResult
    {
    }
}
