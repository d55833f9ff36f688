namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Specifies the selection command to execute. 
    /// </summary>
    public enum PivotSelectionCommand
    {
        /// <summary>
        /// Selected a pivot cell or row header element.
        /// </summary>
        Select
    }

    
}
