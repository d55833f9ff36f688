using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represent Command for the PivotHeader to select whole header 
    /// </summary>
    public class PivotSelectHeaderCommand : CommandBase
    {
        #region Methods

        /// <summary>
        /// Returns <b>True</b> if selecting whole row or column is allowed, otherwise <b>False</b>
        /// </summary>
        /// <param name="parameter"><see cref="PivotHeaderCell"/> object.</param>
        /// <returns><b>True</b> if selecting whole header is allowed, otherwise <b>False</b>.</returns>
        public override bool CanExecute(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter"><see cref="PivotHeaderCell"/> object.</param>
        public override void Execute(object parameter)
        {
            // The parameter decides the action: a column header selects its column span and a row
            // header selects its row span. Anything else is ignored, and Handled is left
            // untouched.
            PivotColumnHeaderCell columnHeader = parameter as PivotColumnHeaderCell;

            if (columnHeader != null)
            {
                columnHeader.Grid.SelectColumn(columnHeader.RealColumn, PivotInvokeAction.Click, columnHeader.RealColumnSpan);
                // Handled is set before the base Execute runs, so the event is already marked when
                // the base logic executes.
                this.CommandSource.Handled = true;
                base.Execute(parameter);
            }
            else
            {
                PivotRowHeaderCell rowHeader = parameter as PivotRowHeaderCell;

                if (rowHeader != null)
                {
                    // Row selection uses the RealRowSelect and RealRowSpanSelect values rather
                    // than the plain row span properties.
                    rowHeader.Grid.SelectRow(rowHeader.RealRowSelect, PivotInvokeAction.Click, rowHeader.RealRowSpanSelect);
                    this.CommandSource.Handled = true;
                    base.Execute(parameter);
                }
            }
        }

        #endregion
    }
}
