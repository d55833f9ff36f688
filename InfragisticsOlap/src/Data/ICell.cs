namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a cell of a query result.
    /// </summary>
    public interface ICell
    {
        /// <summary>
        /// Gets the value of the cell; null for an empty cell.
        /// </summary>
        object Value { get; }

        /// <summary>
        /// Gets the value of the cell formatted by the server.
        /// </summary>
        string FormattedValue { get; }
    }
}
