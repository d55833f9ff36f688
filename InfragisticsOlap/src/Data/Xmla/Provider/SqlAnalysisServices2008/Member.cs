using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the member element.
    /// </summary>
    public class Member
    {
        /// <summary>
        /// Represents the member unique name element.
        /// </summary>
        public const string PropertyNameUniqueName = "UName";

        /// <summary>
        /// Represents the member caption element name.
        /// </summary>
        public const string PropertyNameCaption = "Caption";

        /// <summary>
        /// Represents the member LName element name.
        /// </summary>
        public const string PropertyNameLName = "LName";

        /// <summary>
        /// Represents the member LNum element name.
        /// </summary>
        public const string PropertyNameLNumber = "LNum";

        /// <summary>
        /// Represents the member display info element name.
        /// </summary>
        public const string PropertyNameDisplayInfo = "DisplayInfo";

        /// <summary>
        /// Represents the parent unique name element name.
        /// </summary>
        public const string PropertyNameParentUniqueName = "PARENT_UNIQUE_NAME";

        /// <summary>
        /// Represents the member children cardinality element name.
        /// </summary>
        public const string PropertyNameChildrenCardinality = "CHILDREN_CARDINALITY";

        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "Member";

        /// <summary>
        /// The name of the hierarchy attribute.
        /// </summary>
        public const string HierarchyAttributeName = "Hierarchy";

        /// <summary>
        /// Initializes a new instance of <see cref="Member"/>.
        /// </summary>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="properties">The properties.</param>
        public Member(string hierarchy, IEnumerable<XmlaProperty> properties)
        {
            // Hierarchy is null when the Hierarchy attribute is missing from the element.
            Hierarchy = hierarchy;
            // Holds all child elements by local name; the constants above give the expected names
            // but none is required.
            Properties = properties;
        }

        /// <summary>
        /// Gets the hierarchy.
        /// </summary>
        public string Hierarchy { get; private set; }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public IEnumerable<XmlaProperty> Properties { get; private set; }
    }
}
