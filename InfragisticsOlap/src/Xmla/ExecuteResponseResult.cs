using System.Xml.Serialization;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Wraps the resutl returned from the "Execute" xmla call.
    /// </summary>
    [XmlRoot("ExecuteResponse", Namespace = "urn:schemas-microsoft-com:xml-analysis")]
    public class ExecuteResponseResult : XmlaSoapMethodResult
    {
    }
}
