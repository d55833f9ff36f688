// Stand-in for the AdomdConnector service: answers its nine SOAP 1.1 operations from the stand-in's cube.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace StandIn
{
    /// <summary>
    /// Answers the AdomdConnector service's operations (SOAP 1.1; the body's operation element, named as in the action
    /// urn:AdomdConnector/&lt;Operation&gt;, holds the parameters as unqualified children) the way a WCF basicHttpBinding
    /// service writes them: the result in &lt;Operation&gt;Response/&lt;Operation&gt;Result, data contracts in the
    /// AnalysisAccess namespace with their members in alphabetical order. A request the stand-in can't answer gets
    /// HTTP 500 and a SOAP fault.
    /// </summary>
    internal sealed class AdomdConnectorHandler
    {
        #region Fields

        private static readonly XNamespace ContractNamespace = "http://schemas.datacontract.org/2004/07/AnalysisAccess";
        private static readonly XNamespace ArraysNamespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

        private readonly Catalog _catalog;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AdomdConnectorHandler"/> class.
        /// </summary>
        /// <param name="catalog">The catalog to answer from.</param>
        public AdomdConnectorHandler(Catalog catalog)
        {
            _catalog = catalog;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Answers one request.
        /// </summary>
        /// <param name="requestXml">The SOAP envelope of the request.</param>
        /// <param name="statusCode">The HTTP status code of the answer: 200, or 500 for a fault.</param>
        /// <returns>The SOAP envelope of the answer or of the fault.</returns>
        public string Handle(string requestXml, out int statusCode)
        {
            try
            {
                string answer = Soap.Write(Answer(Soap.ReadMethod(requestXml)));
                statusCode = 200;
                return answer;
            }
            catch (StandInException ex)
            {
                statusCode = 500;
                return Soap.Write(Soap.Fault("s:Client", ex.Message, null));
            }
        }

        private XElement Answer(XElement request)
        {
            string operation = request.Name.LocalName;
            object result;
            switch (operation)
            {
                case "LoadSchema":
                    result = _catalog.Name;
                    break;
                case "LoadCubes":
                    result = _catalog.Cubes.Select(c => Contract("AdomdCube",
                        "Caption", c.Caption, "CatalogName", _catalog.Name, "CubeName", c.Name, "CubeType", "Cube",
                        "Description", c.Description, "LastDataUpdate", c.LastUpdate));
                    break;
                case "LoadDimensions":
                    // The measures are not a dimension here: the provider would add them as one.
                    result = FindCube(request).Dimensions.Where(d => !d.IsMeasures).Select(d => Contract("AdomdDimension",
                        "Caption", d.Caption, "Description", string.Empty, "DimensionType", Text(d.Type),
                        "Hierarchies", d.Hierarchies.Select(h => Contract("AdomdHierarchy",
                            "Caption", h.Caption, "DefaultMember", h.DefaultMember.UniqueName, "Description", string.Empty,
                            "Levels", h.Levels.Select(l => Contract("AdomdLevel",
                                "Caption", l.Caption, "Description", string.Empty, "Name", l.Name, "Number", l.Number,
                                "UniqueName", l.UniqueName)),
                            "Name", h.Name, "UniqueName", h.UniqueName)),
                        "Name", d.Name, "UniqueName", d.UniqueName));
                    break;
                case "LoadMeasures":
                    result = FindCube(request).Measures.Select(m => Contract("AdomdMeasure",
                        "Aggregator", Text(m.Aggregator), "Caption", m.Caption, "DefaultFormatString", m.FormatString,
                        "Description", string.Empty, "MeasureGroupName", m.MeasureGroupName, "Name", m.Name, "UniqueName", m.UniqueName));
                    break;
                case "LoadMeasureGroups":
                    result = FindCube(request).MeasureGroups.Select(g => new XElement(ArraysNamespace + "string", g));
                    break;
                case "LoadMeasureGroupDimensions":
                    Cube cube = FindCube(request);
                    _catalog.CheckName((string)request.Element("catalogName"));
                    result = cube.MeasureGroups.Select(g => new XElement(ArraysNamespace + "KeyValueOfstringArrayOfstringty7Ep6D1",
                        new XElement(ArraysNamespace + "Key", g),
                        new XElement(ArraysNamespace + "Value", cube.GetMeasureGroupDimensions(g).Select(d => new XElement(ArraysNamespace + "string", d.UniqueName)))));
                    break;
                case "LoadLevelMembers":
                    string levelUniqueName = (string)request.Element("levelUniqueName");
                    Level level = FindCube(request).Hierarchies.SelectMany(h => h.Levels)
                        .FirstOrDefault(l => string.Equals(l.UniqueName, levelUniqueName, StringComparison.OrdinalIgnoreCase));
                    if (level == null)
                    {
                        throw new StandInException("UnknownLevel", "The level '" + levelUniqueName + "' does not exist.");
                    }
                    result = level.Members.Select(MemberContract);
                    break;
                case "LoadFilterMemberMembers":
                    string parentUniqueName = (string)request.Element("parentMemberUniqueName");
                    Member parent = FindCube(request).FindMember(parentUniqueName);
                    int levelNumber;
                    if (parent == null)
                    {
                        throw new StandInException("UnknownMember", "The member '" + parentUniqueName + "' does not exist.");
                    }
                    if (!int.TryParse((string)request.Element("levelNumber"), NumberStyles.Integer, CultureInfo.InvariantCulture, out levelNumber))
                    {
                        throw new StandInException("InvalidParameter", "The level number is not a number.");
                    }
                    // The descendants of the parent on the level with that number: its children for the next level.
                    result = parent.Level.Hierarchy.Levels.Where(l => l.Number == levelNumber).SelectMany(l => l.Members)
                        .Where(m => m != parent && parent.IsSelfOrAncestorOf(m)).Select(MemberContract);
                    break;
                case "ExecuteCommand":
                    Cellset cellset = new MdxEvaluator(_catalog).Evaluate((string)request.Element("query"));
                    result = new object[]
                    {
                        new XElement(ContractNamespace + "Axes", cellset.Axes.Select(a => Contract("AxisData",
                            "Positions", a.Tuples.Select(t => Contract("PositionData",
                                "Members", t.Members.Select(m => Contract("MemberData",
                                    "Caption", m.Caption, "ChildCount", m.ChildCount, "DrilledDown", m.DrilledDown,
                                    "LevelDepth", m.LevelNumber, "LevelName", m.LevelUniqueName, "Name", m.Member.Name,
                                    "ParentSameAsPrevious", m.ParentSameAsPrevious, "ParentUniqueName", m.ParentUniqueName,
                                    "UniqueName", m.UniqueName))))))),
                        new XElement(ContractNamespace + "Cells", cellset.Cells.OrderBy(c => c.Ordinal).Select(c => Contract("CellData",
                            "FormattedValue", c.FormattedValue,
                            "Value", c.Value.HasValue ? new object[] { new XAttribute(Soap.XsiNamespace + "type", "b:double"), XmlConvert.ToString(c.Value.Value) } : null)))
                    };
                    break;
                default:
                    throw new StandInException("ActionNotSupported", "The operation '" + operation + "' is not an AdomdConnector operation.");
            }

            return new XElement(operation + "Response",
                new XElement(operation + "Result",
                    new XAttribute(XNamespace.Xmlns + "a", ContractNamespace),
                    new XAttribute(XNamespace.Xmlns + "c", ArraysNamespace),
                    new XAttribute(XNamespace.Xmlns + "i", Soap.XsiNamespace),
                    new XAttribute(XNamespace.Xmlns + "b", Soap.XsdNamespace),
                    result));
        }

        /// <summary>
        /// Finds the cube the request's cubeName parameter names.
        /// </summary>
        private Cube FindCube(XElement request)
        {
            return _catalog.FindCube((string)request.Element("cubeName"));
        }

        private static XElement MemberContract(Member m)
        {
            return Contract("AdomdMember",
                "Caption", m.Caption, "ChildrenCardinality", m.Children.Count, "LevelNumber", m.Level.Number,
                "LevelUniqueName", m.Level.UniqueName, "Name", m.Name,
                "ParentUniqueName", m.Parent != null ? m.Parent.UniqueName : null, "UniqueName", m.UniqueName);
        }

        /// <summary>
        /// Creates a data contract element from member names and values, given in alphabetical order; a null value is
        /// written as i:nil, numbers as plain digits, booleans as true or false and times as xs:dateTime.
        /// </summary>
        private static XElement Contract(string name, params object[] membersAndValues)
        {
            XElement element = new XElement(ContractNamespace + name);
            for (int i = 0; i < membersAndValues.Length; i += 2)
            {
                object value = membersAndValues[i + 1] ?? new XAttribute(Soap.XsiNamespace + "nil", "true");
                element.Add(new XElement(ContractNamespace + (string)membersAndValues[i], value));
            }
            return element;
        }

        private static string Text(int value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
