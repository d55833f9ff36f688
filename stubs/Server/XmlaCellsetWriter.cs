// Stand-in for the XMLA server: writes an MDX result as the XMLA multidimensional (tuple format) dataset.
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// Writes a <see cref="Cellset"/> as an mddataset root: Axes/Axis/Tuples/Tuple/Member (UName, Caption, LName,
    /// LNum, DisplayInfo and the dimension properties asked for) and CellData/Cell (Value, FmtValue) for the
    /// non-empty cells.
    /// </summary>
    internal static class XmlaCellsetWriter
    {
        #region Fields

        private static readonly XNamespace DatasetNamespace = "urn:schemas-microsoft-com:xml-analysis:mddataset";

        #endregion

        #region Methods

        /// <summary>
        /// Writes the cellset.
        /// </summary>
        /// <param name="cellset">The cellset.</param>
        /// <returns>The root element of the dataset.</returns>
        public static XElement Write(Cellset cellset)
        {
            XNamespace ns = DatasetNamespace;
            XElement axes = new XElement(ns + "Axes", cellset.Axes.Select(axis =>
                new XElement(ns + "Axis", new XAttribute("name", axis.Name),
                    new XElement(ns + "Tuples", axis.Tuples.Select(tuple =>
                        new XElement(ns + "Tuple", tuple.Members.Select(member => WriteMember(axis, member))))))));
            XElement cellData = new XElement(ns + "CellData", cellset.Cells.Where(cell => cell.Value.HasValue).Select(cell =>
                new XElement(ns + "Cell", new XAttribute("CellOrdinal", cell.Ordinal),
                    new XElement(ns + "Value", new XAttribute(Soap.XsiNamespace + "type", "xsd:double"),
                        cell.Value.Value.ToString("R", CultureInfo.InvariantCulture)),
                    new XElement(ns + "FmtValue", cell.FormattedValue))));
            return new XElement(ns + "root",
                new XAttribute(XNamespace.Xmlns + "xsi", Soap.XsiNamespace),
                new XAttribute(XNamespace.Xmlns + "xsd", Soap.XsdNamespace),
                axes,
                cellData);
        }

        private static XElement WriteMember(CellsetAxis axis, CellsetMember member)
        {
            XNamespace ns = DatasetNamespace;
            XElement element = new XElement(ns + "Member", new XAttribute("Hierarchy", member.Member.Hierarchy.UniqueName),
                new XElement(ns + "UName", member.UniqueName),
                new XElement(ns + "Caption", member.Caption),
                new XElement(ns + "LName", member.LevelUniqueName),
                new XElement(ns + "LNum", member.LevelNumber),
                new XElement(ns + "DisplayInfo", member.DisplayInfo));
            foreach (string property in axis.Properties.Select(p => p.ToUpperInvariant()))
            {
                element.Add(new XElement(ns + property, property == "PARENT_UNIQUE_NAME" ? (object)member.ParentUniqueName : member.ChildCount));
            }
            return element;
        }

        #endregion
    }
}
