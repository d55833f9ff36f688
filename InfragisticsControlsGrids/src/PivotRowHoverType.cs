namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specified the mouse hovering type when using RowSelector.
    /// </summary>
    ///<see cref="PivotGridRowSelectorMouseHoverCommand"/>
    public enum PivotRowHoverType
    {
        /// <summary>
        /// Highlighting when mouse is over cells.
        /// </summary>
        Cell,

        /// <summary>
        /// Highlighting when mouse is over row selector.
        /// </summary>
        Row,

        /// <summary>
        /// No highlighting.
        /// </summary>
        None
    }
}
