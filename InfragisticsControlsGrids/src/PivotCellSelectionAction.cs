namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The type of cell selection by using CollectionViewMouseClickedEventArgs, which is passed for the InfragisticsEventCommand.
    /// </summary>
    ///<see cref="PivotSelectionCommand"/>
    public enum PivotCellSelectionAction
    {
        /// <summary>
        /// Selection by row.
        /// </summary>
        SelectRow,

        /// <summary>
        /// Selection by cell.
        /// </summary>
        SelectCell
    }

    
}
