using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap.Data;
using Infragistics.Olap;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Represent Command for the PivotHeader to sort the column
    /// </summary>
    public class PivotUnsortCommand : PivotSortingBaseCommand
    {
        /// <summary>
        /// Executes command depend of the sort direction column won't be sorted
        /// </summary>
        /// <param name="col">Sort direction <see cref="PivotDataColumn"/> </param>
        protected override void ExecuteCommand(PivotDataColumn col)
        {
            // Passes None through the same helper, so holding the multi-sort modifier keeps the
            // other sorted columns in place.
            ExecuteCommandHelper(PivotSortDirection.None, col);
        }
    }
}
