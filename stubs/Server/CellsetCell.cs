// Stand-in for the XMLA server: a cell of an MDX result.
namespace StandIn
{
    /// <summary>
    /// A cell: the sum of the facts at its coordinates, or an empty cell when no fact is there.
    /// </summary>
    public sealed class CellsetCell
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsetCell"/> class.
        /// </summary>
        /// <param name="ordinal">The cell ordinal.</param>
        /// <param name="value">The value, or null for an empty cell.</param>
        /// <param name="formattedValue">The value formatted with the measure's format string, or null.</param>
        public CellsetCell(int ordinal, double? value, string formattedValue)
        {
            Ordinal = ordinal;
            Value = value;
            FormattedValue = formattedValue;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the ordinal: column + row * (number of column tuples).
        /// </summary>
        public int Ordinal { get; private set; }

        /// <summary>
        /// Gets the value, or null for an empty cell.
        /// </summary>
        public double? Value { get; private set; }

        /// <summary>
        /// Gets the formatted value, or null for an empty cell.
        /// </summary>
        public string FormattedValue { get; private set; }

        #endregion
    }
}
