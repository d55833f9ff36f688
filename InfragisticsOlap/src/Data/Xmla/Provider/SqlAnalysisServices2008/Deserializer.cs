/*
 * Turns the axes and cell-data sections of a multidimensional XMLA response into object trees,
 * matching elements by name in the mddataset namespace. GetAxes walks Axes, Axis, Tuples, Tuple
 * and Member down to name/value properties; GetCellData walks CellData and Cell the same way. Each
 * level's null check runs when its method is called, but the LINQ queries are lazy: inner levels
 * are read only when the outer sequence is enumerated, and each enumeration rebuilds new objects
 * from the current XML.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Olap.Xmla;
using System;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the deserialization logic for deserializing the Xmla responses.
    /// </summary>
    public static class Deserializer
    {
        /// <summary>
        /// The Xmla Namespace
        /// </summary>
        public const string XmlaNamespace = "urn:schemas-microsoft-com:xml-analysis";

        /// <summary>
        /// The RowSet Xmla Namespace
        /// </summary>
        public const string XmlaNamespaceRowSet = "urn:schemas-microsoft-com:xml-analysis:rowset";

        /// <summary>
        /// The DataSet Xmla Namespace
        /// </summary>
        public const string XmlaNamespaceDataSet = "urn:schemas-microsoft-com:xml-analysis:mddataset";

        /// <summary>
        /// Gets the axes from the loaded <paramref name="xml"/>.
        /// </summary>
        /// <param name="xml">The content of the loaded xml file.</param>
        /// <returns>The deserialized axes.</returns>
        public static Axes GetAxes(XContainer xml)
        {
            // If the Axes element is missing, Element returns null and NullElementException is
            // thrown here, at call time rather than on enumeration.
            return new Axes(DeserializeAxes(xml.Element(XName.Get(Axes.TagName, XmlaNamespaceDataSet))));
        }

        /// <summary>
        /// Gets the cell data from the loaded <paramref name="xml"/>.
        /// </summary>
        /// <param name="xml">The content of the loaded xml file.</param>
        /// <returns>The deserialized cell data.</returns>
        public static CellData GetCellData(XContainer xml)
        {
            // A missing CellData element throws NullElementException immediately, the same way
            // GetAxes does.
            return new CellData(DeserializeCells(xml.Element(XName.Get(CellData.TagName, XmlaNamespaceDataSet))));
        }

        #region Axes

        private static IEnumerable<Axis> DeserializeAxes(XContainer element)
        {
            if (element == null)
            {
                throw new NullElementException();
            }

            // A missing name attribute yields a null Axis name rather than an error.
            return from axis in element.Elements(XName.Get(Axis.TagName, XmlaNamespaceDataSet))
                   select new Axis((string)axis.Attribute(Axis.NameAttribute), DeserializeAxis(axis));
        }

        private static IEnumerable<ISetType> DeserializeAxis(XContainer axis)
        {
            if (axis == null)
            {
                throw new NullElementException();
            }

            // Only Tuples children are read, so every set type produced for an axis is a Tuples
            // instance.
            return from tuples in axis.Elements(XName.Get(Tuples.TagName, XmlaNamespaceDataSet))
                   select new Tuples(DeserializeTuples(tuples));
        }

        private static IEnumerable<Tuple> DeserializeTuples(XContainer tuples)
        {
            if (tuples == null)
            {
                throw new NullElementException();
            }

            return from tuple in tuples.Elements(XName.Get(Tuple.TagName, XmlaNamespaceDataSet))
                   select new Tuple(DeserializeTuple(tuple));
        }

        private static IEnumerable<Member> DeserializeTuple(XContainer tuple)
        {
            if (tuple == null)
            {
                throw new NullElementException();
            }

            // The Hierarchy attribute is cast to string, so a member without it gets a null
            // hierarchy.
            return from member in tuple.Elements(XName.Get(Member.TagName, XmlaNamespaceDataSet))
                   select new Member((string)member.Attribute(Member.HierarchyAttributeName), DeserializeMember(member));
        }

        private static IEnumerable<XmlaProperty> DeserializeMember(XContainer member)
        {
            if (member == null)
            {
                throw new NullElementException();
            }

            // All child elements are taken, in any namespace, keyed by local name; Value joins all
            // descendant text.
            return from property in member.Elements()
                   select new XmlaProperty(property.Name.LocalName, property.Value);
        }
        #endregion

        #region Cells

        private static IEnumerable<Cell> DeserializeCells(XContainer element)
        {
            if (element == null)
            {
                throw new NullElementException();
            }

            // The explicit int conversion throws when CellOrdinal is absent or is not an integer,
            // and this happens during enumeration.
            return from cell in element.Elements(XName.Get(Cell.TagName, XmlaNamespaceDataSet))
                   select new Cell((int)cell.Attribute(Cell.CellOrdinalAttribute), DeserializeCell(cell));
        }

        private static IEnumerable<XmlaProperty> DeserializeCell(XContainer cell)
        {
            if (cell == null)
            {
                throw new NullElementException();
            }

            // For example, a cell with children Value "12" and FmtValue "12.00" yields the two
            // properties ("Value", "12") and ("FmtValue", "12.00"), kept in document order.
            return from property in cell.Elements()
                   select new XmlaProperty(property.Name.LocalName, property.Value);
        }
        #endregion
    }
}
