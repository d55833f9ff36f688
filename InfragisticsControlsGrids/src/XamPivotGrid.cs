/*
 * A pivot-table grid control that shows an OLAP view model's result as data rows and columns, with
 * drop areas for the row, column, filter and measure fields. OnApplyTemplate wires the template
 * parts and calls ArrangeLayout, which clears the active cell and all selections and rebuilds
 * GridLayout whenever a result exists. Mouse and keyboard handlers track hover, click, double
 * click and drag selection, and a timer auto-scrolls while the pointer is dragged outside the
 * target panel. SelectCell, SelectRow and SelectColumn snapshot the old selection, change the
 * shared SelectionSettings collections, and raise a change event only when membership differs. The
 * first LayoutUpdated pass applies the template if needed and starts loading the schema; after
 * that, a newly assigned DataSource loads its schema at once.
 */
using System;
using System.Windows.Controls.Primitives;
using Infragistics.Olap;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Infragistics.Controls.Grids;
using Infragistics.Collections;
using Infragistics;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// This is the control representation of a data cube's pivot table data.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// Use this control to display and navigate the contents of a data cube and report on and analyze data in cross tabs by dragging 
    /// and dropping the various data and dimension fields onto the rows, columns, filters or measures areas in their grid.
    /// </para>
    /// </remarks>
    [TemplatePart(Name = "MainLayout", 
                  Type = typeof(PivotGridPanel))]
    public class XamPivotGrid : Control, ICommandTarget, IPivotViewModel, IPivotScrollInfo, INotifyPropertyChanged, IDisposable, IPivotStringSetting
    {
        #region Constants

        /// <summary>
        /// The distance the pointer must move from the press point, in grid coordinates, before a
        /// captured press becomes a drag. It must be more than 3 on either axis: a press at (10,10)
        /// moved to (13,10) is still a press, but (14,10) or (10,6) starts dragging.
        /// </summary>
        private const int DragOffset = 3;

        #endregion //Constants    
    
        #region Private Members

        /// <summary>
        /// The four drop-area controls are looked up by name in OnApplyTemplate and stay null if
        /// the template lacks them. The public *DropControl properties return these fields as they
        /// are, so callers see null before the template is applied.
        /// </summary>
        private RowsFieldDropAreaControl _rowsDropArea;
        private ColumnsFieldDropAreaControl _columnsDropArea;
        private FiltersFieldDropAreaControl _filtersDropArea;
        private MeasuresFieldDropAreaControl _measuresDropArea;
        /// <summary>
        /// Backing fields for the settings objects. Each getter creates its object on first read
        /// and sets its Grid to this control on every read.
        /// </summary>
        private PivotColumnResizingSettings _columnResizingSettings;
        private PivotSortingSettings _sortingSettings;
        /// <summary>
        /// Written only by SetActiveCell, and only after the ActiveCellChanging handlers have not
        /// cancelled. The ActiveCell setter also goes through SetActiveCell.
        /// </summary>
        private PivotCellBase _activeCell;
        /// <summary>
        /// The panel found under the template part name "MainLayout". Scrolling, re-measuring and
        /// ScrollCellIntoView all do nothing while it is null, which is the case before
        /// OnApplyTemplate or when the part is missing.
        /// </summary>
        private PivotGridPanel _gridPanel;
        /// <summary>
        /// The two template scroll bars. Their Scroll events re-measure the grid panel, and the
        /// mouse wheel and the auto-scroll timer change their Value directly.
        /// </summary>
        private ScrollBar _verticalScrollbar;
        private ScrollBar _horizontalScrollbar;
        /// <summary>
        /// The cell under the last left press that was not part of a double click. On release the
        /// click is raised only if the pointer is still over this same cell.
        /// </summary>
        private PivotGridCellBase _mouseDownCell;
        /// <summary>
        /// The cell and time (DateTime ticks) of the last press on a cell. A second press on the
        /// same cell within 4,000,000 ticks counts as a double click.
        /// </summary>
        private PivotGridCellBase _doubleClickCell;
        private long _doubleClickTimeStamp;
        private PivotSelectionSettings _selectionSettings;
        /// <summary>
        /// Set from the pressed cell's OnCellMouseDown and reset on button up and on lost capture.
        /// It chooses the panel the timer clamps to and whether drag ticks call SelectCell,
        /// SelectRow or SelectColumn.
        /// </summary>
        private PivotDragSelectType _dragSelectType;
        /// <summary>
        /// The pointer position relative to the root (GetPosition(null)). The timer compares it
        /// with panel bounds that are also transformed to the root, so both use one coordinate
        /// space.
        /// </summary>
        private Point _mousePosition;
        private RowsAreaSettings _rowsAreaSettings;
        private ColumnsAreaSettings _columnsAreaSettings;
        private FiltersAreaSettings _filtersAreaSettings;
        private MeasuresAreaSettings _measuresAreaSettings;
        /// <summary>
        /// Created on the first drag that needs auto-scrolling and reused after that. It is stopped
        /// when the pointer re-enters the grid, when the button is released, and when the target
        /// panel has no usable bounds.
        /// </summary>
        private DispatcherTimer _selectRowsCellsTimer;
        /// <summary>
        /// The cell the pointer is over. Its row's IsMouseOver flag and row control's enter/leave
        /// calls are kept in step with this field, so it must be cleared through the same leave
        /// calls wherever it is reset.
        /// </summary>
        private PivotCellBase _mouseOverCell;
        /// <summary>
        /// _isMouseCaptured is true only while a press began a drag and capture succeeded.
        /// _isDragging turns true once the pointer passes DragOffset. Both are cleared on release
        /// and on lost capture.
        /// </summary>
        private bool _isDragging;
        private bool _isMouseCaptured;
        /// <summary>
        /// The press point relative to this control, used to measure the DragOffset threshold.
        /// </summary>
        private Point _initialDraggingPosition;
        /// <summary>
        /// Set at the end of OnApplyTemplate. The first LayoutUpdated uses it to decide whether the
        /// template still has to be applied.
        /// </summary>
        private bool _isTemplateApplied;
        /// <summary>
        /// Stays false until the first LayoutUpdated pass. Until then DataSourceChanged does not
        /// load the schema, because that first pass loads it.
        /// </summary>
        private bool _layoutUpdated;
        /// <summary>
        /// The string settings returned and replaced through StringSetting.
        /// </summary>
        private PivotStringSettings _setting;

        #endregion // Private Members



        #region Constructor

        /// <summary>
        /// Creates an instanse of <see cref="XamPivotGrid"/>
        /// </summary>
        public XamPivotGrid()
        {
            // GridLayout is created here, before any handler can run. DataRows and DataColumns
            // read its collections without a null check.
            this.DefaultStyleKey = typeof(XamPivotGrid);
            this.GridLayout = new PivotGridLayout(this);
            _initialDraggingPosition = new Point();
            _setting = new PivotStringSettings();
            // Registers the grid so command sources can find it; SupportsCommand and GetParameter
            // below answer them.
            CommandSourceManager.RegisterCommandTarget(this);

            // handledEventsToo is true, so the handler is also called for key events a child
            // already handled. PivotGrid_KeyDown returns at once in that case.
            this.AddHandler(KeyDownEvent, new KeyEventHandler(this.PivotGrid_KeyDown), true);
            // The mouse button handlers use handledEventsToo false, so a child that marks a press
            // or release handled keeps it from the grid's click, double-click and drag logic.
            this.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(this.PivotGrid_MouseLeftButtonDown), false);
            this.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(this.PivotGrid_MouseLeftButtonUp), false);
            // A one-shot subscription: XamPivotGrid_LayoutUpdated removes itself on its first run.
            LayoutUpdated += XamPivotGrid_LayoutUpdated;
        }

        #endregion // Constructor



        #region Public methods



        #region SelectCell

        /// <summary>
        /// Convenience overload that always honours the Shift and Ctrl keys.
        /// </summary>
        protected internal virtual bool SelectCell(PivotCell cell, PivotInvokeAction action)
        {
            return SelectCell(cell, action, false);
        }

        /// <summary>
        /// Changes the cell selection for one cell as a click, keyboard move, drag step or code
        /// call would. It returns true when the call was turned into a row selection that
        /// succeeded, or when a Ctrl+click removed the cell; otherwise it returns false. Nothing
        /// happens during column resizing or for a null cell.
        /// </summary>
        protected internal virtual bool SelectCell(PivotCell cell, PivotInvokeAction action, bool ignoreShiftKey)
        {
            if (IsColumnResizing)
            {
                return false;
            }

            bool rowSelected = false;
            if (cell != null)
            {
                var cellSelection = this.SelectionSettings.CellSelection;
                // A copy of the current selection, made before any change, so
                // OnSelectedCellsCollectionChanged can tell whether membership really changed.
                PivotSelectedCellsCollection oldCollection = new PivotSelectedCellsCollection();
                oldCollection.InternalAddRangeSilently(this.SelectionSettings.SelectedCells);

                // In SelectRow mode, user actions select the whole row instead of the cell, and
                // the method returns at the check below. Code actions skip this and still select
                // the single cell.
                if (action != PivotInvokeAction.Code && cell.Row.AllowSelection)
                {

                    if (this.SelectionSettings.CellSelectionAction == PivotCellSelectionAction.SelectRow)
                    {
                        rowSelected = this.SelectRow(cell.Row as PivotDataRow, action, 1);
                    }
                }

                bool shiftPressed = false;
                bool ctrlPressed = false;
                if (!ignoreShiftKey)
                {
                    // A drag step (MouseMove) counts as Shift, so dragging across cells extends
                    // the range from the anchor cell just as Shift+click does.
                    shiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift || action == PivotInvokeAction.MouseMove;
                    ctrlPressed = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
                }

                
                // A modified click on a row that does not allow selection leaves everything
                // untouched. The clearing step below has not run yet, and no change event is
                // raised.
                if (!cell.Row.AllowSelection && cellSelection == PivotSelectionType.Multiple)
                {
                    // reset ctrl/shift and set to normal
                    if (shiftPressed || ctrlPressed)
                    {
                        return false;
                    }
                }

                if (action != PivotInvokeAction.Code &&
                    this.SelectionSettings.CellSelectionAction == PivotCellSelectionAction.SelectRow)
                {
                    return rowSelected;
                }


                // Without modifiers, row and column selections are dropped so that only cells stay
                // selected. The cell collection itself is reset in the Single branch and in the
                // plain branch further down.
                if (!ctrlPressed && !shiftPressed)
                {
                    this.SelectionSettings.SelectedRows.Clear();
                    this.SelectionSettings.SelectedColumns.Clear();
                }

                // A selection made from code still works when user cell selection is off. It is
                // handled as Single, so it replaces the current cells.
                if (cellSelection == PivotSelectionType.None && action == PivotInvokeAction.Code)
                {
                    cellSelection = PivotSelectionType.Single;
                }

                if (cellSelection != PivotSelectionType.None)
                {
                    PivotSelectedCellsCollection selCells = this.SelectionSettings.SelectedCells;

                    // In Single mode the modifier keys are ignored. The collection is always
                    // reset, so a cell in a row that does not allow selection leaves the selection
                    // empty.
                    if (cellSelection == PivotSelectionType.Single)
                    {
                        selCells.InternalResetItemsSilently();
                        if (cell.Row.AllowSelection)
                        {
                            selCells.SelectItem(cell, false);
                        }
                    }
                    else if (shiftPressed && cellSelection == PivotSelectionType.Multiple)
                    {
                        if (selCells.Count > 0)
                        {
                            // The range anchor is the collection's PivotItem if set, otherwise the
                            // last selected cell.
                            PivotCell previousCell = selCells.PivotItem ?? selCells[selCells.Count - 1];
                            PivotCellCollection cellCollection = previousCell.Row.VisibleCells;

                            int rowStartCell = cellCollection.IndexOf(previousCell);
                            int rowStart = this.DataRows.IndexOf(previousCell.DataRow);
                            int rowEnd = this.DataRows.IndexOf(cell.DataRow);

                            // Cells added by the previous Shift range are removed first, going
                            // backward, so a new Shift target replaces the old range instead of
                            // adding to it. Each cell is looked up by index before removal.
                            if (selCells.PivotItem != null)
                            {
                                var count = selCells.ShiftSelectedItems.Count;

                                for (int iIndex = count - 1; iIndex >= 0; iIndex--)
                                {
                                    int cellIndex = selCells.IndexOf(selCells.ShiftSelectedItems[iIndex]);
                                    selCells.InternalRemoveItemSilently(cellIndex);
                                }
                            }

                            // An index of -1 means the anchor is no longer among its row's visible
                            // cells. Then only the clicked cell is added.
                            if (rowStartCell != -1)
                            {
                                // The anchor row is at or above the clicked row, so rows are
                                // walked downward. Every row gets the same column span, from the
                                // anchor's cell index to the clicked cell's index, which selects a
                                // rectangle. For example, anchor row 2 cell 1 and target row 4
                                // cell 3 select cells 1–3 of rows 2, 3 and 4.
                                if (rowStart <= rowEnd)
                                {
                                    int cellStart = rowStartCell;
                                    cellCollection = cell.Row.VisibleCells;
                                    int cellEnd = cellCollection.IndexOf(cell);
                                    for (int iRowIndex = rowStart; iRowIndex <= rowEnd; iRowIndex++)
                                    {
                                        PivotDataRow r = this.DataRows[iRowIndex];
                                        if (r != null)
                                        {
                                            cellCollection = r.VisibleCells;
                                            var cellMax = cellCollection.Count - 1;


                                            // Both ends are clamped to this row's last visible
                                            // index, so a shorter row takes as many cells as it
                                            // has. With cellMax 2, a range of 1..5 becomes 1..2.
                                            int findMin = cellStart > cellMax ? cellMax : cellStart;
                                            int findMax = cellEnd > cellMax ? cellMax : cellEnd;

                                            // Cells are added left to right when the anchor is
                                            // left of the target. Otherwise they are added from
                                            // the anchor leftward, which also covers the case
                                            // where both are in the same column.
                                            if (cellStart < cellEnd)
                                            {
                                                for (int iC = findMin; iC <= findMax; iC++)
                                                {
                                                    PivotCell c = cellCollection[iC];
                                                    if (c != null && c.Row.AllowSelection)
                                                    {
                                                        selCells.SelectItem(c, true);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                for (int iRC = findMin; iRC >= findMax; iRC--)
                                                {
                                                    PivotCell c = cellCollection[iRC];
                                                    if (c != null && c.Row.AllowSelection)
                                                    {
                                                        selCells.SelectItem(c, true);
                                                    }
                                                }
                                            }

                                        }
                                    }
                                }
                                else
                                {
                                    // The clicked row is above the anchor, so rows are walked from
                                    // the anchor upward. The per-row column handling is the same
                                    // as in the downward case.
                                    int cellStart = rowStartCell;
                                    cellCollection = cell.Row.VisibleCells;
                                    int cellEnd = cellCollection.IndexOf(cell);
                                    for (int iRowIndex = rowStart; iRowIndex >= rowEnd; iRowIndex--)
                                    {
                                        PivotDataRow r = this.DataRows[iRowIndex];
                                        if (r != null)
                                        {
                                            cellCollection = r.VisibleCells;
                                            var cellMax = cellCollection.Count - 1;


                                            int findMin = cellStart > cellMax ? cellMax : cellStart;
                                            int findMax = cellEnd > cellMax ? cellMax : cellEnd;

                                            if (cellStart < cellEnd)
                                            {
                                                for (int iC = findMin; iC <= findMax; iC++)
                                                {
                                                    PivotCell c = cellCollection[iC];
                                                    if (c != null && c.Row.AllowSelection)
                                                    {
                                                        selCells.SelectItem(c, true);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                for (int iRC = findMin; iRC >= findMax; iRC--)
                                                {
                                                    PivotCell c = cellCollection[iRC];
                                                    if (c != null && c.Row.AllowSelection)
                                                    {
                                                        selCells.SelectItem(c, true);
                                                    }
                                                }
                                            }

                                        }
                                    }

                                }
                            }
                            else
                            {
                                // With no usable anchor index, Shift behaves like a plain add of
                                // the clicked cell, with the Shift flag set.
                                if (cell.Row.AllowSelection)
                                {
                                    selCells.SelectItem(cell, true);
                                }
                            }

                        }
                        else
                        {
                            // Shift with nothing selected yet adds only the clicked cell, with the
                            // Shift flag set.
                            if (cell.Row.AllowSelection)
                            {
                                selCells.SelectItem(cell, true);
                            }
                        }
                    }
                    else if (ctrlPressed)
                    {
                        // Ctrl changes the selection only on a click. Ctrl with a keyboard or
                        // other action leaves the cells as they are, but still runs the change
                        // check and re-measure below.
                        if (action == PivotInvokeAction.Click)
                        {
                            // Ctrl+click on a selected cell toggles it off and returns true. On an
                            // unselected cell it adds the cell without the Shift flag, if its row
                            // allows selection.
                            if (selCells.Contains(cell))
                            {
                                int j = selCells.IndexOf(cell);
                                selCells.InternalRemoveItemSilently(j);
                                rowSelected = true;
                            }
                            else
                            { if (cell.Row.AllowSelection)
                                    selCells.SelectItem(cell, false);
                            }
                        }
                    }
                    else
                    {
                        // A plain click or keyboard move replaces the whole cell selection with
                        // the one cell.
                        selCells.InternalResetItemsSilently();
                        if (cell.Row.AllowSelection)
                        {
                            selCells.SelectItem(cell, false);
                        }
                    }
                    // Passes the live SelectionSettings collection as the new selection, not a
                    // copy, so handlers see later changes to it.
                    this.OnSelectedCellsCollectionChanged(oldCollection, this.SelectionSettings.SelectedCells);
                    // The panel is re-measured so the cells can show their new selected state.
                    this.InvalidateScrollPanel();

                }
            }

            return rowSelected;
        }

        #endregion //SelectCell



        #region SelectColumn

        /// <summary>
        /// Selects columnSpan consecutive data columns starting at dataColumn, for example all the
        /// columns under one column header. It returns true only for a Ctrl+click toggle. Unlike
        /// SelectCell, it always reads the modifier keys.
        /// </summary>
        protected internal virtual bool SelectColumn(PivotDataColumn dataColumn, PivotInvokeAction action, int columnSpan)
        {
            if (IsColumnResizing)
            {
                return false;
            }

            bool columnSelected = false;
            if (dataColumn != null)
            {
                var colSelection = this.SelectionSettings.ColumnSelection;
                PivotSelectedColumnsCollection oldCollection = new PivotSelectedColumnsCollection();
                oldCollection.InternalAddRangeSilently(this.SelectionSettings.SelectedColumns);
                bool shiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift || action == PivotInvokeAction.MouseMove;
                bool ctrlPressed = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
                // A plain action clears the cell and row selections, so only columns stay
                // selected.
                if (!ctrlPressed && !shiftPressed)
                {
                    this.SelectionSettings.SelectedCells.Clear();
                    this.SelectionSettings.SelectedRows.Clear();
                }

                // As with cells, a code call with column selection off acts as Single.
                if (colSelection == PivotSelectionType.None && action == PivotInvokeAction.Code)
                {
                    colSelection = PivotSelectionType.Single;
                }

                if (colSelection != PivotSelectionType.None)
                {
                    PivotSelectedColumnsCollection selCols = this.SelectionSettings.SelectedColumns;
                    if (colSelection == PivotSelectionType.Single)
                    {
                        selCols.InternalResetItemsSilently();
                        // Single mode resets the columns and then selects the whole span, so a
                        // header that spans 3 columns selects all 3.
                        SelectRangeColumn(dataColumn, columnSpan, ref selCols, false);
                    }
                    else if (shiftPressed)
                    {
                        if (selCols.Count > 0)
                        {
                            // Shift with an existing selection extends from the anchor in
                            // SelectShiftColumns. With nothing selected, the span is added with
                            // the Shift flag.
                            SelectShiftColumns(selCols, dataColumn, columnSpan);
                        }
                        else
                        {
                            SelectRangeColumn(dataColumn, columnSpan, ref selCols, true);
                        }
                    }
                    else if (ctrlPressed)
                    {
                        if (action == PivotInvokeAction.Click)
                        {
                            // Ctrl+click toggles each column of the span on its own, based on its
                            // IsSelected. For example, with span 3 at position 5 where only column
                            // 6 is selected, columns 5 and 7 become selected and column 6 is
                            // removed.
                            int pos = DataColumns.IndexOf(dataColumn);
                            for (int iIndex = 0; iIndex < columnSpan; iIndex++)
                            {
                                if (DataColumns[pos + iIndex].IsSelected)
                                {
                                    int index = selCols.IndexOf(DataColumns[pos + iIndex]);
                                    selCols.InternalRemoveItemSilently(index);
                                }
                                else
                                {
                                    selCols.SelectItem(DataColumns[pos + iIndex], false);
                                }
                            }

                            columnSelected = true;
                        }

                    }
                    else
                    {
                        // A plain click replaces the column selection with the span.
                        selCols.InternalResetItemsSilently();
                        SelectRangeColumn(dataColumn, columnSpan, ref selCols, false);
                    }
                    this.OnSelectedColumnsCollectionChanged(oldCollection, this.SelectionSettings.SelectedColumns);
                    this.InvalidateScrollPanel();
                }
            }
            return columnSelected;
        }

        #endregion //SelectColumn



        #region SelectRow

        /// <summary>
        /// The row form of SelectColumn, with rules on AllowSelection added. It selects span
        /// consecutive data rows starting at row and returns true only for a Ctrl+click toggle.
        /// </summary>
        protected internal virtual bool SelectRow(PivotDataRow row, PivotInvokeAction action, int span)
        {
            if (IsColumnResizing)
            {
                return false;
            }

            bool rowSelected = false;
            if (row != null)
            {
                var rowSelection = this.SelectionSettings.RowSelection;
                PivotSelectedRowsCollection oldCollection = new PivotSelectedRowsCollection();
                oldCollection.InternalAddRangeSilently(this.SelectionSettings.SelectedRows);
                bool shiftPressed = (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift || action == PivotInvokeAction.MouseMove;
                bool ctrlPressed = (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control;
                if (!ctrlPressed && !shiftPressed)
                {
                    this.SelectionSettings.SelectedCells.Clear();
                    this.SelectionSettings.SelectedColumns.Clear();
                }

                // A modified action on a row that does not allow selection returns without
                // changes. The clearing above runs only without modifiers, so nothing has been
                // touched yet and no event is raised.
                if (!row.AllowSelection)
                {
                    // reset ctrl/shift and set to normal
                    if (shiftPressed || ctrlPressed)
                    {
                        return false;
                    }
                }

                if (rowSelection == PivotSelectionType.None && action == PivotInvokeAction.Code)
                {
                    rowSelection = PivotSelectionType.Single;
                }

                if (rowSelection != PivotSelectionType.None)
                {
                    PivotSelectedRowsCollection selRows = this.SelectionSettings.SelectedRows;

                    if (rowSelection == PivotSelectionType.Single)
                    {
                        // In Single mode the rows are reset first, so a row that does not allow
                        // selection leaves no row selected.
                        selRows.InternalResetItemsSilently();
                        if (row.AllowSelection)
                        {
                            SelectRangeRow(row, span, ref selRows, false);
                        }

                    }
                    else if (shiftPressed)
                    {
                        if (selRows.Count > 0)
                        {
                            // SelectShiftRows checks AllowSelection for each row in the range
                            // itself, so the clicked row's own flag is not checked here.
                            SelectShiftRows(selRows, row, span);
                        }
                        else if (row.AllowSelection)
                        {
                            SelectRangeRow(row, span, ref selRows, true);
                        }

                    }
                    else if (ctrlPressed)
                    {
                        if (action == PivotInvokeAction.Click)
                        {
                            // Ctrl+click toggles each row of the span by its IsSelected state,
                            // starting at the row's index in DataRows.
                            int pos = DataRows.IndexOf(row);
                            for (int iIndex = 0; iIndex < span; iIndex++)
                            {
                                if (DataRows[pos + iIndex].IsSelected)
                                {
                                    int index = selRows.IndexOf(DataRows[pos + iIndex]);
                                    selRows.InternalRemoveItemSilently(index);
                                }
                                else
                                {
                                    selRows.SelectItem(DataRows[pos + iIndex], false);
                                }
                            }

                            rowSelected = true;
                        }

                    }
                    else
                    {
                        // A plain action replaces the row selection with the span when the row
                        // allows selection, and otherwise leaves it empty.
                        selRows.InternalResetItemsSilently();
                        if (row.AllowSelection)
                        {
                            SelectRangeRow(row, span, ref selRows, false);
                        }
                    }
                    this.OnSelectedRowsCollectionChanged(oldCollection, this.SelectionSettings.SelectedRows);
                    this.InvalidateScrollPanel();
                }
            }

            return rowSelected;

        }

        #endregion //SelectRow



        #region ScrollCellIntoView

        /// <summary>
        /// Scrolls the cell into the view with the <see cref="PivotCellAlignment" /> of <strong>NotSet</strong>.
        /// </summary>
        /// <param name="cell">The cell to make visible.</param>
        public void ScrollCellIntoView(PivotCellBase cell)
        {
            // Lets the grid panel choose the alignment.
            this.ScrollCellIntoView(cell, PivotCellAlignment.NotSet);
        }

        private void ScrollCellIntoView(PivotCellBase cell, PivotCellAlignment alignment)
        {
            // Does nothing before the template supplies the grid panel, or for a null cell.
            if (this.GridPanel != null && cell != null)
            {
                this.GridPanel.ScrollCellIntoView(cell, alignment);
            }
        }

        #endregion //ScrollCellIntoView



        #region SetActiveCell

        /// <summary>
        /// Overload that honours the Shift key during the selection step.
        /// </summary>
        protected internal virtual void SetActiveCell(PivotCellBase cell, PivotCellAlignment alignment, PivotInvokeAction action, bool allowSelection, bool setFocus, bool scrollIntoView)
        {
            SetActiveCell(cell, alignment, action, allowSelection, setFocus, scrollIntoView, false);
        }

        /// <summary>
        /// Makes cell the active cell. It may first select it, then raises ActiveCellChanging,
        /// swaps the active cell and its row's IsActive flag, and optionally focuses the cell and
        /// scrolls it into view. ActiveCellChanged follows whenever the change is not cancelled,
        /// even when the new active cell is null.
        /// </summary>
        protected internal virtual void SetActiveCell(PivotCellBase cell, PivotCellAlignment alignment, PivotInvokeAction action, bool allowSelection, bool setFocus, bool scrollIntoView, bool ignoreShiftKey)
        {
            // Clearing an already empty active cell does nothing and raises no events.
            if (this.ActiveCell == null && cell == null)
            {
                return;
            }
            // Setting the same cell again raises no events and changes no selection; it only makes
            // sure focus is inside the cell. Both being null was handled above, so cell is not
            // null here.
            if (this.ActiveCell == cell)
            {
                bool focusSet = false;
                if (cell.Control != null)
                {
                    // Walks up from the focused element through visual parents. If the cell's
                    // control is an ancestor, focus is already inside the cell and is left alone.
                    DependencyObject fe = FocusManager.GetFocusedElement() as DependencyObject;
                    if (fe != null)
                    {
                        while (!focusSet && fe != null)
                        {
                            if (fe == cell.Control)
                            {
                                focusSet = true;
                            }
                            fe = VisualTreeHelper.GetParent(fe);
                        }
                    }
                    if (!focusSet)
                    {
                        // Otherwise focus goes to the cell's content control first, if it takes
                        // hit tests, so an editor hosted in the cell gets focus. The cell control
                        // itself is used as the fallback.
                        Control c = cell.Control.Content as Control;
                        if (c != null && c.IsHitTestVisible)
                        {
                            focusSet = c.Focus();
                        }
                    }
                    if (!focusSet)
                    {
                        cell.Control.Focus();
                    }
                }
                return;
            }

            // Only PivotCell instances can become active. Any other PivotCellBase is replaced by
            // null, so passing one clears the active cell.
            PivotCell pivotCell = cell as PivotCell;
            if (pivotCell == null)
            {
                cell = null;
            }

            // Code actions never change the selection. This is how the ActiveCell setter moves the
            // active cell without selecting.
            if (action != PivotInvokeAction.Code)
            {
                if (allowSelection)
                {
                    // The selection step runs before ActiveCellChanging, so a handler that cancels
                    // the change does not undo the selection made here.
                    this.SelectCell(pivotCell, action, ignoreShiftKey);
                }
            }

            PivotActiveCellChangingEventArgs e = new PivotActiveCellChangingEventArgs();
            e.NewActiveCell = cell;
            e.PreviousActiveCell = this.ActiveCell;
            // Handlers may set Cancel. Then the active cell, the row flags and focus all stay as
            // they were.
            this.OnActiveCellChanging(e);
            if (!e.Cancel)
            {

                PivotCellBase previousActiveCell = _activeCell;
                _activeCell = cell;

                if (previousActiveCell != null)
                {
                    PivotRowBase newActiveRow = null;
                    if (cell != null)
                    {
                        newActiveRow = cell.Row;
                    }
                    // The previous cell refreshes its visual state after _activeCell has moved, so
                    // it no longer shows as active.
                    previousActiveCell.EnsureCurrentState();

                    // The old row loses IsActive only when the new active cell is in another row
                    // or is null. Moving within a row leaves the flag set.
                    if (previousActiveCell.Row != newActiveRow)
                    {
                        previousActiveCell.Row.IsActive = false;
                    }
                }

                if (cell != null)
                {
                    // Turns the row flag on only when the row actually changes, matching the check
                    // above.
                    if (previousActiveCell == null || previousActiveCell.Row != cell.Row)
                    {
                        cell.Row.IsActive = true;
                    }

                    cell.EnsureCurrentState();

                    // The same focus search as the same-cell case: focus stays if already inside
                    // the cell, otherwise the content control, and last the cell control.
                    if (setFocus && cell.Control != null)
                    {
                        bool focusSet = false;
                        DependencyObject fe = FocusManager.GetFocusedElement() as DependencyObject;
                        if (fe != null)
                        {
                            while (!focusSet && fe != null)
                            {
                                if (fe == cell.Control)
                                {
                                    focusSet = true;
                                }
                                fe = VisualTreeHelper.GetParent(fe);
                            }
                        }
                        if (!focusSet)
                        {
                            Control contentControl = cell.Control.Content as Control;
                            if (contentControl != null && contentControl.IsHitTestVisible)
                            {
                                focusSet = contentControl.Focus();
                            }
                        }

                        if (!focusSet)
                        {
                            cell.Control.Focus();
                        }

                    }

                    // Scrolls only when asked. Keyboard paging and the ActiveCell setter both ask
                    // for it.
                    if (scrollIntoView)
                    {
                        this.ScrollCellIntoView(cell, alignment);
                    }
                }

                this.OnActiveCellChanged();
            }
        }

        #endregion //SetActiveCell



        #region InitializeDropArea
        /// <summary>
        /// Links one template drop area to its settings object. It gives the control a
        /// back-reference to the grid, binds the control's EmptyContent two-way to the settings'
        /// EmptyHeaderAreaContent, applies the settings' HeaderAreaStyle when one is set, and lets
        /// the control react to later settings changes. A missing drop area is skipped.
        /// </summary>
        private void InitializeDropArea(FieldsDropAreaControl dropAreaControl, HeaderAreaSettings settings)
        {
            if (dropAreaControl != null)
            {
                dropAreaControl.Grid = this;

                Binding binding = new Binding("EmptyHeaderAreaContent")
                {
                    Mode = BindingMode.TwoWay,
                    Source = settings
                };

                dropAreaControl.SetBinding(FieldsDropAreaControl.EmptyContentProperty, binding);

                // The template's style stays when no HeaderAreaStyle is set.
                if (settings.HeaderAreaStyle != null)
                {
                    dropAreaControl.Style = settings.HeaderAreaStyle;
                }

                settings.PropertyChanged += dropAreaControl.DropAreaSettings_PropertyChanged;
            }
        }
        #endregion


        #region InvalidateScrollPanel

        /// <summary>
        /// Marks the grid panel as dirty so it will be re-measured
        /// </summary>
        public void InvalidateScrollPanel()
        {
            // Only marks the panel for measuring; the layout work runs in the next layout pass, so
            // several calls in a row cost one pass.
            if (_gridPanel != null)
            {
                _gridPanel.InvalidateMeasure();
            }
        }
        #endregion //InvalidateScrollPanel


        #region UnselectCell

        /// <summary>
        /// Unselects the PivotCell
        /// </summary>
        /// <param name="cell">Cell to be unselected.</param>
        public void UnselectCell(PivotCell cell)
        {
            // Removes the cell only if it is selected. Unlike the Select* methods, it does not
            // call OnSelectedCellsCollectionChanged itself.
            if (this.SelectionSettings.SelectedCells.Contains(cell))
            {
                this.SelectionSettings.SelectedCells.Remove(cell);
            }
        }

        #endregion //UnselectCell



        #region UnselectRow

        /// <summary>
        /// Unselects the PivotDataRow
        /// </summary>
        /// <param name="row">Data row to be unselected.</param>
        public void UnselectRow(PivotDataRow row)
        {
            // Removes the row only if it is selected, straight from the shared collection.
            if (this.SelectionSettings.SelectedRows.Contains(row))
            {
                this.SelectionSettings.SelectedRows.Remove(row);
            }
        }

        #endregion //UnselectRow



        #region UnselectColumn

        /// <summary>
        /// Unselects the PivotDataColumn
        /// </summary>
        /// <param name="dataColumn">Data column to be unselected.</param>
        public void UnselectColumn(PivotDataColumn dataColumn)
        {
            // Removes the column only if it is selected, straight from the shared collection.
            if (this.SelectionSettings.SelectedColumns.Contains(dataColumn))
            {
                this.SelectionSettings.SelectedColumns.Remove(dataColumn);
            }
        }

        #endregion //UnselectColumn

        #endregion //Public methods



        #region Overrides



        #region OnApplyTemplate

        /// <summary> 
        /// Builds the visual tree for the column when the template is applied. 
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Wires the template parts in order: drop areas with their settings first, then the
            // grid panel with its three sub-panels, and only then ArrangeLayout, which needs
            // GridPanel to rebuild. The scroll bars are wired last, and the applied flag is set at
            // the very end.
            base.OnApplyTemplate();

            _rowsDropArea = this.GetTemplateChild("RowsDropArea") as RowsFieldDropAreaControl;
            // Reading RowsAreaSettings here creates the settings object if needed and subscribes
            // the grid to its property changes.
            this.InitializeDropArea(_rowsDropArea, this.RowsAreaSettings);
            _columnsDropArea = this.GetTemplateChild("ColumnsDropArea") as ColumnsFieldDropAreaControl;
            this.InitializeDropArea(_columnsDropArea, this.ColumnsAreaSettings);
            _filtersDropArea = this.GetTemplateChild("FiltersDropArea") as FiltersFieldDropAreaControl;
            this.InitializeDropArea(_filtersDropArea, this.FiltersAreaSettings);
            _measuresDropArea = this.GetTemplateChild("MeasuresDropArea") as MeasuresFieldDropAreaControl;
            this.InitializeDropArea(_measuresDropArea, this.MeasuresAreaSettings);

            this._gridPanel = this.GetTemplateChild("MainLayout") as PivotGridPanel;
            if (this._gridPanel != null)
            {
                this._gridPanel.Grid = this;
                this._gridPanel.DataRowsPanel = this.GetTemplateChild("DataRowsPanel") as PivotDataRowsPanel;
                this._gridPanel.RowsHeaderPanel = this.GetTemplateChild("RowsHeaderPanel") as PivotRowsPanel;
                this._gridPanel.ColumnsHeaderPanel = this.GetTemplateChild("ColumnsHeaderPanel") as PivotColumnsPanel;
                // Also runs when there is no result yet. In that case it only clears the active
                // cell and the selections.
                this.ArrangeLayout();
            }

            // The old scroll bar is unsubscribed before the lookup, so applying the template again
            // does not leave handlers on a scroll bar that is no longer used.
            if (this._verticalScrollbar != null)
            {
                this._verticalScrollbar.Scroll -= new ScrollEventHandler(this.VerticalScrollbar_Scroll);
            }
            this._verticalScrollbar = this.GetTemplateChild("VerticalScrollBar") as ScrollBar;
            if (this._verticalScrollbar != null)
            {
                this._verticalScrollbar.Scroll += new ScrollEventHandler(this.VerticalScrollbar_Scroll);
                this._verticalScrollbar.Orientation = Orientation.Vertical;
                // Both scroll bars start collapsed. OnMouseWheel scrolls only a bar that is
                // Visible.
                this._verticalScrollbar.Visibility = Visibility.Collapsed;
            }

            if (this._horizontalScrollbar != null)
            {
                this._horizontalScrollbar.Scroll -= new ScrollEventHandler(this.HorizontalScrollbar_Scroll);
            }
            this._horizontalScrollbar = this.GetTemplateChild("HorizontalScrollBar") as ScrollBar;
            if (this._horizontalScrollbar != null)
            {
                this._horizontalScrollbar.Orientation = Orientation.Horizontal;
                this._horizontalScrollbar.Visibility = Visibility.Collapsed;
                this._horizontalScrollbar.Scroll += new ScrollEventHandler(this.HorizontalScrollbar_Scroll);
            }
            this._isTemplateApplied = true;
        }

        #endregion //OnApplyTemplate



        #region OnLostMouseCapture

        /// <summary>
        /// Losing capture, for example to another element, ends any drag. Later mouse moves then
        /// neither select nor start the auto-scroll timer.
        /// </summary>
        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);
            this._isDragging = false;
            this._isMouseCaptured = false;
            this._dragSelectType = PivotDragSelectType.None;
        }

        #endregion //OnLostMouseCapture



        #region OnMouseEnter

        protected override void OnMouseEnter(MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            // When the pointer comes back over the grid the auto-scroll stops. OnMouseMove starts
            // it again if the pointer is outside the panel the drag belongs to.
            if (this._selectRowsCellsTimer != null)
            {
                this._selectRowsCellsTimer.Stop();
            }
        }

        #endregion //OnMouseEnter

        #region OnMouseLeave

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            // During a column resize the hover state is kept and the base handler is not called.
            if (this.IsColumnResizing)
            {
                return;
            }

            // The hovered row loses its hover state and its control gets the leave notification
            // before the field is cleared.
            if (this._mouseOverCell != null)
            {
                this._mouseOverCell.Row.IsMouseOver = false;
                if (this._mouseOverCell.Row.Control != null)
                {
                    this._mouseOverCell.Row.Control.InternalCellMouseLeave(this._mouseOverCell);
                }
                this._mouseOverCell = null;
            }

            base.OnMouseLeave(e);
        }

        #endregion //OnMouseLeave

        #region OnMouseMove

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Records the pointer for the auto-scroll timer, checks the drag threshold, updates
            // hover, forwards drag and move events to the cell under the pointer, and starts the
            // auto-scroll timer when a multiple-selection drag leaves its panel.
            base.OnMouseMove(e);

            this._mousePosition = e.GetPosition(null);

            // Only a press that took capture can turn into a drag. After that, _isDragging stays
            // true until release or lost capture.
            if (!this._isDragging && this._isMouseCaptured)
            {
                Point position = e.GetPosition(this);
                if (Math.Abs(position.X - this._initialDraggingPosition.X) > DragOffset ||
                    Math.Abs(position.Y - this._initialDraggingPosition.Y) > DragOffset)
                {
                    this._isDragging = true;
                }
            }

            // e.OriginalSource can be any element inside a cell, so the search walks up to the
            // enclosing cell control.
            PivotCellBaseControl cell = GetCellFromSource(e.OriginalSource as DependencyObject);
            if (cell != null)
            {
                // Leave is sent to the old hovered cell before enter is sent to the new one, so
                // only one row is in hover state at a time.
                if (cell.Cell != this._mouseOverCell)
                {
                    if (this._mouseOverCell != null)
                    {
                        this._mouseOverCell.Row.IsMouseOver = false;
                        if (this._mouseOverCell.Row.Control != null)
                        {
                            this._mouseOverCell.Row.Control.InternalCellMouseLeave(this._mouseOverCell);
                        }
                    }

                    if (cell.Cell != null)
                    {
                        this._mouseOverCell = (PivotCellBase)cell.Cell;
                        this._mouseOverCell.Row.IsMouseOver = true;
                        if (this._mouseOverCell.Row.Control != null)
                        {
                            this._mouseOverCell.Row.Control.InternalCellMouseEnter(this._mouseOverCell);
                        }
                    }
                }

                // The cell is told about a drag only after the threshold is passed and while a
                // drag type is set.
                if (_dragSelectType != PivotDragSelectType.None &&
                    cell.Cell != null && this._isDragging)
                {
                    cell.Cell.OnCellDragging(this._dragSelectType);
                }

                if (cell.Cell != null)
                {
                    cell.Cell.OnCellMouseMove(e);
                }
            }
            else
            {
                // The pointer is not over any cell, for example in an empty area, so hover is
                // cleared.
                if (this._mouseOverCell != null)
                {
                    this._mouseOverCell.Row.IsMouseOver = false;
                    if (this._mouseOverCell.Row.Control != null)
                    {
                        this._mouseOverCell.Row.Control.InternalCellMouseLeave(this._mouseOverCell);
                    }
                    this._mouseOverCell = null;
                }
            }

            // Auto-scrolling needs an active drag, no column resize, and at least one selection
            // type set to Multiple. With only Single selection, dragging never scrolls.
            if (_dragSelectType != PivotDragSelectType.None && !this.IsColumnResizing && this._isDragging)
            {
                if (this.SelectionSettings.CellSelection == PivotSelectionType.Multiple ||
                    this.SelectionSettings.ColumnSelection == PivotSelectionType.Multiple ||
                    this.SelectionSettings.RowSelection == PivotSelectionType.Multiple)
                {

                    if (this._selectRowsCellsTimer == null)
                    {
                        this._selectRowsCellsTimer = new DispatcherTimer();
                        this._selectRowsCellsTimer.Tick += new EventHandler(this.SelectRowsCellsTimer_Tick);
                        // The timer has a zero interval and no set delay, so it ticks repeatedly
                        // while running and re-selects at the pointer each time.
                        this._selectRowsCellsTimer.Interval = TimeSpan.FromMilliseconds(0);
                    }

                    PivotScrollPanel panel = GetScrollPanelFromSource(e.OriginalSource as DependencyObject);
                    // The timer starts only when the pointer is over no panel, or over a panel
                    // that does not belong to the drag type. See HasToStartTimer.
                    if (HasToStartTimer(panel))
                    {
                        this._selectRowsCellsTimer.Start();
                    }
                }
            }
        }

        #endregion //OnMouseMove



        #region OnMouseWheel

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            bool somethingHappened = false;
            // A negative wheel delta (rolling toward the user) becomes +1, so the bar moves
            // forward by one SmallChange. A delta of -120 with SmallChange 1 adds 1 to Value.
            // ScrollBar keeps Value within Minimum and Maximum.
            int delta = e.Delta < 0 ? 1 : -1;
            // The vertical bar takes the wheel when visible. The horizontal bar scrolls only when
            // the vertical one is missing or hidden.
            if (this._verticalScrollbar != null && this._verticalScrollbar.Visibility == Visibility.Visible)
            {
                somethingHappened = true;
                this._verticalScrollbar.Value += this._verticalScrollbar.SmallChange * delta;
            }
            else if (this._horizontalScrollbar != null && this._horizontalScrollbar.Visibility == Visibility.Visible)
            {
                somethingHappened = true;
                this._horizontalScrollbar.Value += this._horizontalScrollbar.SmallChange * delta;
            }

            // The event is marked handled only when a bar moved, so outer scroll viewers still get
            // the wheel when the grid cannot scroll.
            if (somethingHappened)
            {
                this.InvalidateScrollPanel();
                e.Handled = true;
            }
        }

        #endregion //OnMouseWheel
        #endregion //Overrides

        #region Event Handlers
        /// <summary>
        /// Walks visual parents from obj up to the first PivotCellBaseControl. It returns null when
        /// obj is null or no ancestor is a cell control.
        /// </summary>
        private static PivotCellBaseControl GetCellFromSource(DependencyObject obj)
        {
            while (obj != null && !(obj is PivotCellBaseControl))
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            return obj as PivotCellBaseControl;
        }

        /// <summary>
        /// Returns the nearest ancestor that is a PivotScrollPanel but not a PivotCellsPanel. The
        /// loop keeps climbing past any PivotCellsPanel. It returns null when none is found.
        /// </summary>
        private static PivotScrollPanel GetScrollPanelFromSource(DependencyObject obj)
        {
            while ((obj != null && !(obj is PivotScrollPanel)) || obj is PivotCellsPanel)
            {
                obj = VisualTreeHelper.GetParent(obj);
            }
            return obj as PivotScrollPanel;
        }

        private void ArrangeLayout()
        {
            // when we change the datasource always reset the activecell and selection.
            this.ActiveCell = null;
            // The selection is always cleared, even when there is no result to rebuild. The old
            // rows and columns would not match a new layout.
            this.SelectionSettings.SelectedCells.Clear();
            this.SelectionSettings.SelectedRows.Clear();
            this.SelectionSettings.SelectedColumns.Clear();

            // Without a data source or result, only the clearing above takes place.
            if (this.DataSource == null || this.DataSource.Result == null)
            {
                return;
            }

            if (this.GridPanel != null)
            {
                // The old cells are unregistered and the panel is invalidated before the layout is
                // rebuilt from the current result. LayoutLoaded is raised after every rebuild, not
                // only the first one.
                this.GridPanel.UnregisterCells();
                this.GridPanel.InvalidateMeasure();
                this.GridLayout.InitializeLayout();
                this.OnLayoutLoaded();
            }
        }

        private void VerticalScrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            if (this._gridPanel != null)
            {
                // Each scroll step re-measures the grid panel.
                this._gridPanel.InvalidateMeasure();
            }
        }

        private void HorizontalScrollbar_Scroll(object sender, ScrollEventArgs e)
        {
            if (this._gridPanel != null)
            {
                this._gridPanel.InvalidateMeasure();
            }
        }

        private void PivotGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ending the drag comes first: the drag type is cleared, capture is released and the
            // timer is stopped, whether or not a click follows.
            this._dragSelectType = PivotDragSelectType.None;
            this.ReleaseMouseCapture();
            this._isDragging = false;
            this._isMouseCaptured = false;

            if (this._selectRowsCellsTimer != null)
            {
                this._selectRowsCellsTimer.Stop();
            }

            // A click is raised only when the release is over the same cell that was pressed.
            // Dragging off the cell cancels the click. After a double click _mouseDownCell is
            // null, so no click follows it.
            if (this._mouseDownCell != null)
            {
                PivotCellBaseControl ctrl = GetCellFromSource(e.OriginalSource as DependencyObject);
                if (ctrl != null && ctrl.Cell == this._mouseDownCell)
                {
                    this._mouseDownCell.OnCellClick();
                }

                this._mouseDownCell = null;
            }
        }

        private void PivotGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bool isDoubleClick = false;

            // Counted in DateTime ticks of 100 nanoseconds, so the 4,000,000-tick window below is
            // 0.4 seconds. A second press on the same cell 3,000,000 ticks after the first is a
            // double click; at 5,000,000 it is a new single press.
            long currentTime = DateTime.Now.Ticks;
            // The drag threshold is measured from this point, in grid coordinates.
            this._initialDraggingPosition = e.GetPosition(this);
            PivotCellBaseControl ctrl = GetCellFromSource(e.OriginalSource as DependencyObject);
            if (ctrl != null && ctrl.Cell != null)
            {
                if (((currentTime - this._doubleClickTimeStamp) <= 4000000) &&
                    ctrl.Cell == this._doubleClickCell)
                {
                    isDoubleClick = true;
                }
                // The time is updated on every press on a cell, including the press that completed
                // a double click.
                this._doubleClickTimeStamp = DateTime.Now.Ticks;

                PivotGridCellBase cell = ctrl.Cell;

                if (isDoubleClick)
                {
                    if (cell != null)
                    {
                        ctrl.Cell.OnCellDoubleClick();
                    }
                    // Both fields are cleared so that a third quick press starts over as a single
                    // press, and the release raises no click.
                    this._doubleClickCell = this._mouseDownCell = null;
                    return;
                }

                if (cell != null && !IsColumnResizing)
                {
                    // The cell decides whether the press starts a drag selection and of which
                    // kind.
                    _dragSelectType = ctrl.Cell.OnCellMouseDown(e);
                    if (_dragSelectType != PivotDragSelectType.None)
                    {
                        // Capture is taken only for drags, so the pointer can leave the grid and
                        // still feed OnMouseMove and the auto-scroll timer. It covers the grid's
                        // subtree, so over the grid the events still come from the cell under
                        // the pointer, which drag selection and the click on release need.
                        _isMouseCaptured = Mouse.Capture(this, CaptureMode.SubTree);
                    }
                    // The same cell becomes both the double-click candidate and the click
                    // candidate.
                    this._doubleClickCell = this._mouseDownCell = ctrl.Cell;
                }
                else if (cell != null && IsColumnResizing)
                {
                    // During a column resize, only the double-click candidate is recorded: no drag
                    // starts and no click follows.
                    this._doubleClickCell = ctrl.Cell;
                }

            }
            else
            {
                // A press outside any cell clears both candidates, so the next press on a cell
                // cannot count as a double click.
                this._doubleClickCell = this._mouseDownCell = null;
            }
        }

        private void PivotGrid_KeyDown(object sender, KeyEventArgs e)
        {
            int targetRowIndex;
            if (e.Handled)
            {
                return;
            }
            if (this.ActiveCell != null)
            {
                // The active cell handles the key first. Paging below runs only if it did not.
                e.Handled = this.ActiveCell.HandleKeyDown(e.Key, e.PlatformKeyCode);
            }
            if (!e.Handled)
            {
                switch (e.Key)
                { 
                    case Key.PageUp:
                        if (this.GridLayout != null && this.GridLayout.VisibleRowsCount > 0)
                        {
                            // Keeps the active cell's column index in its row, or uses the first
                            // visible column when nothing is active. The same index is then used
                            // in the target row.
                            int position = this.ActiveCell != null ? ((PivotDataRow)this.ActiveCell.Row).Cells.IndexOf(this.ActiveCell as PivotCell) : this.GridLayout.VisibleColumnStartIndex ;
                            int activeRowIndex =  this.ActiveCell != null ? this.DataRows.IndexOf((PivotDataRow)this.ActiveCell.Row) : this.GridLayout.VisibleRowStartIndex;
                            // PageUp moves up one visible page less one row, clamped at the first
                            // row. With the active row at 30 and 10 visible rows, the target is
                            // row 21; from row 5 it is row 0. The cell is aligned to the top.
                            targetRowIndex = activeRowIndex - this.GridLayout.VisibleRowsCount + 1;
                            if (targetRowIndex < 0)
                            {
                                targetRowIndex = 0;
                            }
                            PivotDataRow row = this.DataRows[targetRowIndex];
                            if (row  != null && row.Cells.Count > 0)
                            {
                                // Paging acts like keyboard navigation: it selects, focuses and
                                // scrolls the new cell into view.
                                this.SetActiveCell(row.Cells[position], PivotCellAlignment.Top, PivotInvokeAction.Keyboard, true, true, true);
                            }
                        }
                        break;
                    case Key.PageDown:
                        if (this.GridLayout != null && this.GridLayout.VisibleRowsCount > 0)
                        {
                            int position = this.ActiveCell != null ? ((PivotDataRow)this.ActiveCell.Row).Cells.IndexOf(this.ActiveCell as PivotCell) : this.GridLayout.VisibleColumnStartIndex ;
                            int activeRowIndex =  this.ActiveCell != null ? this.DataRows.IndexOf((PivotDataRow)this.ActiveCell.Row) : this.GridLayout.VisibleRowStartIndex;
                            // PageDown moves the same distance downward, clamped at the last row.
                            // From row 30 with 10 visible rows the target is row 39; with 35 rows
                            // it is row 34. The cell is aligned to the bottom.
                            targetRowIndex = activeRowIndex + this.GridLayout.VisibleRowsCount - 1;
                            if (targetRowIndex >= this.DataRows.Count)
                            {
                                targetRowIndex = this.DataRows.Count - 1;
                            }
                            PivotDataRow row = this.DataRows[targetRowIndex];
                            if (row != null && row.Cells.Count > 0)
                            {
                                this.SetActiveCell(row.Cells[position], PivotCellAlignment.Bottom, PivotInvokeAction.Keyboard, true, true, true);
                            }
                        }
                        break;

                }
            }
        }

        private void SelectRowsCellsTimer_Tick(object sender, EventArgs e)
        {
            Rect layoutRect = Rect.Empty;
            Panel panel;
            // A column drag targets the column header panel, a row drag the row header panel, and
            // a cell drag the data rows panel. With no drag type the tick does nothing.
            switch (this._dragSelectType)
            {
                case PivotDragSelectType.Column:
                    panel = this.GridPanel.ColumnsHeaderPanel;
                    break;
                case PivotDragSelectType.Row:
                    panel = this.GridPanel.RowsHeaderPanel;
                    break;
                case PivotDragSelectType.Cell:
                    panel = this.GridPanel.DataRowsPanel;
                    break;
                default:
                    return;
            }
            try
            {
                // The panel's origin is moved into root coordinates so it can be compared with
                // _mousePosition, which is also root-relative.
                GeneralTransform ts = panel.TransformToVisual(Infragistics.PlatformProxy.GetRootVisual(panel));
                Point p = ts.Transform(new Point(0, 0));

                // When the panel is clipped, the clip bounds give the visible size; otherwise the
                // layout slot does. Only the size is kept, because X and Y are then replaced by
                // the transformed origin.
                Geometry geom = LayoutInformation.GetLayoutClip(panel);
                if (geom == null)
                {
                    layoutRect = LayoutInformation.GetLayoutSlot(panel);
                }
                else
                {
                    layoutRect = geom.Bounds;
                }

                layoutRect.X = p.X;
                layoutRect.Y = p.Y;

            }
            catch (ArgumentException)
            {
            }
            // If the transform threw ArgumentException, the rect is still Empty and the timer
            // stops.
            if(layoutRect.IsEmpty)
            {
                this._selectRowsCellsTimer.Stop();
                return;
            }
            // do not take the bottom and right edges
            var top = layoutRect.Y;
            // The clamp keeps the hit-test point one unit inside the bottom and right edges. With
            // bottom 400, a pointer at Y 450 is tested at 399, and a pointer at Y 50 above a top
            // of 100 is tested at 100.
            var bottom = layoutRect.Bottom;
            var left = layoutRect.X;
            var right = layoutRect.Right;

            var newY = this._mousePosition.Y;
            if (newY < top)
            {
                newY = top;
            }
            else if (newY >= bottom)
            {
                newY = bottom-1;
            }

            var newX = this._mousePosition.X;
            if (newX < left)
            {
                newX = left;
            }
            else if (newX >= right)
            {
                newX = right-1;
            }

            // Horizontal auto-scroll applies only to cell and column drags. A row drag moves only
            // vertically.
            if (_dragSelectType == PivotDragSelectType.Cell ||
                _dragSelectType == PivotDragSelectType.Column)
            {
                if (this._horizontalScrollbar != null)
                {
                    if (this._mousePosition.X < left)
                    {
                        // Each tick scrolls by a fixed 1 unit, not by SmallChange, so holding the
                        // pointer further outside the panel does not scroll faster.
                        this._horizontalScrollbar.Value -= 1;
                    }
                    else if (this._mousePosition.X > right)
                    {
                        this._horizontalScrollbar.Value += 1;
                    }
                }
            }

            // Vertical auto-scroll applies to every drag type.
            if (this._verticalScrollbar != null)
            {
                if (this._mousePosition.Y < top)
                {
                    this._verticalScrollbar.Value -= 1;
                        
                }
                else if (this._mousePosition.Y > bottom)
                {
                    this._verticalScrollbar.Value += 1;
                }
            }

            PivotCellBaseControl cell = null;
            // Hit-tests the panel at the clamped point and takes the first cell control in the
            // returned sequence. The scroll change above is applied in a later layout pass.
            IEnumerable<UIElement> el = VisualTreeHelper.FindElementsInHostCoordinates(new Point(newX, newY), panel);
            foreach (UIElement o in el)
            {
                cell = o as PivotCellBaseControl;
                if (cell != null)
                {
                    break;
                }
            }

            if (cell != null && cell.Cell != null)
            {
                if (_dragSelectType == PivotDragSelectType.Cell)
                {
                    // Row and column drags select one row or column per step (span 1), taken from
                    // the cell under the clamped point.
                    this.SelectCell(cell.Cell as PivotCell, PivotInvokeAction.MouseMove);
                }
                else if (_dragSelectType == PivotDragSelectType.Row)
                {
                    this.SelectRow(((PivotCellBase)cell.Cell).Row as PivotDataRow, PivotInvokeAction.MouseMove, 1);
                }
                else
                {
                    this.SelectColumn(((PivotCellBase)cell.Cell).Column as PivotDataColumn, PivotInvokeAction.MouseMove, 1);
                }
            }
        }

        /// <summary>
        /// Returns true when the pointer is outside every panel that belongs to the current drag,
        /// including when it is over no scroll panel at all (null). A column drag stays put over
        /// the column headers or data rows, a row drag over the row headers or data rows, and a
        /// cell drag only over the data rows.
        /// </summary>
        private bool HasToStartTimer(PivotScrollPanel panel)
        {
            if (_dragSelectType == PivotDragSelectType.Column &&
                !(panel is PivotColumnsPanel) && !(panel is PivotDataRowsPanel))
            {
                return true;
            }
            if (_dragSelectType == PivotDragSelectType.Row &&
                !(panel is PivotRowsPanel) && !(panel is PivotDataRowsPanel))
            {
                return true;
            }
            if (_dragSelectType == PivotDragSelectType.Cell &&
                !(panel is PivotDataRowsPanel) )
            {
                return true;
            }
            return false;
        }

        private void SelectShiftRows(PivotSelectedRowsCollection selectedRows, PivotDataRow row, int span)
        {
            // The anchor is PivotItem, or the last selected row when PivotItem is null. The caller
            // guarantees at least one row is selected.
            PivotDataRow previousRow = selectedRows.PivotItem ?? selectedRows[selectedRows.Count - 1];
            int rowStart = this.DataRows.IndexOf(previousRow);
            int rowEnd = this.DataRows.IndexOf(row);

            // Rows from the previous Shift range are removed. While doing so, rowStart is pushed
            // to the farthest removed row on the anchor's side away from the target. For example,
            // with anchor 5 and earlier Shift rows 2–4, clicking row 8 makes the new range 2–8.
            if (selectedRows.PivotItem != null)
            {
                var count = selectedRows.ShiftSelectedItems.Count;

                for (int iIndex = count - 1; iIndex >= 0; iIndex--)
                {
                    var prow = selectedRows.ShiftSelectedItems[iIndex];
                    int rowIndex = selectedRows.IndexOf(prow);
                    selectedRows.InternalRemoveItemSilently(rowIndex);
                    if (rowEnd > rowStart)
                    {
                        if (prow.Index < rowStart)
                        {
                            rowStart = prow.Index;
                        }
                    }
                    else if (rowEnd < rowStart)
                    {
                        if (prow.Index > rowStart)
                        {
                            rowStart = prow.Index;
                        }
                    }
                }
            }

            if (rowStart < rowEnd)
            {
                // Moving downward, the end is pushed by span-1 so all rows under the clicked
                // header are included. Start 2, end 5 and span 3 select rows 2–7.
                rowEnd += span - 1;
                for (int iRowIndex = rowStart; iRowIndex <= rowEnd; iRowIndex++)
                {
                    PivotDataRow r = this.DataRows[iRowIndex];
                    if (r != null && r.AllowSelection)
                    {
                        selectedRows.SelectItem(r, true);
                    }
                }
            }
            else
            {
                // Shift on the anchor row itself selects its whole span downward when it fits.
                // With row 4, span 3 and 10 rows, rowStart becomes 6 and rows 6, 5 and 4 are
                // selected. With row 9 and span 3 it does not fit, so only row 9 is selected.
                if (rowStart == rowEnd)
                {
                    if (rowStart + span <= this.DataRows.Count)
                    {
                        rowStart += span - 1;
                    }
                }
                // Moving upward, the loop goes from the start down to the clicked row, and the
                // span is not added. Only rows that allow selection are added.
                for (int iRowIndex = rowStart; iRowIndex >= rowEnd; iRowIndex--)
                {
                    PivotDataRow r = this.DataRows[iRowIndex];
                    if (r != null && r.AllowSelection)
                    {
                        selectedRows.SelectItem(r, true);
                    }
                }
            }
        }

        private void SelectShiftColumns(PivotSelectedColumnsCollection selectedColumns, PivotDataColumn column, int span)
        {
            // The column form of SelectShiftRows with the same anchor, removal and span rules. It
            // skips only null columns, because columns have no AllowSelection check.
            PivotDataColumn previousColumn = selectedColumns.PivotItem ?? selectedColumns[selectedColumns.Count - 1];
            int columnStart = this.DataColumns.IndexOf(previousColumn);
            int columnEnd = this.DataColumns.IndexOf(column);

            if (selectedColumns.PivotItem != null)
            {
                var count = selectedColumns.ShiftSelectedItems.Count;

                for (int iIndex = count - 1; iIndex >= 0; iIndex--)
                {
                    var pColumn = selectedColumns.ShiftSelectedItems[iIndex];
                    int colIndex = selectedColumns.IndexOf(pColumn);
                    selectedColumns.InternalRemoveItemSilently(colIndex);
                    if (columnEnd > columnStart)
                    {
                        if (pColumn.Index < columnStart)
                        {
                            columnStart = pColumn.Index;
                        }
                    }
                    else if (columnEnd < columnStart)
                    {
                        if (pColumn.Index > columnStart)
                        {
                            columnStart = pColumn.Index;
                        }
                    }
                }
            }

            if (columnStart < columnEnd)
            {
                // Moving right, the end is pushed by span-1. Start 1, end 4 and span 2 select
                // columns 1–5.
                columnEnd += span - 1;
                for (int iColumnIndex = columnStart; iColumnIndex <= columnEnd; iColumnIndex++)
                {
                    PivotDataColumn dataColumn = this.DataColumns[iColumnIndex];
                    if (dataColumn != null)
                    {
                        selectedColumns.SelectItem(dataColumn, true);
                    }
                }
            }
            else
            {
                // Shift on the anchor column takes its whole span when it fits within DataColumns.
                // The loop then walks down to the anchor.
                if (columnStart == columnEnd)
                {
                    if (columnStart + span <= this.DataColumns.Count)
                    {
                        columnStart += span - 1;
                    }
                }
                for (int iColumnIndex = columnStart; iColumnIndex >= columnEnd; iColumnIndex--)
                {
                    PivotDataColumn dataColumn = this.DataColumns[iColumnIndex];
                    if (dataColumn != null)
                    {
                        selectedColumns.SelectItem(dataColumn, true);
                    }
                }
            }
        }

        private void SelectRangeRow(PivotDataRow row, int span, ref PivotSelectedRowsCollection selectedRows,bool shiftKey)
        {
            // A span of more than one forces the Shift flag on for every added row, the same as
            // the Shift path. A single row keeps the caller's flag.
            bool shift = (span > 1) ? true : shiftKey;
            // The index comes from GridLayout.Rows, the same collection DataRows returns. With
            // index 4 and span 3, rows 4, 5 and 6 are selected.
            int index = this.GridLayout.Rows.IndexOf(row);
            int end = index + span;
            index++;

            selectedRows.SelectItem(row, shift);

            for (; index < end; index++)
            {
                PivotDataRow r = this.GridLayout.Rows[index];
                selectedRows.SelectItem(r, shift);
            }
        }

        private void SelectRangeColumn(PivotDataColumn dataColumn, int span, ref PivotSelectedColumnsCollection selectedColumns, bool shiftKey)
        {
            // The same as SelectRangeRow, for GridLayout.Columns. Column 2 with span 2 selects
            // columns 2 and 3.
            bool shift = (span > 1) ? true : shiftKey;
            int index = this.GridLayout.Columns.IndexOf(dataColumn);
            int end = index + span;
            index++;

            selectedColumns.SelectItem(dataColumn, shift);

            for (; index < end; index++)
            {
                PivotDataColumn dc = this.GridLayout.Columns[index];
                selectedColumns.SelectItem(dc, shift);
            }
        }

        private void XamPivotGrid_LayoutUpdated(object sender, EventArgs e)
        {
            if (!this._isTemplateApplied)
            {
                if (DataSource != null)
                {
                    DataSource.ChangesSuppressed = true;
                }
                this.ApplyTemplate();
                if (DataSource != null)
                {
                    DataSource.ChangesSuppressed = false;
                }
            }
            LayoutUpdated -= XamPivotGrid_LayoutUpdated;

            this._layoutUpdated = true;
            if (this.DataSource != null)
            {
                // Data sources set before this point load their schema here. Later ones are loaded
                // by DataSourceChanged.
                this.DataSource.LoadSchemaAsync();
            }
        }

        private void HeaderAreaSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }
        #endregion // Event Handlers

        #region Fields
        /// <summary>
        /// Identifies the <see cref="AllowCompactLayout"/>
        /// </summary>
        /// <seealso cref="AllowCompactLayout"/>
        /// <seealso cref="AllowCompactLayout"/>
        public static readonly DependencyProperty AllowCompactLayoutProperty = DependencyProperty.Register("AllowCompactLayout", typeof(bool), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(AllowCompactLayoutChanged)));


        /// <summary>
        /// Identifies the <see cref="CellStyle"/>
        /// </summary>
        /// <seealso cref="CellStyle"/>
        /// <seealso cref="CellStyle"/>
        public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register("CellStyle", typeof(Style), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(CellStyleChanged)));



        /// <summary>
        /// Identifies the <see cref="DataSource"/> property
        /// </summary>
        /// <seealso cref="DataSource"/>
        /// <seealso cref="DataSource"/>
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register("DataSource", typeof(IOlapViewModel), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(DataSourceChanged)));

        /// <summary>
        /// Identifies the <see cref="ColumnHeaderStyle"/>
        /// </summary>
        /// <seealso cref="ColumnHeaderStyle"/>
        /// <seealso cref="ColumnHeaderStyle"/>
        public static readonly DependencyProperty ColumnHeaderStyleProperty = DependencyProperty.Register("ColumnHeaderStyle", typeof(Style), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(ColumnHeaderStyleChanged)));

        /// <summary>
        /// Identifies the <see cref="ParentInFront"/>
        /// </summary>
        /// <seealso cref="ParentInFront"/>
        /// <seealso cref="ParentInFront"/>
        public static readonly DependencyProperty ParentInFrontProperty = DependencyProperty.Register("ParentInFront", typeof(bool), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(ParentInFrontChanged)));

        /// <summary>
        /// Returns the pivot part that the element represents
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static PivotPartType GetPivotPartType(DependencyObject obj)
        {
            // Reads the attached PivotPartType value. Unset elements return PivotPartType.None,
            // the registered default.
            return (PivotPartType)obj.GetValue(PivotPartTypeProperty);
        }

        /// <summary>
        /// Sets the pivot part that the element represents
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetPivotPartType(DependencyObject obj, PivotPartType value)
        {
            obj.SetValue(PivotPartTypeProperty, value);
        }

        private static void OnPivotPartTypeChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            XamPivotGrid pivotGrid = target as XamPivotGrid;
            if (pivotGrid == null)
            {
                return;
            }
            pivotGrid.OnPivotPartTypeChanged(target as UIElement, e.OldValue, e.NewValue);
        }

        /// <summary>
        /// Called when the PivotPartType attached property of the grid has changed.
        /// </summary>
        /// <param name="element">The element whose value changed.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="newValue">The new value.</param>
        protected virtual void OnPivotPartTypeChanged(UIElement element, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Identifies the PivotPartType attached property
        /// </summary>
        /// <seealso cref="GetPivotPartType"/>
        /// <seealso cref="SetPivotPartType"/>
        public static readonly DependencyProperty PivotPartTypeProperty = DependencyProperty.RegisterAttached("PivotPartType", typeof(PivotPartType), typeof(XamPivotGrid), new PropertyMetadata(PivotPartType.None, new PropertyChangedCallback(OnPivotPartTypeChanged)));


        /// <summary>
        /// Identifies the <see cref="RowHover"/>
        /// </summary>
        /// <seealso cref="RowHover"/>
        /// <seealso cref="RowHover"/>
        public static readonly DependencyProperty RowHoverProperty = DependencyProperty.Register("RowHover", typeof(PivotRowHoverType), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(RowHoverChanged)));

        /// <summary>
        /// Identifies the <see cref="RowHeaderStyle"/>
        /// </summary>
        /// <seealso cref="RowHeaderStyle"/>
        /// <seealso cref="RowHeaderStyle"/>
        public static readonly DependencyProperty RowHeaderStyleProperty = DependencyProperty.Register("RowHeaderStyle", typeof(Style), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(RowHeaderStyleChanged)));


        /// <summary>
        /// Identifies the <see cref="TotalRowStyle"/>
        /// </summary>
        /// <seealso cref="TotalRowStyle"/>
        /// <seealso cref="TotalRowStyle"/>
        public static readonly DependencyProperty TotalRowStyleProperty = DependencyProperty.Register("TotalRowStyle", typeof(Style), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(TotalRowStyleChanged)));


        /// <summary>
        /// Identifies the <see cref="TotalColumnStyle"/>
        /// </summary>
        /// <seealso cref="TotalColumnStyle"/>
        /// <seealso cref="TotalColumnStyle"/>
        public static readonly DependencyProperty TotalColumnStyleProperty = DependencyProperty.Register("TotalColumnStyle", typeof(Style), typeof(XamPivotGrid), new PropertyMetadata(new PropertyChangedCallback(TotalColumnStyleChanged)));
        #endregion //Fields

        #region Properties
        #region Internal
        /// <summary>
        /// Gets / sets the active cell of the <see cref="XamPivotGrid"/>
        /// </summary>
        public PivotCellBase ActiveCell
        {
            get
            {
                return this._activeCell;
            }
            set
            {
                // Assignment from code never changes the selection, but it does set focus, scroll
                // the cell into view and raise the changing and changed events. A cancelled
                // ActiveCellChanging keeps the old cell.
                this.SetActiveCell(value, PivotCellAlignment.NotSet, PivotInvokeAction.Code, true, true, true);
            }
        }

        /// <summary>
        /// Gets / sets whether compact layouts will be used when displaying a multi layout view.
        /// </summary>
        /// <remarks>
        /// <para class="note">
        /// <b>Important</b>: All scrolling and virtualization is managed by the grid
        /// and it is the grid that is hosted in the <see cref="XamPivotGrid"/> thus showing all of the
        /// data. Therefore you should not embed a scroll viewer inside of a pivot grid because that
        /// would just show the grid and its contents without any scroll bars.
        /// </para>
        /// </remarks>
        public bool AllowCompactLayout
        {
            get
            {
                return (bool)this.GetValue(AllowCompactLayoutProperty);
            }

            set
            {
                this.SetValue(AllowCompactLayoutProperty, value);
            }
        }

        /// <summary>
        /// A compact-layout change rebuilds the layout only when a result exists, and the rebuild
        /// clears the active cell and all selections. The virtual hook runs either way.
        /// </summary>
        private static void AllowCompactLayoutChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;

            if (pivotGrid.DataSource != null && pivotGrid.DataSource.Result != null)
            {
                pivotGrid.ArrangeLayout();
            }

            pivotGrid.OnAllowCompactLayoutChanged((bool)e.NewValue, (bool)e.OldValue);
        }

        /// <summary>
        /// Called when the <see cref="AllowCompactLayout"/> property is changed.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        protected virtual void OnAllowCompactLayoutChanged(bool newValue, bool oldValue)
        {
            this.OnPropertyChanged("AllowCompactLayout");
        }

        /// <summary>
        /// Gets / sets the style to use for the cells.
        /// </summary>
        public Style CellStyle
        {
            get
            {
                return (Style)this.GetValue(CellStyleProperty);
            }

            set
            {
                this.SetValue(CellStyleProperty, value);
            }
        }

        private static void CellStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Style changes only re-measure the panel and notify PropertyChanged; they do not
            // rebuild the layout.
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;
            pivotGrid.InvalidateScrollPanel();
            pivotGrid.OnPropertyChanged("CellStyle");
        }

        /// <summary>
        /// Gets / sets the <see cref="PivotColumnResizingSettings"/> which determine how this xampivotgrid handles the resizing of columns with the splitter.
        /// </summary>
        public PivotColumnResizingSettings ColumnResizingSettings
        {
            get
            {
                // Created on first read. Grid is assigned on every read, so an instance passed to
                // the setter gets its back-reference the next time it is read.
                if (this._columnResizingSettings == null)
                {
                    this._columnResizingSettings = new PivotColumnResizingSettings();
                }
                this._columnResizingSettings.Grid = this;
                return this._columnResizingSettings;
            }
            set
            {
                // Assigning the same instance again raises no PropertyChanged.
                if (value != this._columnResizingSettings)
                {
                    this._columnResizingSettings = value;
                    this.OnPropertyChanged("ColumnResizingSettings");
                }
            }
        }

        /// <summary>
        /// Gets / sets the <see cref="ColumnsAreaSettings"/> of the columns drop area.
        /// </summary>
        public ColumnsAreaSettings ColumnsAreaSettings
        {
            get
            {
                if (this._columnsAreaSettings == null)
                {
                    this._columnsAreaSettings = new ColumnsAreaSettings();
                }
                // As with the other settings getters, Grid is set again on each read.
                this._columnsAreaSettings.Grid = this;
                return this._columnsAreaSettings;
            }
            set
            {
                if (this._columnsAreaSettings != value)
                {
                    this._columnsAreaSettings = value;
                    this.OnPropertyChanged("ColumnsAreaSettings");
                }
            }
        }

        /// <summary>
        /// Retrieves the data rows from the grid layout.
        /// </summary>
        public PivotDataRowCollection DataRows
        {
            get
            {
                // The same collection as GridLayout.Rows, which the selection helpers use for
                // their indexes.
                return this.GridLayout.Rows;
            }
        }
        /// <summary>
        /// Retrieves the data columns from the grid layout.
        /// </summary>
        public PivotDataColumnCollection DataColumns
        {
            get
            {
                return this.GridLayout.Columns;
            }
        }

        /// <summary>
        /// Gets / sets the datasource for the <see cref="XamPivotGrid"/>
        /// </summary>
        public IOlapViewModel DataSource
        {
            get
            {
                return (IOlapViewModel)this.GetValue(DataSourceProperty);
            }
            set
            {
                this.SetValue(DataSourceProperty, value);
            }
        }

        private static void DataSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamPivotGrid grid = obj as XamPivotGrid;
            IOlapViewModel newVM = e.NewValue as IOlapViewModel;
            IOlapViewModel oldVM = e.OldValue as IOlapViewModel;

            if (grid != null && oldVM != null)
            {
                oldVM.ResultChanged -= grid.DataSourceResultChanged;
            }
            if (grid != null && newVM != null)
            {
                // Two-way, so the grid's ParentInFront follows the view model and changes made on
                // the grid go back to it.
                Binding binding = new Binding("ParentInFront");
                binding.Mode = BindingMode.TwoWay;
                binding.Source = newVM;
                grid.SetBinding(XamPivotGrid.ParentInFrontProperty, binding);

                grid.OnDataSourceChanged(newVM);

                newVM.ResultChanged += grid.DataSourceResultChanged;
                if (grid._layoutUpdated)
                {
                    newVM.LoadSchemaAsync();
                }
            }
        }

        private void DataSourceResultChanged(object sender, AsyncCompletedEventArgs e)
        {
            IOlapViewModel s = sender as IOlapViewModel;
            if (s != null && s.Result != null)
            {
                this.GridLayout.Result = s.Result;
                this.ArrangeLayout();
            }
        }

        /// <summary>
        /// Called when the data source has changed.
        /// </summary>
        /// <param name="viewModel">The new viewmodel for the grid.</param>
        protected virtual void OnDataSourceChanged(IOlapViewModel viewModel)
        {
        }

        /// <summary>
        /// Gets / sets the <see cref="FiltersAreaSettings"/> of the filters drop area.
        /// </summary>
        public FiltersAreaSettings FiltersAreaSettings
        {
            get
            {
                if (this._filtersAreaSettings == null)
                {
                    this._filtersAreaSettings = new FiltersAreaSettings();
                }
                // Grid is set again on every read, as with the other settings.
                this._filtersAreaSettings.Grid = this;
                return this._filtersAreaSettings;
            }
            set
            {
                if (this._filtersAreaSettings != value)
                {
                    this._filtersAreaSettings = value;
                    this.OnPropertyChanged("FiltersAreaSettings");
                }
            }
        }

        /// <summary>
        /// Retrieves the grid layout
        /// </summary>
        public PivotGridLayout GridLayout { get; private set; }
        /// <summary>
        /// Gets / sets the style to use for the column headers.
        /// </summary>
        public Style ColumnHeaderStyle
        {
            get
            {
                return (Style)this.GetValue(ColumnHeaderStyleProperty);
            }

            set
            {
                this.SetValue(ColumnHeaderStyleProperty, value);
            }
        }

        private static void ColumnHeaderStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;
            pivotGrid.InvalidateScrollPanel();
            pivotGrid.OnPropertyChanged("ColumnHeaderStyle");
        }

        /// <summary>
        /// Gets / sets the <see cref="MeasuresAreaSettings"/> of the measures drop area.
        /// </summary>
        public MeasuresAreaSettings MeasuresAreaSettings
        {
            get
            {
                if (this._measuresAreaSettings == null)
                {
                    this._measuresAreaSettings = new MeasuresAreaSettings();
                }
                // Grid is set again on every read, as with the other settings.
                this._measuresAreaSettings.Grid = this;
                return this._measuresAreaSettings;
            }
            set
            {
                if (this._measuresAreaSettings != value)
                {
                    this._measuresAreaSettings = value;
                    this.OnPropertyChanged("MeasuresAreaSettings");
                }
            }
        }

        /// <summary>
        /// Gets / sets whether the layout of the filters, columns and rows is displayed behind or in front of
        /// of the actual pivot grid that shows the data.
        /// </summary>
        public bool ParentInFront
        {
            get
            {
                return (bool)this.GetValue(ParentInFrontProperty);
            }

            set
            {
                this.SetValue(ParentInFrontProperty, value);
            }
        }

        private static void ParentInFrontChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;
            // Forwards the change to the virtual hook, which raises PropertyChanged.
            pivotGrid.OnParentInFrontChanged((bool)e.NewValue, (bool)e.OldValue);
        }

        /// <summary>
        /// Called when the <see cref="ParentInFront"/> property has changed.
        /// </summary>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        protected virtual void OnParentInFrontChanged(bool newValue, bool oldValue)
        {
            this.OnPropertyChanged("ParentInFront");
        }

        /// <summary>
        /// Gets / sets the <see cref="RowsAreaSettings"/> of the rows drop area.
        /// </summary>
        public RowsAreaSettings RowsAreaSettings
        {
            get
            {
                // Unlike the other settings getters, this one also subscribes the grid to the
                // settings' PropertyChanged the first time it creates the object.
                if (this._rowsAreaSettings == null)
                {
                    this._rowsAreaSettings = new RowsAreaSettings();
                    this._rowsAreaSettings.PropertyChanged += this.HeaderAreaSettings_PropertyChanged;
                }
                this._rowsAreaSettings.Grid = this;
                return this._rowsAreaSettings;
            }
            set
            {
                if (this._rowsAreaSettings != value)
                {
                    // The setter moves the PropertyChanged subscription from the old settings to
                    // the new ones, so changes keep being forwarded without leaving a handler on
                    // the replaced object.
                    if (this._rowsAreaSettings != null)
                    {
                        this._rowsAreaSettings.PropertyChanged -= this.HeaderAreaSettings_PropertyChanged;
                    }
                    this._rowsAreaSettings = value;
                    if (this._rowsAreaSettings != null)
                    {
                        this._rowsAreaSettings.PropertyChanged += this.HeaderAreaSettings_PropertyChanged;
                    }
                    this.OnPropertyChanged("RowsAreaSettings");
                }
            }
        }


        /// <summary>
        /// Gets / sets the <see cref="PivotSelectionSettings"/> which determine what type of the selection the xampivotgrid has. 
        /// </summary>
        public PivotSelectionSettings SelectionSettings
        {
            get
            {
                // Created on first read. The Select* methods reach the shared selected cells, rows
                // and columns through this getter.
                if (this._selectionSettings == null)
                {
                    this._selectionSettings = new PivotSelectionSettings();
                }
                this._selectionSettings.Grid = this;
                return this._selectionSettings;
            }
            set
            {
                if (value != this._selectionSettings)
                {
                    this._selectionSettings = value;
                    this.OnPropertyChanged("SelectionSettings");
                }
            }
        }


        /// <summary>
        /// Gets / sets the <see cref="PivotRowHoverType"/> of the rows when the mouse is over them. 
        /// </summary>
        public PivotRowHoverType RowHover
        {
            get
            {
                return (PivotRowHoverType)this.GetValue(RowHoverProperty);
            }

            set
            {
                this.SetValue(RowHoverProperty, value);
            }
        }


        private static void RowHoverChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Gets / sets the style to use for the Row headers.
        /// </summary>
        public Style RowHeaderStyle
        {
            get
            {
                return (Style)this.GetValue(RowHeaderStyleProperty);
            }

            set
            {
                this.SetValue(RowHeaderStyleProperty, value);
            }
        }


        private static void RowHeaderStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A row header style change re-measures the panel and raises PropertyChanged.
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;
            pivotGrid.InvalidateScrollPanel();
            pivotGrid.OnPropertyChanged("RowHeaderStyle");
        }

        /// <summary>
        /// Gets / sets the style of the total row.
        /// </summary>
        public Style TotalRowStyle
        {
            get
            {
                return (Style)this.GetValue(TotalRowStyleProperty);
            }

            set
            {
                this.SetValue(TotalRowStyleProperty, value);
            }
        }


        private static void TotalRowStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A total row style change re-measures the panel and raises PropertyChanged.
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;
            pivotGrid.InvalidateScrollPanel();
            pivotGrid.OnPropertyChanged("TotalRowStyle");
        }

        /// <summary>
        /// Gets / sets the total column style.
        /// </summary>
        public Style TotalColumnStyle
        {
            get
            {
                return (Style)this.GetValue(TotalColumnStyleProperty);
            }

            set
            {
                this.SetValue(TotalColumnStyleProperty, value);
            }
        }

        private static void TotalColumnStyleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // A total column style change re-measures the panel and raises PropertyChanged.
            XamPivotGrid pivotGrid = (XamPivotGrid)obj;
            pivotGrid.InvalidateScrollPanel();
            pivotGrid.OnPropertyChanged("TotalColumnStyle");
        }

        /// <summary>
        ///  Gets / sets the <see cref="PivotSortingSettings"/> which determine whether the sorting is enabled for the xampivotgrid. 
        /// </summary>
        public PivotSortingSettings SortingSettings
        {
            get
            {
                if (this._sortingSettings == null)
                {
                    // Created on first read, with Grid set again on every read.
                    this._sortingSettings = new PivotSortingSettings();
                }
                this._sortingSettings.Grid = this;
                return this._sortingSettings;
            }
            set
            {
                if (value != this._sortingSettings)
                {
                    this._sortingSettings = value;
                    this.OnPropertyChanged("SortingSettings");
                }
            }
        }

        /// <summary>
        /// Retrieves the drop area for filters.
        /// </summary>
        public FiltersFieldDropAreaControl FiltersDropControl
        {
            get
            {
                return this._filtersDropArea;
            }
        }

        /// <summary>
        /// Retrieves the drop area for Rows.
        /// </summary>
        public RowsFieldDropAreaControl RowsDropControl
        {
            get
            {
                return this._rowsDropArea;
            }
        }

        /// <summary>
        /// Retrieves the drop area for Columns.
        /// </summary>
        public ColumnsFieldDropAreaControl ColumnsDropControl
        {
            get
            {
                return this._columnsDropArea;
            }
        }

        /// <summary>
        /// Retrieves the drop area for measures.
        /// </summary>
        public MeasuresFieldDropAreaControl MeasuresDropControl
        {
            get
            {
                return this._measuresDropArea;
            }
        }

        /// <summary>
        ///  Retrieves the gridpanel. 
        /// </summary>
        internal PivotGridPanel GridPanel
        {
            get
            {
                // Null before OnApplyTemplate, or when the template has no MainLayout part.
                return this._gridPanel;
            }
        }

        /// <summary>
        /// Returns if <see cref="XamPivotGrid"/> is resizing.
        /// </summary>
        protected internal bool IsColumnResizing { get; set; }

        /// <summary>
        /// Returns the cell which is hovered.
        /// </summary>
        protected internal PivotGridCellBase MouseOverCell
        {
            get
            {
                // The hovered cell kept by OnMouseMove and OnMouseLeave. It is null when the
                // pointer is over no cell.
                return this._mouseOverCell;
            }
        }
        #endregion //Internal

        #region Protected
        
        /// <summary>
        /// Returns <see cref="System.Windows.Controls.Primitives.ScrollBar"/> which is responsible for the vertical scrolling
        /// </summary>
        protected virtual ScrollBar VerticalScrollBar
        {
            get
            {
                // Null until the template supplies a VerticalScrollBar part.
                return _verticalScrollbar;
            }
        }
        /// <summary>
        /// Returns <see cref="System.Windows.Controls.Primitives.ScrollBar"/> which is responsible for the horizontal scrolling
        /// </summary>
        protected virtual ScrollBar HorizontalScrollBar
        {
            get
            {
                // Null until the template supplies a HorizontalScrollBar part.
                return _horizontalScrollbar;
            }
        }
        #endregion //Protected
        #endregion //Properties

        #region Events

        #region SelectedCellsCollectionChanged
        private EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> _selectedCellsCollectionChanged;
        /// <summary>
        /// Triggered when the selection of cells was changed.
        /// </summary>
        public event EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> SelectedCellsCollectionChanged
        {
            add
            {
                // Adds the handler without a lock. It builds the combined delegate from the value
                // it read and stores it with CompareExchange only if the field still holds that
                // value. If another thread changed the field in between, the loop retries with the
                // new value. Every event below uses this same pattern.
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> currentHandler = _selectedCellsCollectionChanged;

                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> newHandler = (EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange< EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>>>(ref _selectedCellsCollectionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                // Removal uses the same compare-and-retry loop, with Delegate.Remove in place of
                // Combine.
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> currentHandler = _selectedCellsCollectionChanged;
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>> newHandler = (EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange< EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>>>(ref _selectedCellsCollectionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="SelectedCellsCollectionChanged"/> event.
        /// </summary>
        /// <param name="previouslySelectedCells">An IList of selected cell objects in the grid before they were changed.</param>
        /// <param name="newSelectedCells">An IList of selected cell objects that represents the new selection.</param>
        protected internal virtual void OnSelectedCellsCollectionChanged(PivotSelectedCellsCollection previouslySelectedCells, PivotSelectedCellsCollection newSelectedCells)
        {
            // With no handlers nothing is compared. Otherwise the event is raised only when
            // membership differs: a different count, or an old item missing from the new set with
            // equal counts. Old {A,B} and new {B,A} raise nothing; old {A,B} and new {A,C} raise
            // the event.
            if (this._selectedCellsCollectionChanged != null)
            {
                Boolean changed = false;

                if (previouslySelectedCells.Count != newSelectedCells.Count)
                {
                    changed = true;
                }
                else
                {
                    if (previouslySelectedCells.Any(cell => !newSelectedCells.Contains(cell)))
                    {
                        changed = true;
                    }
                }

                if (changed)
                {
                    this._selectedCellsCollectionChanged(this, new PivotSelectionCollectionChangedEventArgs<PivotSelectedCellsCollection>()
                    {
                        NewSelectedItems = newSelectedCells,
                        PreviouslySelectedItems = previouslySelectedCells
                    });
                }
            }
        }
        #endregion //SelectedCellsCollectionChanged

        #region SelectedRowsCollectionChanged
        private EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> _selectedRowsCollectionChanged;
        /// <summary>
        /// Triggered when the selection of rows was changed.
        /// </summary>
        public event EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> SelectedRowsCollectionChanged
        {
            add
            {
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> currentHandler = _selectedRowsCollectionChanged;

                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> newHandler = (EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _selectedRowsCollectionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> currentHandler = _selectedRowsCollectionChanged;

                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>> newHandler = (EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _selectedRowsCollectionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="SelectedRowsCollectionChanged"/> event.
        /// </summary>
        /// <param name="previouslySelectedRows">An IList of selected row objects in the grid before they were changed.</param>
        /// <param name="newSelectedRows">An IList of selected row objects that represents the new selection.</param>
        protected internal virtual void OnSelectedRowsCollectionChanged(PivotSelectedRowsCollection previouslySelectedRows, PivotSelectedRowsCollection newSelectedRows)
        {
            // Rows use the same membership test: a count difference, or an old row missing from
            // the new collection.
            if (this._selectedRowsCollectionChanged != null)
            {
                Boolean changed = false;

                if (previouslySelectedRows.Count != newSelectedRows.Count)
                {
                    changed = true;
                }
                else
                {
                    if (previouslySelectedRows.Any(row => !newSelectedRows.Contains(row)))
                    {
                        changed = true;
                    }
                }

                if (changed)
                {
                    this._selectedRowsCollectionChanged(this, new PivotSelectionCollectionChangedEventArgs<PivotSelectedRowsCollection>()
                    {
                        NewSelectedItems = newSelectedRows,
                        PreviouslySelectedItems = previouslySelectedRows
                    });
                }
            }
        }
        #endregion //SelectedRowsCollectionChanged

        #region SelectedColumnsCollectionChanged
        private EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> _selectedColumnsCollectionChanged;
        /// <summary>
        /// Triggered when the selection of columns was changed.
        /// </summary>
        public event EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> SelectedColumnsCollectionChanged
        {
            add
            {
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> currentHandler = _selectedColumnsCollectionChanged;

                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> newHandler = (EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _selectedColumnsCollectionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> currentHandler = _selectedColumnsCollectionChanged;

                EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>> newHandler = (EventHandler<PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(ref _selectedColumnsCollectionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }

        /// <summary>
        /// Fires the <see cref="SelectedColumnsCollectionChanged"/> event.
        /// </summary>
        /// <param name="previouslySelectedColumns">An IList of selected column objects in the grid before they were changed.</param>
        /// <param name="newSelectedColumns">An IList of selected columns objects that represents the new selection.</param>
        protected internal virtual void OnSelectedColumnsCollectionChanged(PivotSelectedColumnsCollection previouslySelectedColumns, PivotSelectedColumnsCollection newSelectedColumns)
        {
            // Columns use the same membership test as cells and rows.
            if (this._selectedColumnsCollectionChanged != null)
            {
                Boolean changed = false;

                if (previouslySelectedColumns.Count != newSelectedColumns.Count)
                {
                    changed = true;
                }
                else
                {
                    if (previouslySelectedColumns.Any(dataColumn => !newSelectedColumns.Contains(dataColumn)))
                    {
                        changed = true;
                    }
                }

                if (changed)
                {
                    this._selectedColumnsCollectionChanged(this, new PivotSelectionCollectionChangedEventArgs<PivotSelectedColumnsCollection>()
                    {
                        NewSelectedItems = newSelectedColumns,
                        PreviouslySelectedItems = previouslySelectedColumns
                    });
                }
            }
        }
        #endregion //SelectedColumnsCollectionChanged

        #region ActiveCellChanging
        private EventHandler<PivotActiveCellChangingEventArgs> _activeCellChanging;

        /// <summary>
        /// Triggered when active cell is going to change.
        /// </summary>
        public event EventHandler<PivotActiveCellChangingEventArgs> ActiveCellChanging
        {
            add
            {
                EventHandler<PivotActiveCellChangingEventArgs> currentHandler = this._activeCellChanging;
                EventHandler<PivotActiveCellChangingEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotActiveCellChangingEventArgs> newHandler = (EventHandler<PivotActiveCellChangingEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotActiveCellChangingEventArgs>>(ref this._activeCellChanging, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotActiveCellChangingEventArgs> currentHandler = this._activeCellChanging;
                EventHandler<PivotActiveCellChangingEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotActiveCellChangingEventArgs> newHandler = (EventHandler<PivotActiveCellChangingEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotActiveCellChangingEventArgs>>(ref this._activeCellChanging, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }

        /// <summary>
        /// Fires the <see cref="ActiveCellChanging"/> event.
        /// </summary>
        /// <param name="e">.</param>
        protected internal virtual void OnActiveCellChanging(PivotActiveCellChangingEventArgs e)
        {
            // Handlers get the caller's args object, so a Cancel set here is seen by
            // SetActiveCell.
            if (this._activeCellChanging != null)
            {
                this._activeCellChanging(this, e);
            }
        }

        #endregion //ActiveCellChanging

        #region ActiveCellChanged
        private EventHandler<EventArgs> _activeCellChanged;

        /// <summary>
        /// Triggered when active cell has changed.
        /// </summary>
        public event EventHandler<EventArgs> ActiveCellChanged
        {
            add
            {
                EventHandler<EventArgs> currentHandler = this._activeCellChanged;
                EventHandler<EventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._activeCellChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<EventArgs> currentHandler = this._activeCellChanged;
                EventHandler<EventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._activeCellChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }

        /// <summary>
        /// Fires the <see cref="ActiveCellChanged"/> event.
        /// </summary>
        protected internal virtual void OnActiveCellChanged()
        {
            if (this._activeCellChanged != null)
            {
                // Raised with EventArgs.Empty; handlers read the new cell from ActiveCell.
                this._activeCellChanged(this, EventArgs.Empty);
            }
        }

        #endregion //ActiveCellChanged

        #region AxisExpansionChanging
        private EventHandler<PivotCancellableAxisEventArgs> _axisExpansionChanging;
        /// <summary>
        /// Triggered when a header cell is going to expand or collapse.
        /// </summary>
        public event EventHandler<PivotCancellableAxisEventArgs> AxisExpansionChanging
        {
            add
            {
                EventHandler<PivotCancellableAxisEventArgs> currentHandler = this._axisExpansionChanging;
                EventHandler<PivotCancellableAxisEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCancellableAxisEventArgs> newHandler = (EventHandler<PivotCancellableAxisEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCancellableAxisEventArgs>>(ref this._axisExpansionChanging, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotCancellableAxisEventArgs> currentHandler = this._axisExpansionChanging;
                EventHandler<PivotCancellableAxisEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCancellableAxisEventArgs> newHandler = (EventHandler<PivotCancellableAxisEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCancellableAxisEventArgs>>(ref this._axisExpansionChanging, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="AxisExpansionChanging"/> event.
        /// </summary>
        /// <param name="cell">Header cell whose expansion state is about to change.</param>
        protected internal virtual bool OnAxisExpansionChanging(PivotHeaderCell cell)
        {
            // Returns the handlers' Cancel flag, or false when there are no handlers, so expansion
            // goes ahead unless a handler cancels it.
            if (this._axisExpansionChanging != null)
            {
                PivotCancellableAxisEventArgs e = new PivotCancellableAxisEventArgs();
                e.HeaderCell = cell;
                this._axisExpansionChanging(this, e);
                return e.Cancel;
            }
            return false;
        }

        #endregion //AxisExpansionChanging

        #region AxisExpansionChanged
        private EventHandler<PivotAxisExpansionChangedEventArgs> _axisExpansionChanged;
        /// <summary>
        /// Triggered when a header cell's expansion state has changed.
        /// </summary>
        public event EventHandler<PivotAxisExpansionChangedEventArgs> AxisExpansionChanged
        {
            add
            {
                EventHandler<PivotAxisExpansionChangedEventArgs> currentHandler = this._axisExpansionChanged;
                EventHandler<PivotAxisExpansionChangedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotAxisExpansionChangedEventArgs> newHandler = (EventHandler<PivotAxisExpansionChangedEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotAxisExpansionChangedEventArgs>>(ref this._axisExpansionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotAxisExpansionChangedEventArgs> currentHandler = this._axisExpansionChanged;
                EventHandler<PivotAxisExpansionChangedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotAxisExpansionChangedEventArgs> newHandler = (EventHandler<PivotAxisExpansionChangedEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotAxisExpansionChangedEventArgs>>(ref this._axisExpansionChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="AxisExpansionChanged"/> event.
        /// </summary>
        /// <param name="cell">Header cell.</param>
        protected internal virtual void OnAxisExpansionChanged(PivotHeaderCell cell)
        {
            if (this._axisExpansionChanged != null)
            {
                // A new args object carries the header cell whose expansion changed.
                this._axisExpansionChanged(this, new PivotAxisExpansionChangedEventArgs() { HeaderCell = cell });
            }
        }
        #endregion //AxisExpansionChanged

        #region CellControlAttached
        private EventHandler<PivotCellControlAttachedEventArgs> _cellControlAttached;

        /// <summary>
        /// Triggered when a cell is attached to the UI Control
        /// </summary>
        public event EventHandler<PivotCellControlAttachedEventArgs> CellControlAttached
        {
            add
            {
                EventHandler<PivotCellControlAttachedEventArgs> currentHandler = this._cellControlAttached;
                EventHandler<PivotCellControlAttachedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCellControlAttachedEventArgs> newHandler = (EventHandler<PivotCellControlAttachedEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCellControlAttachedEventArgs>>(ref this._cellControlAttached, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotCellControlAttachedEventArgs> currentHandler = this._cellControlAttached;
                EventHandler<PivotCellControlAttachedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCellControlAttachedEventArgs> newHandler = (EventHandler<PivotCellControlAttachedEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCellControlAttachedEventArgs>>(ref this._cellControlAttached, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="CellControlAttached"/> event.
        /// </summary>
        /// <param name="cell">The cell.</param>
        protected internal virtual bool OnCellControlAttached(PivotCell cell)
        {
            // Returns the IsDirty flag the handlers set, and false when there are no handlers.
            if (this._cellControlAttached != null)
            {
                PivotCellControlAttachedEventArgs e = new PivotCellControlAttachedEventArgs();
                e.Cell = cell;
                this._cellControlAttached(this, e);
                return e.IsDirty;
            }
            return false;
        }

        #endregion //CellControlAttached

        #region CellClicked
        private EventHandler<PivotCellClickedEventArgs> _cellClicked;

        /// <summary>
        /// Triggered when a cell is clicked
        /// </summary>
        public event EventHandler<PivotCellClickedEventArgs> CellClicked
        {
            add
            {
                EventHandler<PivotCellClickedEventArgs> currentHandler = this._cellClicked;
                EventHandler<PivotCellClickedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCellClickedEventArgs> newHandler = (EventHandler<PivotCellClickedEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCellClickedEventArgs>>(ref this._cellClicked, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotCellClickedEventArgs> currentHandler = this._cellClicked;
                EventHandler<PivotCellClickedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCellClickedEventArgs> newHandler = (EventHandler<PivotCellClickedEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCellClickedEventArgs>>(ref this._cellClicked, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="CellClicked"/> event.
        /// </summary>
        /// <param name="cell">The cell.</param>
        protected internal virtual void OnCellClicked(PivotCell cell)
        {
            if (this._cellClicked != null)
            {
                // Each raise gets new args holding the clicked cell.
                this._cellClicked(this, new PivotCellClickedEventArgs() { Cell = cell });
            }
        }
        #endregion //CellClicked

        #region CellDoubleClicked
        private EventHandler<PivotCellClickedEventArgs> _cellDoubleClicked;

        /// <summary>
        /// Triggered when a cell is double clicked
        /// </summary>
        public event EventHandler<PivotCellClickedEventArgs> CellDoubleClicked
        {
            add
            {
                EventHandler<PivotCellClickedEventArgs> currentHandler = this._cellDoubleClicked;
                EventHandler<PivotCellClickedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCellClickedEventArgs> newHandler = (EventHandler<PivotCellClickedEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCellClickedEventArgs>>(ref this._cellDoubleClicked, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotCellClickedEventArgs> currentHandler = this._cellDoubleClicked;
                EventHandler<PivotCellClickedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCellClickedEventArgs> newHandler = (EventHandler<PivotCellClickedEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCellClickedEventArgs>>(ref this._cellDoubleClicked, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="CellDoubleClicked"/> event.
        /// </summary>
        /// <param name="cell">Double clicked cell.</param>
        protected internal virtual void OnCellDoubleClicked(PivotCell cell)
        {
            if (this._cellDoubleClicked != null)
            {
                // Each raise gets new args holding the double-clicked cell.
                this._cellDoubleClicked(this, new PivotCellClickedEventArgs() { Cell = cell });
            }
        }
        #endregion //CellDoubleClicked

        #region ColumnSorting
        private EventHandler<PivotSortingCancellableEventArgs> _columnSorting;
        /// <summary>
        /// Triggered when a column is going to be sorted.
        /// </summary>
        public event EventHandler<PivotSortingCancellableEventArgs> ColumnSorting
        {
            add
            {
                EventHandler<PivotSortingCancellableEventArgs> currentHandler = this._columnSorting;
                EventHandler<PivotSortingCancellableEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSortingCancellableEventArgs> newHandler = (EventHandler<PivotSortingCancellableEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotSortingCancellableEventArgs>>(ref this._columnSorting, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotSortingCancellableEventArgs> currentHandler = this._columnSorting;
                EventHandler<PivotSortingCancellableEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSortingCancellableEventArgs> newHandler = (EventHandler<PivotSortingCancellableEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotSortingCancellableEventArgs>>(ref this._columnSorting, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="ColumnSorting"/> event.
        /// </summary>
        /// <param name="sortedColumn">Data column to be sorted.</param>
        /// <param name="sortDirection">New sorting direction.</param>
        protected internal virtual bool OnColumnSorting(PivotDataColumn sortedColumn, PivotSortDirection sortDirection)
        {
            // The args carry the column's current IsSorted as the previous direction, next to the
            // requested one. The handlers' Cancel is returned, and false when there are none.
            if (this._columnSorting != null)
            {
                PivotSortingCancellableEventArgs e = new PivotSortingCancellableEventArgs();
                e.Column = sortedColumn;
                e.NewSortDirection = sortDirection;
                e.PreviousSortDirection = sortedColumn.IsSorted;
                this._columnSorting(this, e);
                return e.Cancel;
            }
            return false;
        }

        #endregion //ColumnSorting

        #region ColumnSorted
        private EventHandler<PivotSortedColumnEventArgs> _columnSorted;
        /// <summary>
        /// Triggered when a column has been sorted.
        /// </summary>
        public event EventHandler<PivotSortedColumnEventArgs> ColumnSorted
        {
            add
            {
                EventHandler<PivotSortedColumnEventArgs> currentHandler = this._columnSorted;
                EventHandler<PivotSortedColumnEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSortedColumnEventArgs> newHandler = (EventHandler<PivotSortedColumnEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotSortedColumnEventArgs>>(ref this._columnSorted, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotSortedColumnEventArgs> currentHandler = this._columnSorted;
                EventHandler<PivotSortedColumnEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotSortedColumnEventArgs> newHandler = (EventHandler<PivotSortedColumnEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotSortedColumnEventArgs>>(ref this._columnSorted, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="ColumnSorted"/> event.
        /// </summary>
        /// <param name="sortedColumn">Sorted data column.</param>
        /// <param name="sortDirection">Sorting direction before sorting.</param>
        protected internal virtual void OnColumnSorted(PivotDataColumn sortedColumn, PivotSortDirection sortDirection)
        {
            if (this._columnSorted != null)
            {
                // The args carry the direction the caller passes as the direction before sorting.
                this._columnSorted(this, new PivotSortedColumnEventArgs() { Column = sortedColumn, PreviousSortDirection = sortDirection });
            }
        }

        #endregion //ColumnSorted

        #region ColumnResizing
        private EventHandler<PivotCancellableColumnResizingEventArgs> _columnResizing;
        /// <summary>
        /// Triggered when a column is going to be resized.
        /// </summary>
        public event EventHandler<PivotCancellableColumnResizingEventArgs> ColumnResizing
        {
            add
            {
                EventHandler<PivotCancellableColumnResizingEventArgs> currentHandler = this._columnResizing;
                EventHandler<PivotCancellableColumnResizingEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCancellableColumnResizingEventArgs> newHandler = (EventHandler<PivotCancellableColumnResizingEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCancellableColumnResizingEventArgs>>(ref this._columnResizing, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotCancellableColumnResizingEventArgs> currentHandler = this._columnResizing;
                EventHandler<PivotCancellableColumnResizingEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotCancellableColumnResizingEventArgs> newHandler = (EventHandler<PivotCancellableColumnResizingEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotCancellableColumnResizingEventArgs>>(ref this._columnResizing, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="ColumnResizing"/> event.
        /// </summary>
        /// <param name="columns">Columns which to be resized.</param>
        /// <param name="newWidth">New column width.</param>
        protected internal virtual bool OnColumnResizing(Collection<PivotColumnBase> columns, double newWidth)
        {
            // Returns the handlers' Cancel flag, and false when there are no handlers.
            if (this._columnResizing != null)
            {
                PivotCancellableColumnResizingEventArgs e = new PivotCancellableColumnResizingEventArgs();
                e.Columns = columns;
                e.Width = newWidth;
                this._columnResizing(this, e);
                return e.Cancel;
            }
            return false;
        }

        #endregion //ColumnResizing

        #region ColumnResized
        private EventHandler<PivotColumnResizedEventArgs> _columnResized;

        /// <summary>
        /// Triggered when a column has been resized
        /// </summary>
        public event EventHandler<PivotColumnResizedEventArgs> ColumnResized
        {
            add
            {
                EventHandler<PivotColumnResizedEventArgs> currentHandler = this._columnResized;
                EventHandler<PivotColumnResizedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotColumnResizedEventArgs> newHandler = (EventHandler<PivotColumnResizedEventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotColumnResizedEventArgs>>(ref this._columnResized, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<PivotColumnResizedEventArgs> currentHandler = this._columnResized;
                EventHandler<PivotColumnResizedEventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<PivotColumnResizedEventArgs> newHandler = (EventHandler<PivotColumnResizedEventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<PivotColumnResizedEventArgs>>(ref this._columnResized, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }


        /// <summary>
        /// Fires the <see cref="ColumnResized"/> event.
        /// </summary>
        /// <param name="columns">Column which have been resized.</param>
        protected internal virtual void OnColumnResized(Collection<PivotColumnBase> columns)
        {
            if (this._columnResized != null)
            {
                // The columns are copied into a new list wrapped read-only, so handlers cannot
                // change the caller's collection and later changes to it do not reach them.
                this._columnResized(this, new PivotColumnResizedEventArgs() { Columns = new ReadOnlyCollection<PivotColumnBase>(new List<PivotColumnBase>(columns)) });
            }
        }

        #endregion //ColumnResized

        #region LayoutLoaded

        private EventHandler<EventArgs> _layoutLoaded;
        /// <summary>
        /// Fires when the control is done rendering its initial layout
        /// </summary>
        public event EventHandler<EventArgs> LayoutLoaded
        {
            add
            {
                EventHandler<EventArgs> currentHandler = this._layoutLoaded;
                EventHandler<EventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._layoutLoaded, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                EventHandler<EventArgs> currentHandler = this._layoutLoaded;
                EventHandler<EventArgs> expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    EventHandler<EventArgs> newHandler = (EventHandler<EventArgs>)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this._layoutLoaded, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }

        /// <summary>
        /// Raises the LayoutLoaded event
        /// </summary>
        protected internal virtual void OnLayoutLoaded()
        {
            if (this._layoutLoaded != null)
            {
                // A new EventArgs is created on every raise; the event fires after each layout
                // rebuild.
                this._layoutLoaded(this, new EventArgs());
            }
        }
        #endregion //LayoutLoaded


        /// <summary>
        /// Called from Dispose method.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposes the selection settings only if they were created; nothing else is released
            // here.
            if (this._selectionSettings != null)
            {
                this._selectionSettings.Dispose();
            }
        }

        ///<summary>
        /// Free resources.
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to run a finalizer for this object, since disposal has already
            // run.
            GC.SuppressFinalize(this);
        }


        #endregion //Events

        /// <summary>
        /// Gets value of <see cref="VerticalScrollBar"/>.
        /// </summary>
        ScrollBar IPivotScrollInfo.VerticalScrollBar
        {
            // The explicit interface members return the virtual properties, so a subclass override
            // of VerticalScrollBar or HorizontalScrollBar is what interface callers see.
            get { return VerticalScrollBar; }
        }

        /// <summary>
        /// Gets value of <see cref="HorizontalScrollBar"/>.
        /// </summary>
        ScrollBar IPivotScrollInfo.HorizontalScrollBar
        {
            get { return HorizontalScrollBar; }
        }

        #region INotifyPropertyChanged Members


        private PropertyChangedEventHandler _propertyChanged;
        /// <summary>
        /// Fires when a property value of the grid has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler currentHandler = this._propertyChanged;
                PropertyChangedEventHandler expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Combine(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
            remove
            {
                PropertyChangedEventHandler currentHandler = this._propertyChanged;
                PropertyChangedEventHandler expectedHandler;
                do
                {
                    expectedHandler = currentHandler;
                    PropertyChangedEventHandler newHandler = (PropertyChangedEventHandler)Delegate.Remove(expectedHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this._propertyChanged, newHandler, expectedHandler);
                }
                while (currentHandler != expectedHandler);
            }
        }
        /// <summary>
        /// Raises the <see cref="E:PropertyChanged"/> event
        /// </summary>
        /// <param name="name">The name of the property that changed.</param>
        protected virtual void OnPropertyChanged(string name)
        {
            // Raised with the name the caller passes; no handlers means nothing happens.
            if (this._propertyChanged != null)
            {
                this._propertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        #region ICommandTarget Members

        /// <summary>
        /// Returns the parameter for the given command source: the data source for the pivot grid commands, otherwise null.
        /// </summary>
        /// <param name="source">Command source we're returning the parameter for.</param>
        protected virtual object GetParameter(CommandSource source)
        {
            // The six pivot command types get the current DataSource as their parameter, and any
            // other command gets null. This list matches SupportsCommand, so a command added to
            // one should be added to the other.
            if (source.Command is NeedChangeSourceCommand ||
                source.Command is RefreshGridCommand ||
                source.Command is LoadCubesCommand ||
                source.Command is PivotGridCommand ||
                source.Command is PivotChangedCommand ||
                source.Command is RefreshGridImmediatelyCommand)
            {
                return DataSource;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns a Boolean indicating whether the grid supports command provided.
        /// </summary>
        protected virtual bool SupportsCommand(ICommand command)
        {
            // The same six command types the parameter method recognises.
            return command is NeedChangeSourceCommand ||
                    command is RefreshGridCommand ||
                    command is LoadCubesCommand ||
                    command is PivotGridCommand ||
                    command is PivotChangedCommand ||
                    command is RefreshGridImmediatelyCommand;
        }

        bool ICommandTarget.SupportsCommand(ICommand command)
        {
            // The explicit interface members forward to the protected virtuals so subclasses can
            // change which commands are supported.
            return this.SupportsCommand(command);
        }

        object ICommandTarget.GetParameter(CommandSource source)
        {
            return GetParameter(source);
        }
        #endregion

        #region IPivotStringSetting Members

        /// <summary>
        /// Gets / sets the <see cref="PivotStringSettings"/>.
        /// </summary>
        public PivotStringSettings StringSetting
        {
            get { return _setting; }
            // The value is replaced with no null check and no PropertyChanged.
            set { _setting = value; }
        }
        #endregion
    }
}
