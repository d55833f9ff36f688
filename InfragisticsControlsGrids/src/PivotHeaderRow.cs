/*
 * A header row that only hands its grid layout to the base row, plus a typed collection for such
 * rows.
 */
using System.Windows.Controls;
using Infragistics.Collections;

namespace Infragistics.Controls.Grids
{
    public class PivotHeaderRow : PivotRowBase
    {
        public PivotHeaderRow(PivotGridLayout gridLayout)
            : base(gridLayout)
        {
        }
    }

    public class PivotHeaderRowCollection : CollectionBase<PivotHeaderRow>
    {
    }
}
