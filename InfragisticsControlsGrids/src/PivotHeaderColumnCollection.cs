using Infragistics.Collections;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// The header columns of the row headers panel, filled by the layout for each result.
    /// </summary>
    public class PivotHeaderColumnCollection : CollectionBase<PivotHeaderColumn>
    {
    }
}
