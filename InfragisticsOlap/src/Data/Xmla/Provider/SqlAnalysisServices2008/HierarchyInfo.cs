using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the hierarchy element.
    /// </summary>
    public class HierarchyInfo
    {
        /// <summary>
        /// Represents the hierarchy unique name element name.
        /// </summary>
        public const string PropertyNameUniqueName = "UName";

        /// <summary>
        /// Represents the hierarchy caption element name.
        /// </summary>
        public const string PropertyNameCaption = "Caption";

        /// <summary>
        /// Represents the LName element name.
        /// </summary>
        public const string PropertyNameLName = "LName";

        /// <summary>
        /// Represents the LNum element name.
        /// </summary>
        public const string PropertyNameLNumber = "LNum";

        /// <summary>
        /// Represents the display info element name.
        /// </summary>
        public const string PropertyNameDisplayInfo = "DisplayInfo";

        /// <summary>
        /// Initializes a new instance of <see cref="HierarchyInfo"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="properties">The properties.</param>
        public HierarchyInfo(string name, IEnumerable<XmlaPropertyType> properties)
        {
            // Unlike the properties, Name has a public setter and can change after construction.
            Name = name;
            Properties = properties;
        }

        /// <summary>
        /// Gets/sets the name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public IEnumerable<XmlaPropertyType> Properties { get; private set; }
    }
}
