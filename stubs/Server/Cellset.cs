// Stand-in for the XMLA server: the result of an MDX statement, before it is written in a wire format.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// The result of a statement: its axes (COLUMNS first, then ROWS) and every cell of the grid.
    /// </summary>
    public sealed class Cellset
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Cellset"/> class.
        /// </summary>
        /// <param name="axes">The axes, COLUMNS first.</param>
        /// <param name="cells">All cells, by ordinal.</param>
        public Cellset(List<CellsetAxis> axes, List<CellsetCell> cells)
        {
            Axes = axes;
            Cells = cells;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the axes: none, COLUMNS, or COLUMNS and ROWS.
        /// </summary>
        public List<CellsetAxis> Axes { get; private set; }

        /// <summary>
        /// Gets all cells, empty ones included, by ordinal: column + row * (number of column tuples). A statement
        /// with no axis has one cell.
        /// </summary>
        public List<CellsetCell> Cells { get; private set; }

        #endregion
    }
}
