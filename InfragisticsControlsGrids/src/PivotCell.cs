/*
 * Represents one data cell of the pivot grid. It turns its OLAP cell into display text, handles
 * keyboard moves between data cells, and passes mouse and selection actions on to the owning grid.
 * Selection goes in a loop: the IsSelected setter only asks the grid to select or unselect. The
 * selection collection then calls SetSelected, which stores the flag and redraws the scroll panel.
 * EnsureCurrentState then turns the row, column and cell selection into a visual state.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    public class PivotCell : PivotCellBase
    {
        #region Private fields
        /// <summary>
        /// Written only by SetSelected, so that the stored flag follows membership in the
        /// selected-cells collection.
        /// </summary>
        private bool _isSelected; 
        #endregion

        #region Constructors

        /// <summary>
        /// Create and initializes a new instance of the <see cref="PivotCell"/> class.
        /// </summary>
        public PivotCell()
            : base()
        {
        } 
        #endregion

        #region Properties

        #region Public Properties

        /// <summary>
        /// Null when Row is not a PivotDataRow.
        /// </summary>
        public PivotDataRow DataRow
        {
            get { return this.Row as PivotDataRow; }
        }

        /// <summary>
        /// Null when Column is not a PivotDataColumn.
        /// </summary>
        public PivotDataColumn DataColumn
        {
            get { return this.Column as PivotDataColumn; }
        }

        /// <summary>
        /// Setting this does not change the flag directly. It goes through the grid, so reading the
        /// property right after a set shows whatever the selection collection decided.
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return this._isSelected;
            }
            set
            {
                if (value)
                    this.Grid.SelectCell(this, PivotInvokeAction.Code);
                else
                    this.Grid.UnselectCell(this);
            }
        } 

        #endregion

        /// <summary>
        /// Data that is not an ICell is returned as it is. For an ICell, FormattedValue is
        /// preferred, then Value.ToString(). When both are null, the ICell itself is returned.
        /// </summary>
        internal override object ResolveData()
        {
            Infragistics.Olap.Data.ICell iCell = this.Data as Infragistics.Olap.Data.ICell;
            if (iCell == null)
                return this.Data;

            if (iCell.FormattedValue == null)
            {
                if (iCell.Value == null)
                    return this.Data;

                return iCell.Value.ToString();
            }

            return iCell.FormattedValue;
        } 
        #endregion

        #region PivotCellBase overrides
        /// <summary>
        /// Returns true when a target cell was found and made active. Space only selects this cell,
        /// so it returns false.
        /// </summary>
        protected internal override bool HandleKeyDown(Key key, int platformKey)
        {
            PivotCellBase nextCell = null;
            bool result = false;

            int indexRow = this.Grid.DataRows.IndexOf(this.DataRow);
            int countRows = this.Grid.DataRows.Count ;
            int indexCell = this.DataRow.Cells.IndexOf(this);

            // A column missing from DataColumns gives -1, which is clamped to 0 so that Up and
            // Down still find a cell.
            int indexColumn = this.Grid.DataColumns.IndexOf(this.Column as PivotDataColumn);
            if (indexColumn < 0)
                indexColumn = 0;

            //transform tab and enter to arrows
            bool fromTabOrEnter = false;
            bool isShiftApplied = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
            // Tab becomes Left or Right only when TabNavigation is not Once. Enter always becomes
            // Down, or Up with Shift, so both reuse the arrow logic below.
            if (this.Grid.TabNavigation != KeyboardNavigationMode.Once && key == Key.Tab)
            {
                fromTabOrEnter = true;
                key = isShiftApplied ? Key.Left : Key.Right;
            }
            if (key == Key.Enter)
            {
                fromTabOrEnter = true;
                key = isShiftApplied ? Key.Up : Key.Down;
            }

            switch (key)
            {
                case Key.Down:
                    if (indexRow < countRows - 1)
                    {
                        var dr = this.Grid.DataRows[indexRow + 1];
                        if (dr != null)
                        {
                            // A target row with fewer cells clamps the column to its last cell.
                            // For example, column 5 in a row of 3 cells becomes 2.
                            if (indexColumn >= dr.Cells.Count)
                                indexColumn = dr.Cells.Count - 1;

                            nextCell = dr.Cells[indexColumn];
                        }
                            
                    }
                    break;

                case Key.Up:
                    if (indexRow > 0)
                    {
                        var dr = this.Grid.DataRows[indexRow - 1];
                        if (dr != null)
                        {
                            if (indexColumn >= dr.Cells.Count)
                                indexColumn = dr.Cells.Count - 1;

                            nextCell = dr.Cells[indexColumn];
                        }
                    }
                    
                    // Shift+Enter activates the cell through the longer SetActiveCell call and
                    // returns at once, skipping the shared call at the end.
                    if (fromTabOrEnter)
                        if (isShiftApplied && nextCell != null)
                        {
                            this.Grid.SetActiveCell(nextCell, PivotCellAlignment.NotSet,
                                PivotInvokeAction.Keyboard, true, true, true, true);
                            return true;
                        }
                    break;

                case Key.Right:
                    // Right at the end of a row wraps to the first cell of the next row. On the
                    // last cell of the last row nothing happens.
                    if (indexCell < this.DataRow.Cells.Count - 1)
                    {
                        nextCell = this.DataRow.Cells[indexCell + 1];
                    }
                    else
                        if (indexRow < countRows - 1)
                        {
                            var nextRow = this.Grid.DataRows[indexRow + 1];
                            if (nextRow != null)
                            {
                                nextCell = nextRow.Cells[0];
                            }
                        }
                    break;

                case Key.Left:
                    // Left at the start of a row wraps to the last cell of the previous row.
                    if (indexCell > 0)
                    {
                        nextCell = this.DataRow.Cells[indexCell - 1];
                    }
                    else 
                        if (indexRow > 0)
                        {
                            var nextRow = this.Grid.DataRows[indexRow - 1];
                            if (nextRow != null)
                            {
                                nextCell = nextRow.Cells[nextRow.Cells.Count - 1];
                            }
                        }

                    // Shift+Tab, now turned into Left, takes the same early return as Shift+Enter.
                    if (fromTabOrEnter)
                        if (isShiftApplied && nextCell != null)
                        {
                            this.Grid.SetActiveCell(nextCell, PivotCellAlignment.NotSet,
                                PivotInvokeAction.Keyboard, true, true, true, true);
                            return true;
                        }

                    break;

                case Key.Home:
                    // Home goes to the start of the row. Pressed again there, it goes to the first
                    // cell of the grid.
                    if (indexCell == 0)
                        nextCell = this.Grid.DataRows[0].Cells[0];
                    else
                        nextCell = this.DataRow.Cells[0];
                    break;

                case Key.End:
                    // End goes to the end of the row. Pressed again there, it jumps to the last
                    // row.
                    if (indexCell == this.DataRow.Cells.Count - 1)
                    {
                        // The last cell of the last row, by that row's own cell count.
                        PivotDataRow lastRow = this.Grid.DataRows[this.Grid.DataRows.Count - 1];
                        nextCell = lastRow.Cells[lastRow.Cells.Count - 1];
                    }
                    else
                        nextCell = this.DataRow.Cells[this.DataRow.Cells.Count - 1];
                    break;

                // Selects as a click but does not move the active cell.
                case Key.Space:
                    this.Grid.SelectCell(this, PivotInvokeAction.Click);
                    break;
            }

            if (nextCell != null)
            {
                this.Grid.SetActiveCell(nextCell, PivotCellAlignment.NotSet,
                    PivotInvokeAction.Keyboard, true, true, true);
                result = true;
            }

            return result;
        }

        protected internal override void EnsureCurrentState()
        {
            PivotDataColumn pivotDataColumn = this.Column as PivotDataColumn;
            if (this.Control != null && this.DataRow != null)
            {
                // && binds tighter than ||, so the cell shows Selected when its column is selected
                // or its row is selected. Only if neither is selected does the cell's own flag
                // decide.
                if (pivotDataColumn != null && pivotDataColumn.IsSelected || this.DataRow.IsSelected)
                    this.Control.GoToState("Selected", false);
                else
                    this.Control.GoToState(this.IsSelected ? "Selected" : "NotSelected", false);
            }

            base.EnsureCurrentState();
        }

        /// <summary>
        /// Called by the selection collection when the cell joins or leaves it. Redrawing the panel
        /// makes the new state visible.
        /// </summary>
        protected internal override void SetSelected(bool isSelected)
        {
            this._isSelected = isSelected;
            this.Grid.InvalidateScrollPanel();
        }

        protected internal override PivotDragSelectType OnCellMouseDown(MouseEventArgs e)
        {
            // While the control is resizing, the cell is not made active but is still selected.
            if (!((PivotCellControl)this.Control).IsResizing)
                this.Grid.SetActiveCell(this, PivotCellAlignment.NotSet,
                    PivotInvokeAction.Click, false, true, true);

            // When SelectCell returns true, no drag selection follows. Otherwise dragging goes on
            // cell by cell.
            return this.Grid.SelectCell(this, PivotInvokeAction.Click) ? 
                PivotDragSelectType.None : PivotDragSelectType.Cell;
        }

        protected internal override void OnCellDragging(PivotDragSelectType type)
        {
            base.OnCellDragging(type);

            // While dragging, this cell is added to the selection unless the drag is selecting
            // columns.
            if (PivotDragSelectType.Column != type)
                this.Grid.SelectCell(this, PivotInvokeAction.MouseMove);
        }


        protected internal override void OnCellClick()
        {
            this.Grid.OnCellClicked(this);
        }

        protected internal override void OnCellDoubleClick()
        {
            base.OnCellDoubleClick();
            this.Grid.OnCellDoubleClicked(this);
        }

        protected override Style ResolveStyle
        {
            // Precedence: the cell's own Style, then TotalRowStyle for total rows, then
            // TotalColumnStyle for total columns, then CellStyle. A cell that is both a total row
            // and a total column gets the row style.
            get { return this.Style != null ? this.Style :
                this.Grid.TotalRowStyle != null && this.DataRow.IsTotal ? this.Grid.TotalRowStyle :
                this.Grid.TotalColumnStyle != null && this.DataColumn.IsTotal ? this.Grid.TotalColumnStyle :
                this.Grid.CellStyle; }
        }

        /// <summary>
        /// OnCellMouseDown casts Control to PivotCellControl, which relies on this being the
        /// recycled element.
        /// </summary>
        protected override PivotGridCellControlBase CreateInstanceOfRecyclingElement()
        {
            return new PivotCellControl();
        }
        #endregion

        internal void RaiseCellControlAttachedEvent()
        {
            // IsDirty takes whatever the grid's attach handler returns.
            this.IsDirty = this.Grid.OnCellControlAttached(this);
        }
    }
}
