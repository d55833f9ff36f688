namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The type of mouse selection.
    /// </summary>
    ///<see cref="PivotGridDragSelectAction"/>
    ///<see cref="PivotGridMouseSelectCommand"/>
    public enum PivotDragSelectType
    {
        /// <summary>
        /// No selection.
        /// </summary>
        None,

        /// <summary>
        /// Selection by cell.
        /// </summary>
        Cell,

        /// <summary>
        /// Selection by row.
        /// </summary>
        Row,

        /// <summary>
        /// Selection by column.
        /// </summary>
        Column
    }
}
