namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the selection type.
    /// </summary>
    public enum PivotSelectionType
    {
        /// <summary>
        /// Specifies that no selection is allowed in grid.
        /// </summary>
        None,

        /// <summary>
        /// Specifies that only one item is allowed for selection in grid.
        /// </summary>
        Single,

        /// <summary>
        /// Specifies that selection of multiple items is allowed in grid.
        /// </summary>
        Multiple
    }
}
