namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies resizing behavior for column
    /// </summary>
    public enum PivotColumnResizingType
    {
        /// <summary>
        /// Disables column resizing functionality
        /// </summary>
        Disabled,

        /// <summary>
        /// Column resizing is made by dragging the resizing line and the column is resized on mouse up
        /// </summary>
        Indicator,

        /// <summary>
        /// Column resizing is made by dragging the header border and the column is resized immediately
        /// </summary>
        Immediate,
    }  
}
