using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a data source whose result rows can be sorted by the values of a column.
    /// </summary>
    public interface ISortableOlapDatasource
    {
        /// <summary>
        /// Gets the sort of the rows, by column tuple.
        /// </summary>
        SortDescriptorCollection SortDescriptors { get; }

        /// <summary>
        /// Sorts the rows of the result by the values of a column.
        /// </summary>
        /// <param name="tuple">The tuple of the column.</param>
        /// <param name="direction">The direction of the sort.</param>
        /// <param name="clearExisting">True to replace the existing sort, false to add this column to it.</param>
        void Sort(ITuple tuple, SortDirection direction, bool clearExisting);
    }
}
