namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents the result of a query: its row and column axes and the cells between them.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Gets the row axis.
        /// </summary>
        IResultAxis RowAxis { get; }

        /// <summary>
        /// Gets the column axis.
        /// </summary>
        IResultAxis ColumnAxis { get; }

        /// <summary>
        /// Gets the cells, indexed [row tuple index, column tuple index].
        /// </summary>
        ICell[,] Cells { get; }
    }
}
