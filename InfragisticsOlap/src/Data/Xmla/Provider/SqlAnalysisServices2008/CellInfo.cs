using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Provides key element names for cells in XmlaResponses.
    /// </summary>
    public class CellInfo
    {
        /// <summary>
        /// Represents the cell value name.
        /// </summary>
        public const string PropertyNameValue = "Value";

        /// <summary>
        /// Represents the formatted cell value name.
        /// </summary>
        public const string PropertyNameFormattedValue = "FmtValue";

        /// <summary>
        /// Represents the cell ordinal name.
        /// </summary>
        public const string PropertyNameCellOrdinal = "CellOrdinal";

        /// <summary>
        /// Initializes a new instance of <see cref="CellInfo"/>.
        /// </summary>
        /// <param name="properties">The properties.</param>
        public CellInfo(IEnumerable<XmlaPropertyType> properties)
        {
            // Stored as passed; the Value, FmtValue and CellOrdinal name constants are used to
            // match entries elsewhere.
            Properties = properties;
        }

        /// <summary>
        /// Gets the properties.
        /// </summary>
        public IEnumerable<XmlaPropertyType> Properties { get; private set; }
    }
}
