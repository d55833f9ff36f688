/*
 * Exposes the XML element a method returns, as LINQ to XML.
 */
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla
{
    public interface IXmlaMethodResult
    {
        XElement Return { get; }
    }
}
