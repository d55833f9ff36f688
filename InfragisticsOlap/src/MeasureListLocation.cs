namespace Infragistics.Olap
{
    /// <summary>
    /// Specifies the axis that shows the measures when two or more measures are in the layout.
    /// </summary>
    public enum MeasureListLocation
    {
        /// <summary>
        /// The measures are shown on the columns.
        /// </summary>
        OnColumns,

        /// <summary>
        /// The measures are shown on the rows.
        /// </summary>
        OnRows
    }
}
