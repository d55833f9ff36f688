using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Deserializes a cell in the Xmla response.
    /// </summary>
    public class Cell
    {
        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "Cell";

        /// <summary>
        /// The name of the CellOrdinal attribute.
        /// </summary>
        public const string CellOrdinalAttribute = "CellOrdinal";

        /// <summary>
        /// Represents the cell value name.
        /// </summary>
        public const string PropertyNameValue = "Value";

        /// <summary>
        /// Represents the formatted cell value name.
        /// </summary>
        public const string PropertyNameFormattedValue = "FmtValue";

        /// <summary>
        /// Initializes a new instance of the <see cref="Cell"/> type.
        /// </summary>
        /// <param name="cellOrdinal">The cell ordinal.</param>
        /// <param name="properties">The collection of xmla properties.</param>
        public Cell(int cellOrdinal, IEnumerable<XmlaProperty> properties)
        {
            // The deserializer casts the CellOrdinal attribute to int, so a missing attribute
            // throws before this constructor runs.
            CellOrdinal = cellOrdinal;
            // Holds every child element of the cell, not only Value and FmtValue, each as a local
            // name and its text.
            Properties = properties;
        }

        /// <summary>
        /// Gets the cell ordinal.
        /// </summary>
        public int CellOrdinal { get; private set; }

        /// <summary>
        /// Gets the collection of xmla properties.
        /// </summary>
        public IEnumerable<XmlaProperty> Properties { get; private set; }
    }
}
