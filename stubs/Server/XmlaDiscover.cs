// Stand-in for the XMLA server: computes the Discover schema rowsets from the stand-in's catalogs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// Computes the schema rowsets (DBSCHEMA_CATALOGS and the MDSCHEMA_* rowsets the client reads) from the catalogs,
    /// filtered by the request's restrictions: the MDSCHEMA_* rowsets of the catalog the request names, else the first.
    /// </summary>
    internal sealed class XmlaDiscover
    {
        #region Fields

        private static readonly XNamespace RowsetNamespace = "urn:schemas-microsoft-com:xml-analysis:rowset";

        // The bits of the TREE_OP restriction of MDSCHEMA_MEMBERS (OLE DB for OLAP MDTREEOP_*) that the client sends,
        // and SELF, which stands when TREE_OP is absent.
        private const int TreeOpChildren = 1;
        private const int TreeOpSelf = 8;
        private const int TreeOpAncestors = 32;

        private readonly IList<Catalog> _catalogs;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaDiscover"/> class.
        /// </summary>
        /// <param name="catalogs">The catalogs to describe.</param>
        public XmlaDiscover(IList<Catalog> catalogs)
        {
            _catalogs = catalogs;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Computes a schema rowset.
        /// </summary>
        /// <param name="requestType">The rowset name, e.g. MDSCHEMA_CUBES.</param>
        /// <param name="restrictions">The restrictions, by column name.</param>
        /// <param name="properties">The properties, by name; Catalog names the catalog.</param>
        /// <returns>The rowset's root element, holding one row element per row.</returns>
        public XElement Discover(string requestType, Dictionary<string, string> restrictions, Dictionary<string, string> properties)
        {
            string catalogProperty;
            properties.TryGetValue("Catalog", out catalogProperty);
            Catalog catalog = Catalog.Find(_catalogs, catalogProperty);

            IEnumerable<XElement> rows;
            switch (requestType)
            {
                case "DBSCHEMA_CATALOGS":
                    rows = _catalogs.Select(c => Row("CATALOG_NAME", c.Name, "DESCRIPTION", c.Description));
                    break;
                case "MDSCHEMA_CUBES":
                    rows = catalog.Cubes.Select(c => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "CUBE_TYPE", "CUBE",
                        "LAST_SCHEMA_UPDATE", c.LastUpdate, "LAST_DATA_UPDATE", c.LastUpdate,
                        "DESCRIPTION", c.Description, "CUBE_CAPTION", c.Caption));
                    break;
                case "MDSCHEMA_DIMENSIONS":
                    rows = catalog.Cubes.SelectMany(c => c.Dimensions.Select(d => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name,
                        "DIMENSION_NAME", d.Name, "DIMENSION_UNIQUE_NAME", d.UniqueName, "DIMENSION_CAPTION", d.Caption,
                        "DIMENSION_TYPE", d.Type, "DESCRIPTION", string.Empty)));
                    break;
                case "MDSCHEMA_HIERARCHIES":
                    rows = catalog.Cubes.SelectMany(c => c.Hierarchies.Select(h => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "DIMENSION_UNIQUE_NAME", h.Dimension.UniqueName,
                        "HIERARCHY_NAME", h.Name, "HIERARCHY_UNIQUE_NAME", h.UniqueName, "HIERARCHY_CAPTION", h.Caption,
                        "DEFAULT_MEMBER", h.DefaultMember.UniqueName,
                        "ALL_MEMBER", h.AllMember != null ? h.AllMember.UniqueName : null,
                        "DESCRIPTION", string.Empty,
                        // 1: a user hierarchy of several levels; 2: an attribute hierarchy.
                        "HIERARCHY_ORIGIN", h.Levels.Count > 2 ? 1 : 2,
                        "HIERARCHY_DISPLAY_FOLDER", string.Empty)));
                    break;
                case "MDSCHEMA_LEVELS":
                    rows = catalog.Cubes.SelectMany(c => c.Hierarchies.SelectMany(h => h.Levels).Select(l => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "DIMENSION_UNIQUE_NAME", l.Hierarchy.Dimension.UniqueName,
                        "HIERARCHY_UNIQUE_NAME", l.Hierarchy.UniqueName, "LEVEL_NAME", l.Name, "LEVEL_UNIQUE_NAME", l.UniqueName,
                        "LEVEL_CAPTION", l.Caption, "LEVEL_NUMBER", l.Number,
                        "DESCRIPTION", string.Empty)));
                    break;
                case "MDSCHEMA_MEASURES":
                    rows = catalog.Cubes.SelectMany(c => c.Measures.Select(m => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "MEASURE_NAME", m.Name,
                        "MEASURE_UNIQUE_NAME", m.UniqueName, "MEASURE_CAPTION", m.Caption, "MEASURE_AGGREGATOR", m.Aggregator,
                        "DEFAULT_FORMAT_STRING", m.FormatString, "MEASUREGROUP_NAME", m.MeasureGroupName, "DESCRIPTION", string.Empty)));
                    break;
                case "MDSCHEMA_MEASUREGROUPS":
                    rows = catalog.Cubes.SelectMany(c => c.MeasureGroups.Select(g => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "MEASUREGROUP_NAME", g,
                        "MEASUREGROUP_CAPTION", g, "DESCRIPTION", string.Empty)));
                    break;
                case "MDSCHEMA_MEASUREGROUP_DIMENSIONS":
                    rows = catalog.Cubes.SelectMany(c => c.MeasureGroups.SelectMany(g => c.GetMeasureGroupDimensions(g).Select(d => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "MEASUREGROUP_NAME", g, "DIMENSION_UNIQUE_NAME", d.UniqueName))));
                    break;
                case "MDSCHEMA_MEMBERS":
                    rows = catalog.Cubes.SelectMany(c => SelectMembers(c, restrictions).Select(m => Row(
                        "CATALOG_NAME", catalog.Name, "CUBE_NAME", c.Name, "LEVEL_UNIQUE_NAME", m.Level.UniqueName,
                        "LEVEL_NUMBER", m.Level.Number, "MEMBER_NAME", m.Name, "MEMBER_UNIQUE_NAME", m.UniqueName,
                        "MEMBER_CAPTION", m.Caption, "CHILDREN_CARDINALITY", m.Children.Count,
                        "PARENT_UNIQUE_NAME", m.Parent != null ? m.Parent.UniqueName : null)));
                    break;
                default:
                    throw new StandInException("UnknownRequestType", "The request type '" + requestType + "' is not supported.");
            }

            // MEMBER_UNIQUE_NAME and TREE_OP together pick the members around the named one: no row filter.
            IEnumerable<KeyValuePair<string, string>> filters = restrictions.Where(r => r.Key != "MEMBER_UNIQUE_NAME" && r.Key != "TREE_OP");
            rows = rows.Where(row => filters.All(r => string.Equals((string)row.Element(RowsetNamespace + r.Key.ToUpperInvariant()), r.Value, StringComparison.OrdinalIgnoreCase)));

            return new XElement(RowsetNamespace + "root",
                new XAttribute(XNamespace.Xmlns + "xsi", Soap.XsiNamespace),
                new XAttribute(XNamespace.Xmlns + "xsd", Soap.XsdNamespace),
                rows.ToList());
        }

        /// <summary>
        /// Selects the members of a cube for MDSCHEMA_MEMBERS: with MEMBER_UNIQUE_NAME, the members TREE_OP names
        /// around it (SELF when TREE_OP is absent; ancestors nearest first); without it, every member in hierarchy
        /// order, level by level.
        /// </summary>
        private static IEnumerable<Member> SelectMembers(Cube cube, Dictionary<string, string> restrictions)
        {
            string uniqueName;
            if (!restrictions.TryGetValue("MEMBER_UNIQUE_NAME", out uniqueName))
            {
                return cube.Hierarchies.SelectMany(h => h.Levels).SelectMany(l => l.Members);
            }
            int treeOp = TreeOpSelf;
            string treeOpText;
            if (restrictions.TryGetValue("TREE_OP", out treeOpText)
                && !int.TryParse(treeOpText, NumberStyles.Integer, CultureInfo.InvariantCulture, out treeOp))
            {
                throw new StandInException("InvalidRestriction", "The TREE_OP restriction '" + treeOpText + "' is not a number.");
            }
            Member member = cube.FindMember(uniqueName);
            List<Member> members = new List<Member>();
            if (member == null)
            {
                return members;
            }
            if ((treeOp & TreeOpAncestors) != 0)
            {
                for (Member ancestor = member.Parent; ancestor != null; ancestor = ancestor.Parent)
                {
                    members.Add(ancestor);
                }
            }
            if ((treeOp & TreeOpSelf) != 0)
            {
                members.Add(member);
            }
            if ((treeOp & TreeOpChildren) != 0)
            {
                members.AddRange(member.Children);
            }
            return members;
        }

        /// <summary>
        /// Creates a row from column names and values; a null value leaves its column out, numbers are written as
        /// plain digits and times as xs:dateTime.
        /// </summary>
        private static XElement Row(params object[] columnsAndValues)
        {
            XElement row = new XElement(RowsetNamespace + "row");
            for (int i = 0; i < columnsAndValues.Length; i += 2)
            {
                if (columnsAndValues[i + 1] != null)
                {
                    row.Add(new XElement(RowsetNamespace + (string)columnsAndValues[i], columnsAndValues[i + 1]));
                }
            }
            return row;
        }

        #endregion
    }
}
