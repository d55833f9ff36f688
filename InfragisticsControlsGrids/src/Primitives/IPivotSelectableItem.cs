namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Declares methods and properties for cell selection in the XamPivotGrid.
    /// </summary>
    public interface IPivotSelectableItem
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the cell is selected.
        /// </summary>
        bool IsSelected { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets the selection status of cell.
        /// </summary>
        /// <param name="isSelected">Specifies whether to select or not.</param>
        void SetSelected(bool isSelected);
        #endregion Methods
    }
}
