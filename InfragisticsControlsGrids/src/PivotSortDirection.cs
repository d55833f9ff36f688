namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the sorting direction <see cref="XamPivotGrid"/> items.
    /// </summary>
    public enum PivotSortDirection
    {
        /// <summary>
        /// Columns are not sorted.
        /// </summary>
        None,

        /// <summary>
        /// Columns are sorted in ascending order.
        /// </summary>
        Ascending,

        /// <summary>
        /// Columns are sorted in descending order.
        /// </summary>
        Descending
    }
}
