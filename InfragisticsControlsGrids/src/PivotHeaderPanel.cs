using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Virtualizing header panel: only the headers that fit the visible dimension starting from the
    /// scroll bar value are measured and rendered, and spanning cells resize their rows and
    /// columns.
    /// </summary>
    public abstract class PivotHeaderPanel : PivotScrollPanel
    {
        #region Fields

        /// <summary>
        /// Cells already rendered in the current measure pass, so RenderFakeCells does not render
        /// them a second time.
        /// </summary>
        private readonly List<PivotHeaderCell> _alreadyRendered = new List<PivotHeaderCell>();

        /// <summary>
        /// The last measure header
        /// </summary>
        private readonly List<INotifyPropertyChanged> _lastMeasureHeader;

        /// <summary>
        /// The previous dimension
        /// </summary>
        private double _previousDimension;

        #endregion // Fields

        #region Constructor
        protected PivotHeaderPanel()
        {
            this.HeaderCells = new Collection<PivotHeaderCell>();
            this.RowOffset = new Dictionary<PivotRowBase, double>();
            this.ColumnOffset = new Dictionary<PivotColumnBase, double>();
            this.VisibleRows = new Collection<PivotRowBase>();
            this.VisibleColumns = new List<PivotColumnBase>();

            this._lastMeasureHeader = new List<INotifyPropertyChanged>();
        }
        #endregion // Constructor

        #region Properties
        #region Public Properties
        #region HeaderCells
        public Collection<PivotHeaderCell> HeaderCells { get; private set; }
        #endregion // HeaderCells
        #endregion // Public Properties
        #region Protected Properties
        #region PanelScrollBar
        /// <summary>
        /// Gets the panel horizontal scroll bar.
        /// </summary>
        /// <value>The panel horizontal scroll bar.</value>
        protected abstract ScrollBar PanelScrollBar { get; }
        #endregion // PanelScrollBar

        #region VisibleRows
        protected Collection<PivotRowBase> VisibleRows { get; set; }
        #endregion // VisibleRows

        #region VisibleColumns
        protected List<PivotColumnBase> VisibleColumns { get; set; }
        #endregion // VisibleColumns
        #region IsReverseMeasure
        /// <summary>
        /// Gets or sets a value indicating whether this instance is reverse column measure.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is reverse column measure; otherwise, <c>false</c>.
        /// </value>
        protected abstract bool IsReverseMeasure { get; set; }
        #endregion // IsReverseMeasure

        #region ReverseAxisStartInxed
        /// <summary>
        /// Gets or sets the reverse axis start inxed.
        /// </summary>
        /// <value>The reverse axis start inxed.</value>
        protected abstract int ReverseAxisStartInxed { get; set; }
        #endregion // ReverseAxisStartInxed

        #region AxisHeaderCellProvider
        /// <summary>
        /// Gets the axis header cell provider.
        /// </summary>
        /// <value>The axis header cell provider.</value>
        protected abstract AxisProvider AxisHeaderCellProvider { get; }
        #endregion // AxisHeaderCellProvider

        #region OverrideScrollMax
        /// <summary>
        /// Gets or sets the override scroll max.
        /// </summary>
        /// <value>The override scroll max.</value>
        protected abstract double OverrideScrollMax { get; set; }
        #endregion

        #region VisibleHeaderDemension
        /// <summary>
        /// Gets or sets the visible header demension.
        /// </summary>
        /// <value>The visible header demension.</value>
        protected abstract double VisibleHeaderDemension { get; set; }
        #endregion // VisibleHeaderDemension

        #region Rows
        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>The rows.</value>
        protected abstract PivotRowBaseCollection PrivateRows { get; }
        #endregion // Rows

        #region Columns
        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        protected abstract PivotColumnBaseCollection PrivateColumns { get; }
        #endregion // Columns

        #region ColumnOffset
        /// <summary>
        /// Gets or sets the column offset.
        /// </summary>
        /// <value>The column offset.</value>
        protected Dictionary<PivotColumnBase, double> ColumnOffset { get; private set; }
        #endregion // ColumnOffset

        #region RowOffset
        /// <summary>
        /// Gets or sets the row offset.
        /// </summary>
        /// <value>The row offset.</value>
        protected Dictionary<PivotRowBase, double> RowOffset { get; set; }
        #endregion // RowOffset
        #endregion // Protected Properties
        #endregion // Properties

        #region Events

        /// <summary>
        /// Occurs when the panel scroll bar value has changed.
        /// </summary>
        public event EventHandler<EventArgs> ScrollValueChanged;
        #endregion // Events

        #region Methods
        #region Public Methods
        #region ReleaseCells
        /// <summary>
        /// Releases the cells.
        /// </summary>
        public override void ReleaseCells()
        {
            if (this.HeaderCells != null)
            {
                foreach (var cell in this.HeaderCells)
                    this.ReleaseCell(cell);

                this.HeaderCells.Clear();
            }
        }
        #endregion // ReleaseCells
        #endregion // Public Methods
        #region Protected Methods
        #region RenderCell
        /// <summary>
        /// Renders the cell.
        /// </summary>
        /// <param name="headerCell">The header cell.</param>
        protected Size RenderCell(PivotHeaderCell headerCell)
        {
            // NOTE: Disable inheritance for column spaned column by specifiy its width manually.
            var columnSpan = (headerCell is PivotColumnHeaderCell) ? (headerCell as PivotColumnHeaderCell).RealColumnSpan : headerCell.ColumnSpan;
            // Row cells use RealRowSpan and column cells use RealColumnSpan; any other cell uses
            // its plain span.
            var rowSpan = (headerCell is PivotRowHeaderCell) ? (headerCell as PivotRowHeaderCell).RealRowSpan : headerCell.RowSpan;

            var availableWidth = double.PositiveInfinity;
            var availableHeight = double.PositiveInfinity;

            var estimateColumnWidth = true;
            var estimateColumnHeight = true;

            // A single-span cell with a user-set width or height is measured at that size and does
            // not resize its axis; infinity lets the content choose.
            if (headerCell.Column.IsColumnWidthSetFrom && columnSpan == 1)
            {
                availableWidth = headerCell.Column.ColumnWidth;
                estimateColumnWidth = false;
            }

            if (headerCell.Row.IsHeightSetFromUser && rowSpan == 1)
            {
                availableHeight = headerCell.Row.Height;
                estimateColumnHeight = false;
            }

            var size = base.RenderCell(headerCell, availableWidth, availableHeight);

            if (estimateColumnWidth)
                this.EstimateWidths(headerCell, size);
            if (estimateColumnHeight)
                this.EstimateHeights(headerCell, size);

            // Returns the control's current DesiredSize, which may come from a second render
            // inside EstimateWidths.
            return headerCell.Control.DesiredSize;
        }
        #endregion // RenderCell

        #region ArrangeOverride
        /// <summary>
        /// When overridden in a derived class, arranges and sizes the content of a <see cref="T:System.Windows.UIElement" /> object.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>
        /// The actual size that is used after the element is arranged in layout.
        /// </returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // The base arrange parks recycled cells off screen first; the visible cells are
            // arranged after that.
            base.ArrangeOverride(finalSize);

            if (this.HeaderCells == null || this.HeaderCells.Count == 0)
                return finalSize;

            // The offset maps have to be built before ArrangeCell runs; a cell whose row or column
            // has no offset is hidden off screen.
            this.CreateColumnOffset();
            this.CreateRowOffset();
            this.CorrectFirstAxis(finalSize);

            double leftOffset, topOffset;

            this.EstimateOffsets(out leftOffset, out topOffset);
            this.ResetInvisibleAxis();

            foreach (var headerCell in this.HeaderCells)
            {
                if (headerCell.Control != null)
                {
                    this.ArrangeCell(headerCell, leftOffset, topOffset);
                    if (headerCell.IsFake)
                    {
                        // Fake cells are drawn behind the others, and cells spanning more rows sit
                        // lower in z-order.
                        Canvas.SetZIndex(headerCell.Control, -headerCell.RowSpan);
                    }
                    else
                    {
                        Canvas.SetZIndex(headerCell.Control, 0);
                    }
                }
            }

            // Reverse measure applies to one layout pass only and is reset after each arrange.
            this.IsReverseMeasure = false;

            return finalSize;
        }
        #endregion // ArrangeOverride

        #region MeasureOverride
        /// <summary>
        /// When overridden in a derived class, measures the size in layout required for child elements and determines a size for the <see cref="T:System.Windows.FrameworkElement" />-derived class.
        /// </summary>
        /// <param name="availableSize">The available size that parent elements can give to child elements.</param>
        /// <returns>
        /// The size that this element determines it needs during layout, based on its calculations of the allocated sizes for child elements.
        /// </returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            // An empty axis or zero space yields an empty size and leaves the current HeaderCells
            // as they are.
            var length = this.AxisHeaderCellProvider.GetAxisDemension();
            var availableDimension = this.DeterminateAvailableDimension(availableSize);

            if (length == 0 || availableDimension == 0)
            {
                return new Size(0, 0);
            }

            // Any change in the available dimension marks the stored scroll maximum as invalid
            // (-1), so it is computed again below.
            if (this._previousDimension != availableDimension)
            {
                this.OverrideScrollMax = -1;
            }

            this._previousDimension = availableDimension;

            var scrollBarValue = this.PanelScrollBar != null ? this.PanelScrollBar.Value : 0;
            var axisOffsetStart = (int)scrollBarValue;

            double sumDimenstion = 0;
            int shiftIndex;
            double cellDimension = 0;

            int renderedVisibleCellCount = 0;

            this._alreadyRendered.Clear();
            // Clamps the start so a scroll value past the end still renders the last header.
            if (axisOffsetStart >= length)
                axisOffsetStart = length - 1;

            // going from 0 to end of visible elements
            if (!this.IsReverseMeasure)
            {
                // Forward pass: renders headers from the scroll position until the space is filled
                // or the axis ends.
                for (shiftIndex = axisOffsetStart; sumDimenstion < availableDimension && shiftIndex < length; shiftIndex++)
                {
                    var headerCell = this.AxisHeaderCellProvider.GetCell(shiftIndex);
                    if (headerCell == null)
                        return new Size(0, 0);

                    var cellDesireSize = this.RenderCell(headerCell);
                    cellDimension = this.GetBiggerDimension(shiftIndex, cellDesireSize);

                    // process cell offset: only when scrollbar value is fractial and this is first visited cell
                    if (renderedVisibleCellCount == 0 && this.PanelScrollBar != null)
                    {
                        // Only the first visible cell can be partly scrolled out. Worked example:
                        // value 3.25 and a cell 40 high count as 40 * 0.75 = 30.
                        double offset = scrollBarValue - (int)this.PanelScrollBar.Value;

                        if (offset == 0)
                            sumDimenstion += cellDimension;
                        else
                        {
                            double proportionalOffset = cellDimension * (1 - offset);
                            sumDimenstion += proportionalOffset;
                        }
                    }
                    else
                        sumDimenstion += cellDimension;

                    this._alreadyRendered.Add(headerCell);
                    renderedVisibleCellCount++;
                }

                // setup start position for reverse render
                axisOffsetStart--;
            }
            else
                axisOffsetStart = this.ReverseAxisStartInxed;

            // if we have some free alovable space after measuring all from 0 to end, render also
            // commence from start up to find first and breake when find cell that doesn't fits into
            // avaliable space.
            if (Math.Round(sumDimenstion, 3) < Math.Round(availableDimension, 3))
            {
                cellDimension = 0;
                // Backward pass: fills space that is left over at the end by pulling in earlier
                // headers.
                for (shiftIndex = axisOffsetStart; sumDimenstion < availableDimension && shiftIndex > -1; shiftIndex--)
                {
                    var headerCell = this.AxisHeaderCellProvider.GetCell(shiftIndex);
                    var cellDesireSize = this.RenderCell(headerCell);
                    cellDimension = this.GetBiggerDimension(shiftIndex, cellDesireSize);

                    sumDimenstion += cellDimension;
                    this._alreadyRendered.Add(headerCell);
                    renderedVisibleCellCount++;
                }

                // get the free space of avaliable dimension
                var oversize = sumDimenstion - availableDimension;
                if (oversize >= 0 && cellDimension > 0 && this.PanelScrollBar != null)
                {
                    // after correction try to calculatei the scroll max
                    scrollBarValue = oversize / cellDimension + (shiftIndex + 1);
                    if (this.PanelScrollBar.Maximum < scrollBarValue)
                        this.PanelScrollBar.Maximum = scrollBarValue;

                    // The scroll value is not pushed while a column resize is in progress.
                    // ScrollValueChanged is raised with no null check, so a subscriber must exist
                    // whenever the value changes here.
                    if (this.PanelScrollBar.Value != scrollBarValue && this.Grid.IsColumnResizing == false)
                    {
                        this.PanelScrollBar.Value = scrollBarValue;
                        this.ScrollValueChanged(this, null);
                    }
                }
                else
                    if (oversize < 0 && this.PanelScrollBar != null &&
                        this.PanelScrollBar.Visibility == Visibility.Visible)
                    {
                        // if cells are smaller that available dimension,
                        // also for safe: scroll bar must be always visible
                        scrollBarValue = 0;
                        if (this.PanelScrollBar.Value != scrollBarValue && this.Grid.IsColumnResizing == false)
                        {
                            this.PanelScrollBar.Value = scrollBarValue;
                            this.ScrollValueChanged(this, null);
                        }
                    }
            }

            // The previous visible set is copied before HeaderCells is replaced, so cells that
            // drop out can be released.
            var previousVisibleCells = new List<PivotHeaderCell>(this.HeaderCells);

            // get the visible cells and render it
            this.HeaderCells = this.GetVisibleHeaderCells((int)scrollBarValue, renderedVisibleCellCount);
            this.RenderFakeCells(this.HeaderCells);

            // release all unused cell
            this.ThrowOutUnusedCells(previousVisibleCells);

            // OverrideScrollMax is necesarry for vertical scroll bar to calculate maximum value
            // it  works as flag -1 means non valid value
            if (this.OverrideScrollMax < 0 && !double.IsPositiveInfinity(availableDimension))
            {
                double sum = 0;
                double averageCellSize = 0;

                int headerLength = length - 1;

                // estimate header panel for row axis instead for the columns
                // let get visible cell from the bottom instead top as standard
                // we are using available space determinated in parrent

                // remove listeners
                foreach (var lastMeasureHeader in this._lastMeasureHeader)
                {
                    lastMeasureHeader.PropertyChanged -= this.Grid.GridPanel.HeaderCellPropertyChanged;
                }
                
                this._lastMeasureHeader.Clear();

                while (sum < availableDimension && headerLength >= 0)
                {
                    INotifyPropertyChanged axis;
                    var headerCell = this.AxisHeaderCellProvider.GetCell(headerLength);
                    var desireHeadereCellSize = this.RenderCell(headerCell);

                    averageCellSize = this.SetCellAxisAndMeasure(headerCell, headerLength, desireHeadereCellSize, out axis);
                    axis.PropertyChanged += this.Grid.GridPanel.HeaderCellPropertyChanged;
                    this._lastMeasureHeader.Add(axis);

                    sum += averageCellSize;
                    headerLength--;

                    // Cells measured only for this estimate are released at once, so they hold no
                    // controls.
                    if (!this.HeaderCells.Contains(headerCell))
                        this.ReleaseCell(headerCell);
                }

                // Steps back to the last index that was actually measured.
                headerLength++;

                double offSet = 0;
                if (averageCellSize != 0)
                    offSet = (sum - availableDimension) / averageCellSize;
                this.OverrideScrollMax = headerLength + offSet;

                this.VisibleHeaderDemension = availableDimension;
            }

            var measuredSize = this.EstimatePanelDesireSize();

            // scroll max value can't nagative!
            if (this.OverrideScrollMax < 0)
            {
                this.OverrideScrollMax = -1;
                this.VisibleHeaderDemension = this.DeterminateAvailableDimension(measuredSize);
            }

            // if desire column width is bigger than 
            if (measuredSize.Width > availableSize.Width)
                measuredSize.Width = availableSize.Width;

            // if desire row height is bigger than 
            if (measuredSize.Height > availableSize.Height)
                measuredSize.Height = availableSize.Height;

            return measuredSize;
        }
        #endregion  // MeasureOverride

        #region ResetVisibleAxis
        /// <summary>
        /// Resets the visible axis.
        /// </summary>
        /// <param name="startIndex">The start index.</param>
        protected virtual void ResetVisibleAxis(int startIndex)
        { }
        #endregion // ResetVisibleAxis

        #region RenderFakeCells
        protected virtual void RenderFakeCells(IEnumerable<PivotHeaderCell> cells)
        {
            // Cells that the visible set adds beyond those rendered in measure, such as fake
            // cells, still need a control and a size.
            foreach (var headerCell in cells)
                if (!this._alreadyRendered.Contains(headerCell))
                    this.RenderCell(headerCell);
        }
        #endregion

        #region ThrowOutUnusedCells
        /// <summary>
        /// Throws out unused cells.
        /// </summary>
        /// <param name="previousVisibleCells">The previous visible cells.</param>
        protected void ThrowOutUnusedCells(IEnumerable<PivotHeaderCell> previousVisibleCells)
        {
            // Only cells that still hold a control are released; cells without one have nothing to
            // recycle.
            foreach (var cell in previousVisibleCells)
                if (!this.HeaderCells.Contains(cell) && cell.Control != null)
                    this.ReleaseCell(cell);
        }
        #endregion // ThrowOutUnusedCells
        #region EstimateWidths

        /// <summary>
        /// Estimates the widths.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="cellSize">Size of the cell.</param>
        protected virtual void EstimateWidths(PivotHeaderCell cell, Size cellSize)
        {
            if (cell == null)
                return;

            var needsReDesire = false;
            var calculateRealTotalWidth = cell is PivotColumnHeaderCell;

            var totalIndexSpan = calculateRealTotalWidth ? ((PivotColumnHeaderCell)cell).RealColumnSpan : cell.ColumnSpan;

            if (totalIndexSpan > 1)
            {
                double totalWidth = 0;
                int index = this.PrivateColumns.IndexOf(cell.Column);
                // The span end uses ColumnSpan even for column cells, while the choice to enter
                // this branch uses RealColumnSpan.
                int countIndex = index + cell.ColumnSpan;

                // A panel with no scroll bar counts as not scrolled, as in MeasureOverride.
                double scrollOffset = this.PanelScrollBar != null ? this.PanelScrollBar.Value : 0;
                double fractialPart = 1 - (scrollOffset - (int)scrollOffset);

                // For a column cell that starts left of the scroll position, only the visible part
                // of the first column is counted.
                bool scrollValueLarger = calculateRealTotalWidth ? scrollOffset - index > 0 : false;
                if (scrollValueLarger)
                {
                    index = (int)scrollOffset;
                    totalWidth = this.PrivateColumns[index].ColumnWidth * fractialPart;
                    needsReDesire = this.PrivateColumns[index].IsColumnWidthSetFrom;

                    index++;
                }

                while (index < countIndex)
                {
                    totalWidth += this.PrivateColumns[index].ColumnWidth;
                    needsReDesire = needsReDesire || this.PrivateColumns[index].IsColumnWidthSetFrom;

                    index++;
                }

                // is decided to have all spaned column width with some local value
                // so neet to decide all split equal local value
                if (totalWidth == 0)
                {
                    if (needsReDesire || scrollValueLarger)
                        this.RenderCell(cell, totalWidth, cell.Row.Height);
                    else
                    {
                        index = this.PrivateColumns.IndexOf(cell.Column);
                        double average = cellSize.Width;
                        // When all spanned widths are zero, the desired width is split evenly.
                        // Worked example: 90 over 3 columns gives 30 each.
                        for (int i = countIndex - index; index < countIndex; index++)
                            this.PrivateColumns[index].ColumnWidth = average / i;
                    }
                }
                else
                    if (totalWidth < cellSize.Width)
                    {
                        if (needsReDesire || scrollValueLarger)
                            this.RenderCell(cell, totalWidth, cell.Row.Height);
                        else
                        {
                            index = this.PrivateColumns.IndexOf(cell.Column);
                            double diference = cellSize.Width - totalWidth;
                            for (; index < countIndex; index++)
                            {
                                var width = this.PrivateColumns[index].ColumnWidth;
                                // Grows each column in proportion to its share. Worked example:
                                // widths 20 and 60 with a need of 100 give a difference of 20, so
                                // 25 and 75.
                                this.PrivateColumns[index].ColumnWidth = width + width / totalWidth * diference;
                            }
                        }
                    }
            }
            else
            {
                // check is user witdh is setted byUser
                if (cell.Column.IsColumnWidthSetFrom)
                    this.RenderCell(cell, cell.Column.ColumnWidth, cell.Row.Height);
                else
                    if (cell.Column.ColumnWidth < cellSize.Width)
                        cell.Column.ColumnWidth = cellSize.Width;
            }
        }
        #endregion // EstimateWidths

        #region EstimateHeights

        /// <summary>
        /// Estimates the heights.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="cellSize">Size of the cell.</param>
        protected virtual void EstimateHeights(PivotHeaderCell cell, Size cellSize)
        {
            double oldSize = cell.Row.Height;

            // Heights only grow: rows already at least as tall as the cell are left alone.
            if (oldSize < cellSize.Height)
            {
                if (cell.RowSpan > 1)
                {
                    oldSize = 0;
                    int index = this.PrivateRows.IndexOf(cell.Row);
                    int countIndex = index + cell.RowSpan;

                    for (; index < countIndex; index++)
                        oldSize += this.PrivateRows[index].Height;

                    if (oldSize == 0)
                    {
                        index = this.PrivateRows.IndexOf(cell.Row);
                        double average = cellSize.Height;
                        // Zero total height: the desired height is split evenly across the spanned
                        // rows.
                        for (int i = countIndex - index; index < countIndex; index++)
                            this.PrivateRows[index].HeightInternal = average / i;
                    }
                    else
                        if (oldSize < cellSize.Height)
                        {
                            index = this.PrivateRows.IndexOf(cell.Row);
                            double diference = cellSize.Height - oldSize;
                            for (; index < countIndex; index++)
                            {
                                var height = this.PrivateRows[index].Height;
                                // Grows the rows in proportion to their current heights, as is
                                // done for widths.
                                this.PrivateRows[index].HeightInternal = height + height / oldSize * diference;
                            }
                        }
                }
                else
                    cell.Row.HeightInternal = cellSize.Height;
            }
        }
        #endregion // EstimateHeights

        #region ArrangeCell
        /// <summary>
        /// Arranges the cell.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="leftOffset">The left offset.</param>
        /// <param name="topOffset">The top offset.</param>
        protected Size ArrangeCell(PivotHeaderCell cell, double leftOffset, double topOffset)
        {
            if (cell != null && cell.Control != null)
            {
                double top;
                if (!this.RowOffset.TryGetValue(cell.Row, out top))
                {
                    // A row or column with no offset is outside the visible range, so the cell is
                    // parked off screen.
                    cell.Control.Arrange(new Rect(-1000, -1000, 0, 0));
                    return new Size();
                }

                double left;
                if (!this.ColumnOffset.TryGetValue(cell.Column, out left))
                {
                    cell.Control.Arrange(new Rect(-1000, -1000, 0, 0));
                    return new Size();
                }

                bool removeLeftOffset;
                var width = GetCellWidth(this.VisibleColumns, cell, this.GridLayout, out removeLeftOffset, leftOffset, left);

                bool removeTopOffset;
                var height = GetCellHeight(this.VisibleRows, cell, this.GridLayout, out removeTopOffset, topOffset, top);

                var location = new Point(left - leftOffset, top - topOffset);

                // need check is needed offset to be removed form column and row position
                // because of NS: panel that prevent all cell to be rendered after Infinity is not touched.
                if (removeTopOffset)
                    location.Y = 0;
                if (removeLeftOffset)
                    location.X = 0;

                // NOTE: only postive values alows to be stored
                Rect rect;
                // A negative size cannot be arranged, so such cells are placed far off screen
                // instead.
                if (width < 0 || height < 0)
                {
                    rect = new Rect(-10000, -10000, 0, 0);
                }
                else
                    rect = new Rect(location, new Size(width, height));

                cell.Control.Arrange(rect);
                return new Size(rect.Width, rect.Height);
            }

            return new Size();
        }
        #endregion // ArrangeCell
        #region GetCellWidth
        /// <summary>
        /// Gets the width of the cell.
        /// </summary>
        /// <param name="columns">The columns.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="gridLayout">The grid layout.</param>
        /// <param name="hasToRemoveLeftOffset">if set to <c>true</c> [has to remove left offset].</param>
        /// <param name="leftOffset">The left offset.</param>
        /// <param name="left">The column position.</param>
        /// <returns></returns>
        private static double GetCellWidth(IList<PivotColumnBase> columns, PivotHeaderCell cell, PivotGridLayout gridLayout, out bool hasToRemoveLeftOffset, double leftOffset, double left)
        {
            double width = 0;
            hasToRemoveLeftOffset = false;

            var columnSpan = (cell is PivotColumnHeaderCell) ? (cell as PivotColumnHeaderCell).RealColumnSpan : cell.ColumnSpan;
            if (columnSpan > 1)
            {
                int startIndex = columns.IndexOf(cell.Column);
                // The span stops at the visible collection, so only visible columns are summed.
                int stopIndex = startIndex + cell.ColumnSpan;

                if (stopIndex > columns.Count)
                    stopIndex = columns.Count;

                for (; startIndex < stopIndex; startIndex++)
                {
                    width += columns[startIndex].ColumnWidth;
                }

                // if position plus width is bigger that visibleDemension
                // than set width to be visibledemension - position.
                if (cell is PivotColumnHeaderCell)
                {
                    if (left - leftOffset < 0)
                    {
                        // A span that is wider than the whole visible area is clamped to exactly
                        // the visible width.
                        if (width - leftOffset >= gridLayout.VisibleColumnsWidth)
                        {
                            // special case: spanned column that is bigger that available space
                            hasToRemoveLeftOffset = true;
                            width = gridLayout.VisibleColumnsWidth;
                        }
                        else
                            if (left - leftOffset < 0)
                            {
                                hasToRemoveLeftOffset = true;
                                width -= leftOffset;
                            }
                    }
                    else
                        if (left - leftOffset + width >= gridLayout.VisibleColumnsWidth)
                            width = gridLayout.VisibleColumnsWidth - (left - leftOffset);
                }
            }
            else
                width = cell.Column.ColumnWidth;

            return width;
        }

        /// <summary>
        /// Gets the height of the cell.
        /// </summary>
        /// <param name="rows">The rows.</param>
        /// <param name="cell">The cell.</param>
        /// <param name="gridLayout">The grid layout.</param>
        /// <param name="hasToRemoveTopOffset">if set to <c>true</c> [has to remove top offset].</param>
        /// <returns></returns>
        private static double GetCellHeight(IList<PivotRowBase> rows, PivotHeaderCell cell, PivotGridLayout gridLayout, out bool hasToRemoveTopOffset, double topOffset, double topPos)
        {
            double height = 0;
            hasToRemoveTopOffset = false;

            if (cell.RowSpan > 1)
            {
                int startIndex = rows.IndexOf(cell.Row);
                // The same clipping rules as GetCellWidth, applied to rows and visible height.
                int stopIndex = startIndex + cell.RowSpan;

                if (stopIndex > rows.Count)
                    stopIndex = rows.Count;

                for (; startIndex < stopIndex; startIndex++)
                    height += rows[startIndex].Height;

                // if position plus width is bigger that visibleDemension
                // than set width to be visibledemension - position.
                if (cell is PivotRowHeaderCell)
                {
                    if (topPos - topOffset < 0)
                    {
                        if (height - topOffset >= gridLayout.VisibleRowsHeight)
                        {
                            // special case: spanned column that is bigger that available space
                            hasToRemoveTopOffset = true;
                            height = gridLayout.VisibleRowsHeight;
                        }
                        else
                            if (topPos - topOffset < 0)
                            {
                                hasToRemoveTopOffset = true;
                                height -= topOffset;
                            }
                    }
                    else
                        if (topPos - topOffset + height >= gridLayout.VisibleRowsHeight)
                            height = gridLayout.VisibleRowsHeight - (topPos - topOffset);
                }
            }
            else
                height = cell.Row.Height;

            return height;
        }
        #endregion GetCellWidth
        #region CreateColumnOffset
        /// <summary>
        /// Creates the column offset.
        /// </summary>
        protected abstract void CreateColumnOffset();
        #endregion // CreateColumnOffset

        #region SetCellAxisAndMeasure
        /// <summary>
        /// Sets the cell axis and measure.
        /// </summary>
        /// <param name="cell">The cell.</param>
        /// <param name="currentLastAxisIndex">Index of the current last axis.</param>
        /// <param name="cellSize">Size of the cell.</param>
        /// <returns></returns>
        protected abstract double SetCellAxisAndMeasure(PivotHeaderCell cell, int currentLastAxisIndex, Size cellSize, out INotifyPropertyChanged axis);
        #endregion // SetCellAxisAndMeasure
        #region CreateRowOffset
        /// <summary>
        /// Creates the row offset.
        /// </summary>
        protected abstract void CreateRowOffset();
        #endregion // CreateRowOffset
        #region GetBiggerDemension

        /// <summary>
        /// Gets the bigger demension.
        /// </summary>
        /// <param name="currentIndex">Index of the current.</param>
        /// <param name="cellSize"><see cref="Size"/> of the cell.</param>
        /// <returns></returns>
        protected abstract double GetBiggerDimension(int currentIndex, Size cellSize);
        #endregion // GetBiggerDemension
        #region GetVisibleHeaderCells

        /// <summary>
        /// Gets the visible column list.
        /// </summary>
        /// <param name="startIndex">Index of the start.</param>
        /// <param name="visibleCount">The visible count.</param>
        protected abstract Collection<PivotHeaderCell> GetVisibleHeaderCells(int startIndex, int visibleCount);
        #endregion // GetVisibleHeaderCells
        #region EstimatePanelDesireSize

        /// <summary>
        /// Estimates the panel desire size.
        /// </summary>
        /// <returns></returns>
        protected abstract Size EstimatePanelDesireSize();
        #endregion // EstimatePanelDesireSize
        #region EstimateOffsets

        /// <summary>
        /// Estimates the offsets.
        /// </summary>
        /// <param name="leftOffset">The left offset.</param>
        /// <param name="topOffset">The top offset.</param>
        protected abstract void EstimateOffsets(out double leftOffset, out double topOffset);
        #endregion // EstimateOffsets
        #region ResetInvisibleAxis
        protected abstract void ResetInvisibleAxis();
        #endregion //  ResetInvisibleAxis
        #region CorrectFirstAxis
        protected abstract void CorrectFirstAxis(Size finalSize);
        #endregion //  CorrectFirstAxis
        #region DeterminateAvailableDimension
        /// <summary>
        /// Determinates the available dimension.
        /// </summary>
        /// <param name="availableSize">Size of the available.</param>
        /// <returns></returns>
        protected abstract double DeterminateAvailableDimension(Size availableSize);
        #endregion  // DeterminateAvailableDimension
        #endregion // Protected Methods
        #endregion // Methods
    }
}
