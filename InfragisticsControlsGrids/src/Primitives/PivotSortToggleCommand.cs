using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap.Data;
using Infragistics.Olap;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Represent Command for the PivotHeader to sort the column
    /// </summary>
    public class PivotSortToggleCommand : PivotSortingBaseCommand
    {
        /// <summary>
        /// Executes command depend of the sort direction can be toggle
        /// </summary>
        /// <param name="col">Sort direction <see cref="PivotDataColumn"/> </param>
        protected override void ExecuteCommand(PivotDataColumn col)
        {
            // The column decides the next direction in its cycle; this command only applies it.
            ExecuteCommandHelper(col.NextSortDirection, col);
        }
    }
}
