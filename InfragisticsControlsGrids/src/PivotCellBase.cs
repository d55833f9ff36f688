using System;
using Infragistics.Controls.Grids.Primitives;
using System.Windows;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Represents base class for a XamPivotGrid cell. Cell are placed inside a pivot grid row.
    /// </summary>
    /// <seealso cref="PivotGridRow" />
    /// <seealso cref="PivotGridCellBase" />
    public abstract class PivotCellBase : PivotGridCellBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotCellBase"/> class.
        /// </summary>
        protected PivotCellBase()
        {
            // A cell spans one row and one column unless set otherwise; spans of zero are never
            // set by default.
            RowSpan = 1;
            ColumnSpan = 1;
        }
        #endregion //Constructor

        #region Public Properties

        /// <summary>
        /// Gets a reference to the row the cell belongs to.
        /// </summary>
        public PivotRowBase Row { get; set; }
        /// <summary>
        /// Gets a reference to the column the cell belongs to.
        /// </summary>
        public PivotColumnBase Column { get; set; }
        /// <summary>
        /// Gets or sets total number of rows that the cell spans.
        /// </summary>
        public int RowSpan { get; set; }
        /// <summary>
        /// Gets or sets total number of columns that the cell spans.
        /// </summary>
        public int ColumnSpan { get; set; }
        /// <summary>
        /// Gets or sets whether the cell is currently active
        /// </summary>
        public bool IsActive 
        { 
            get { return this.Grid.ActiveCell == this; }
            set 
            {
                // Writing false clears the grid's active cell only if this cell is the active one.
                if (false == value)
                {
                    if (this.Grid.ActiveCell == this)
                        this.Grid.ActiveCell = null;
                }
                else
                    this.Grid.ActiveCell = this; 
            } 
        }
        #endregion //Public Properties

        #region Methods

        #region Protected/Internal Methods

        /// <summary>
        /// Called when the <see cref="PivotGridCellBase"/> is double clicked.
        /// </summary>
        protected internal override void OnCellDoubleClick()
        {
            if (this.Control != null)
            {
                PivotCellBaseControl pivotCellBaseControl = (PivotCellBaseControl)this.Control;
                PivotColumnResizingSettings pivotColumnResizingSettings = this.Grid.ColumnResizingSettings;

                // Auto-sizing happens only when the control allows resizing, the settings allow
                // double-click sizing and the double click lands while a resize is in progress.
                if ((pivotCellBaseControl.AllowUserResizing && pivotColumnResizingSettings.AllowDoubleClickToSize && pivotCellBaseControl.IsResizing))
                {
                    // The flag is cleared before the width is assigned, so the column is treated
                    // as not user-sized again.
                    this.Column.IsColumnWidthSetFrom = false;
                    this.Column.ColumnWidth = this.Column.AutoColumnWidth;

                    if (pivotColumnResizingSettings.AllowMultipleColumnResize)
                    {
                        PivotSelectedColumnsCollection selectedColumns = this.Grid.SelectionSettings.SelectedColumns;

                        // Selected columns are reset only when the clicked column is one of them;
                        // width 0 has them measured again, as ResetVisibleAxis does.
                        if (selectedColumns.Contains(this.Column as PivotDataColumn))
                        {
                            foreach (var selectedColumn in selectedColumns)
                            {
                                selectedColumn.IsColumnWidthSetFrom = false;
                                selectedColumn.ColumnWidth = 0;
                            }
                        }
                    }

                    // The resize state is cleared before EndDragResize, and the panel is
                    // invalidated last so layout uses the new widths.
                    pivotCellBaseControl.IsResizing = false;
                    pivotCellBaseControl.EndDragResize(true);
                    this.Grid.InvalidateScrollPanel();
                }
            }
            // The base call always runs, even when no resize happened.
            base.OnCellDoubleClick();
        }

        #endregion //Protected/Internal Methods

        #region Private Methods

        /// <summary>
        /// Sets up the state of a cell, after its style has been set.
        /// </summary>
        protected internal override void EnsureCurrentState()
        {
            if (this.Control != null && this.Row != null)
            {
                // The hover state is shown only while the row is under the mouse with hover
                // enabled. Row hover highlights every cell in the row; otherwise only the cell
                // under the mouse is highlighted.
                if (this.Row.IsMouseOver && this.Row.ResolveRowHover != PivotRowHoverType.None)
                {
                    if (this.Row.ResolveRowHover == PivotRowHoverType.Row || this == this.Grid.MouseOverCell)
                    {
                        Control.GoToState(this.MouseOverState, true);
                    }
                    else
                    {
                        Control.GoToState(this.NormalState, false);
                    }
                }
                else
                {
                    Control.GoToState(this.NormalState, false);
                }
            }
            // The base then also sets Active or InActive, which belongs to a separate state group
            // from Normal and MouseOver.
            base.EnsureCurrentState();
        }

        #endregion //Private Methods

        #endregion //Methods
    }
}
