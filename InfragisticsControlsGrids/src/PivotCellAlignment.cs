namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies Top or Bottom alignament of value in a PivotCell.
    /// </summary>
    public enum PivotCellAlignment
    {
        /// <summary>
        /// Content of cell is moved towards the top.
        /// </summary>
        Top,

        /// <summary>
        /// Content of cell is moved towards the bottom.
        /// </summary>
        Bottom,

        /// <summary>
        /// Options is not specified.
        /// </summary>
        NotSet,
    }
}
