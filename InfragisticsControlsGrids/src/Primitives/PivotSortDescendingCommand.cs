using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap.Data;
using Infragistics.Olap;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    ///  Represent Command for the PivotHeader to sort the column
    /// </summary>
    public class PivotSortDescendingCommand : PivotSortingBaseCommand
    {
        #region Methods

        /// <summary>
        /// Executes command depend of the sort direction can be descending
        /// </summary>
        /// <param name="col">Sort direction <see cref="PivotDataColumn"/> </param>
        protected override void ExecuteCommand(PivotDataColumn col)
        {
            // Always sorts descending, whatever the current direction of the column.
            ExecuteCommandHelper(PivotSortDirection.Descending, col);
        }

        #endregion // Methods
    }
}
