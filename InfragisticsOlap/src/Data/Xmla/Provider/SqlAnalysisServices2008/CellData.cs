using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the Xmla CellData element.
    /// </summary>
    public class CellData
    {
        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "CellData";

        /// <summary>
        /// Initializes a new instance of the <see cref="CellData"/> type.
        /// </summary>
        /// <param name="cells">The cells.</param>
        public CellData(IEnumerable<Cell> cells)
        {
            // Stored as passed; enumerating it re-runs the deserializer query and the null checks
            // inside it.
            Cells = cells;
        }

        /// <summary>
        /// Gets the cell.
        /// </summary>
        public IEnumerable<Cell> Cells { get; private set; }
    }
}
