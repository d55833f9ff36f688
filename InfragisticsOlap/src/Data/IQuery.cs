namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a query against a cube: its row, column and slicer axes.
    /// </summary>
    public interface IQuery
    {
        /// <summary>
        /// Gets the row axis; null when nothing is on rows.
        /// </summary>
        IQueryAxis RowAxis { get; }

        /// <summary>
        /// Gets the column axis; null when nothing is on columns.
        /// </summary>
        IQueryAxis ColumnAxis { get; }

        /// <summary>
        /// Gets the slicer axis; null when there is nothing to slice by.
        /// </summary>
        IQueryAxis SlicerAxis { get; }

        /// <summary>
        /// Gets the cube the query runs against.
        /// </summary>
        ICube Cube { get; }
    }
}
