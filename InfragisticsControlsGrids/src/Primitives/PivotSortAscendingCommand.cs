using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap.Data;
using System.Windows.Controls;
using System.Windows;
using Infragistics.Olap;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Represent Command for the PivotHeader to sort the column
    /// </summary>
    public abstract class PivotSortingBaseCommand : PivotColumnCommandBase
    {
        #region Methods

        /// <summary>
        /// Returns <b>True</b> if sort of column is allow, otherwise <b>False</b>
        /// </summary>
        /// <param name="parameter"><see cref="PivotHeaderCell"/> object.</param>
        /// <returns><b>True</b> if sort of column is allow, otherwise <b>False</b>.</returns>
        public override bool CanExecute(object parameter)
        {
            // Refuses null or non-column parameters, and columns whose grid has AllowSorting
            // turned off.
            PivotDataColumn col = parameter as PivotDataColumn;
            return col != null && col.GridLayout.Grid.SortingSettings.AllowSorting;
        }

        /// <summary>
        /// Executes command depend of the sort direction can be sort in ascending order,descending order or not sorted
        /// </summary>
        /// <param name="sortDirection">Sort direction <see cref="PivotSortDirection"/> </param>
        /// <param name="col">Column <see cref="PivotDataColumn"/> </param>
        protected static void ExecuteCommandHelper(PivotSortDirection sortDirection, PivotDataColumn col)
        {
            // A sort is added to the existing sort only while the configured modifier is held and
            // AllowMultipleColumnSorting is on; otherwise the second argument is false. With the
            // Control key setting, Ctrl plus a click adds to the sort while a plain click does
            // not.
            if (col.GridLayout.Grid.SortingSettings.MultiSortingKey == PivotMultiSortingKey.Control)
            {
                col.SetSortedColumnState(sortDirection, (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && col.GridLayout.Grid.SortingSettings.AllowMultipleColumnSorting);
            }
            else
            {
                // Every key setting other than Control falls back to Shift here.
                col.SetSortedColumnState(sortDirection, (System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift && col.GridLayout.Grid.SortingSettings.AllowMultipleColumnSorting);
            }
        }

        #endregion

    }
    /// <summary>
    /// Represent Command for the PivotHeader to sort the column
    /// </summary>
    public class PivotSortAscendingCommand : PivotSortingBaseCommand
    {
        /// <summary>
        /// Executes command depend of the sort direction can be ascending
        /// </summary>
        /// <param name="col">Sort direction <see cref="PivotDataColumn"/> </param>
        protected override void ExecuteCommand(PivotDataColumn col) 
        {
            // Always sorts ascending, whatever the current direction of the column.
            ExecuteCommandHelper(PivotSortDirection.Ascending, col);
        }
    }
}
