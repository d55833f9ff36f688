namespace Infragistics.Olap
{
    /// <summary>
    /// Specifies the direction in which rows are sorted by the values of a column.
    /// </summary>
    public enum SortDirection
    {
        /// <summary>
        /// From the smallest value to the largest.
        /// </summary>
        Ascending,

        /// <summary>
        /// From the largest value to the smallest.
        /// </summary>
        Descending
    }
}
