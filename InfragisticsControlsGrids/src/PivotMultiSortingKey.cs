namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the key which is used to select multiple items in the grid.
    /// </summary>
    public enum PivotMultiSortingKey
    {
        /// <summary>
        /// When the <see cref="PivotMultiSortingKey"/> is Control, 
        /// you are able to select multiple items by holding down the Ctrl key.
        /// </summary>
        Control,

        /// <summary>
        /// When the <see cref="PivotMultiSortingKey"/> is Shift, 
        /// you are able to select multiple items by holding down the Shift key.
        /// </summary>
        Shift
    }
}
