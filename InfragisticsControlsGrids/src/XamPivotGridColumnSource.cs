using System.Windows;
using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// CommandSource object that sorts the column of the column header it is used in.
    /// </summary>
    /// <remarks>
    /// The <see cref="PivotColumnHeaderCellControl"/> takes the column commands and passes its
    /// column to them.
    /// </remarks>
    public class XamPivotGridColumnSource : CommandSource
    {
        #region Properties

        /// <summary>
        /// Gets or sets which command the CommandSource object is associated with.
        /// </summary>
        public PivotColumnCommandType CommandType { get; set; }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// This member overrides <see cref="CommandSource.ResolveCommand()"/>.
        /// </summary>
        /// <returns>The sort command for <see cref="CommandType"/>.</returns>
        protected override ICommand ResolveCommand()
        {
            // A fresh command instance is created on each resolve, as in the other command
            // sources.
            switch (this.CommandType)
            {
                case PivotColumnCommandType.SortAscending:
                    return new PivotSortAscendingCommand();
                case PivotColumnCommandType.SortDescending:
                    return new PivotSortDescendingCommand();
                case PivotColumnCommandType.SortToggle:
                    return new PivotSortToggleCommand();
                case PivotColumnCommandType.Unsort:
                    return new PivotUnsortCommand();
            }

            return null;
        }

        /// <summary>
        /// Asks the command again only while the column header holds a cell. A header control
        /// measured only for the scroll estimate is released in the same pass, so it is loaded
        /// with no cell and has no column to give.
        /// </summary>
        protected override void OnSourceElementLoaded()
        {
            FrameworkElement element = this.SourceElement as FrameworkElement;
            PivotColumnHeaderCellControl header = element != null ? element.TemplatedParent as PivotColumnHeaderCellControl : null;
            if (header == null || header.Cell != null)
            {
                base.OnSourceElementLoaded();
            }
        }

        #endregion // Methods
    }
}
