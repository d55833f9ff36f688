namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Header column of the row headers panel: one column for each level of the row hierarchies.
    /// </summary>
    public class PivotHeaderColumn : PivotColumnBase
    {
        public PivotHeaderColumn(PivotGridLayout gridLayout)
            : base(gridLayout)
        {
        }
    }
}
