/*
 * Lays out four regions of the pivot grid: a top-left corner control, the column header panel to
 * its right, the row header panel below it, and the data cells panel in the remaining area.
 * MeasureOverride repeats MeasureInternal until no header panel reports a scroll change during a
 * pass, then sums the larger corner or header sizes with the larger header or data sizes.
 * ArrangeOverride works out the left offset from the row headers and keeps SharedSizeColumn in
 * step with it. It then updates the grid's scroll bars and places each panel. ScrollCellIntoView
 * moves the scroll bars or sets the reverse-measure flags, then triggers a new measure.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Panel that hosts the row header, column header and data cells panels.
    /// </summary>
    public class PivotGridPanel : Panel
    {
		#region Members

        /// <summary>
        /// This single geometry is set as Clip in the constructor, and ArrangeOverride resizes it
        /// to the final size so children never draw outside the panel.
        /// </summary>
        private RectangleGeometry _clipRg;
        private PivotDataRowsPanel _dataCellsPanel;
        private PivotRowsPanel _rowsPanel;
        private PivotColumnsPanel _columnsPanel;
        private XamPivotGrid _grid;
        /// <summary>
        /// Set to true before each measure pass and reset to false by
        /// HeaderPanelScrollValueChanged. Clearing it after the loop makes the next MeasureOverride
        /// run at least one pass.
        /// </summary>
        private bool _isMeasureValid;
        #endregion

        #region Constructor

        public PivotGridPanel()
        {
            _clipRg = new RectangleGeometry();
            this.Clip = _clipRg;
        }

        #endregion

        #region TopLeftCornerControl
        /// <summary>
        /// Identifies the IsTopLeftCornerControl dependency property.
        /// </summary>
        public static readonly DependencyProperty IsTopLeftCornerControlProperty = DependencyProperty.RegisterAttached(
            "IsTopLeftCornerControl",
            typeof(bool),
            typeof(PivotGridPanel),
            new PropertyMetadata(false, null));

        /// <summary>
        /// MeasureOverride scans the children for this attached flag and makes the matching child
        /// the TopLeftCornerControl. If several children carry the flag, the last one wins.
        /// </summary>
        public static void SetIsTopLeftCornerControl(DependencyObject obj, bool objValue)
        {
            obj.SetValue(IsTopLeftCornerControlProperty, objValue);
        }

        public static bool GetIsTopLeftCornerControl(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsTopLeftCornerControlProperty);
        }

        public static readonly DependencyProperty TopLeftCornerControlProperty = DependencyProperty.Register(
            "TopLeftCornerControl", 
            typeof(FrameworkElement),
            typeof(PivotGridPanel),
            new PropertyMetadata(new PropertyChangedCallback(TopLeftCornerControlChanged)));

        public FrameworkElement TopLeftCornerControl
        {
            get { return (FrameworkElement)GetValue(TopLeftCornerControlProperty); }
            set { SetValue(TopLeftCornerControlProperty, value); }
        }

        private static void TopLeftCornerControlChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            
        }

        #endregion

        #region Grid

        /// <summary>
        /// The setter also makes the grid the ScrollInfo source, so scroll bar updates and
        /// scrolling into view act on the grid's own bars. The header and data panel setters copy
        /// Grid at the time they are assigned, so Grid has to be set first.
        /// </summary>
        public XamPivotGrid Grid
        {
            get { return _grid; }
            internal set
            {
                _grid = value;
                this.ScrollInfo = _grid;
            }
        }

        /// <summary>
        /// Reads through Grid, so it throws while Grid is still null.
        /// </summary>
        public PivotGridLayout GridLayout
        {
            get { return Grid.GridLayout; }
        }

        #endregion
        
        #region Shared size column

        /// <summary>
        /// Any change to this width invalidates measure. SharedSizeColumnChanged binds it to the
        /// shared column's Width, so resizing that column re-measures the panel.
        /// </summary>
        public static readonly DependencyProperty SharedColumnWidthProperty = DependencyProperty.Register(
            "SharedColumnWidth", 
            typeof(GridLength), 
            typeof(PivotGridPanel), 
            new PropertyMetadata(new PropertyChangedCallback(SharedColumnWidthChanged)));

        public GridLength SharedColumnWidth
        {
            get { return (GridLength)GetValue(SharedColumnWidthProperty); }
            set { SetValue(SharedColumnWidthProperty, value); }
        }

        private static void SharedColumnWidthChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotGridPanel host = obj as PivotGridPanel;

            if (host != null)
            {
                host.InvalidateMeasure();
            }
        }

        #endregion

        #region SharedSizeColumn
        /// <summary>
        /// Identifies the SharedSizeColumn dependency property.
        /// </summary>
        public static readonly DependencyProperty SharedSizeColumnProperty = DependencyProperty.Register(
            "SharedSizeColumn",
            typeof(ColumnDefinition),
            typeof(PivotGridPanel),
            new PropertyMetadata(new PropertyChangedCallback(SharedSizeColumnChanged)));

        public ColumnDefinition SharedSizeColumn
        {
            get { return (ColumnDefinition)GetValue(SharedSizeColumnProperty); }
            set { SetValue(SharedSizeColumnProperty, value); }
        }

        /// <summary>
        /// When a column definition is assigned, its Width is bound to SharedColumnWidth, so widths
        /// written later by ArrangeOverride or by user code re-measure this panel. A null new value
        /// leaves any earlier binding in place.
        /// </summary>
        private static void SharedSizeColumnChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            PivotGridPanel host = obj as PivotGridPanel;
            ColumnDefinition newValue = e.NewValue as ColumnDefinition;

            if (newValue != null)
            {
                newValue.Width.ToString();

                if (host != null)
                {
                    Binding binding = new Binding();
                    binding.Source = newValue;
                    binding.Path = new PropertyPath("Width");
                    host.SetBinding(PivotGridPanel.SharedColumnWidthProperty, binding);
                }
            }
        }



        #endregion

        #region ColumnResized

        /// <summary>
        /// Makes ArrangeOverride copy the row header width into SharedSizeColumn once, after which
        /// ArrangeOverride clears the flag.
        /// </summary>
        internal bool ColumnResized { get; set; }

        #endregion

        #region DataRowsHeaderPanel

        /// <summary>
        /// local <see cref="PivotDataRowsPanel"/> object.
        /// </summary>
        internal PivotDataRowsPanel DataRowsPanel
        {
            get { return _dataCellsPanel; }

            // Hands the grid to the data panel as soon as the panel is assigned.
            set 
            { 
                _dataCellsPanel = value;
                _dataCellsPanel.Grid = Grid;
            }
        }

        #endregion

        #region RowsHeaderPanel
        /// <summary>
        /// Local <see cref="PivotRowsPanel"/> object.
        /// </summary>
        internal PivotRowsPanel RowsHeaderPanel
        {
            get { return _rowsPanel; }

            // Besides passing the grid, this subscribes to header scroll changes so that a scroll
            // during measuring forces another MeasureInternal pass.
            set
            {
                _rowsPanel = value;
                _rowsPanel.Grid = Grid;
                _rowsPanel.ScrollValueChanged += new EventHandler<EventArgs>(HeaderPanelScrollValueChanged);
            }
        }
        #endregion

        #region ColumnsHeaderPanel
        /// <summary>
        /// Local <see cref="PivotColumnsPanel"/> object.
        /// </summary>
        internal PivotColumnsPanel ColumnsHeaderPanel
        {
            get { return _columnsPanel; }

            set
            {
                _columnsPanel = value;
                _columnsPanel.Grid = Grid;
                _columnsPanel.ScrollValueChanged += new EventHandler<EventArgs>(HeaderPanelScrollValueChanged);
            }
        }
        #endregion

        #region Reverse Measure Members

        /// <summary>
        /// ScrollCellIntoView sets these when the target row or column lies at or past the end of
        /// the visible range. The start indexes then hold that target's index.
        /// </summary>
        internal bool IsReverseRowsMeasure { get; set; }
        internal int ReverseRowStartIndex { get; set; }
        internal int ReverseCellStartIndex { get; set; }
        internal bool IsReverseCellMeasure { get; set; }

        #endregion

        #region Custom Scroll Bars
        protected IPivotScrollInfo ScrollInfo { get; private set; }
        #endregion

        /// <summary>
        /// The left offset is chosen in one of three ways. While a column is being resized, or just
        /// after, it is the row header width, which is also written to SharedSizeColumn. With
        /// compact layout, it is the same width. Otherwise it is the larger of the corner width and
        /// the row header width, clamped to finalSize. Example: corner 120, row headers 150, final
        /// width 400 and a shared column actual width of 100 give an offset of 150 and a column
        /// width of 150. A final width of 130 would clamp both to 130.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            double totalOffsetX, totalOffsetY, sharedColumnWidth;
            
            Point location = new Point();
            Size size = new Size();

            // The first two branches also need a positive row header width; without it, arranging
            // falls through to the general case.
            bool callBackResizedColumn = this.Grid.IsColumnResizing || this.ColumnResized;

            if (callBackResizedColumn && this._rowsPanel.DesiredSize.Width > 0)
            {
                #region callBackResizedColumn when column has been resized by the user and we want the SharedSizeColumn updated (thus rearranging and notifying those that need notifying)

                totalOffsetX = this._rowsPanel.DesiredSize.Width;

                // Dev Notes: manually update the SharedSizeColumn.Width
                this.SharedSizeColumn.Width = new GridLength(totalOffsetX);

                this.ColumnResized = false;

                #endregion
            }
            else if (this.Grid.AllowCompactLayout && this._rowsPanel.DesiredSize.Width > 0)
            {
                #region Compact Layout
                // Dev Notes: in case we are using CompactLayout, we always need to resize itself
                totalOffsetX = this._rowsPanel.DesiredSize.Width;

                this.SharedSizeColumn.Width = new GridLength(totalOffsetX);
                #endregion
            }
            else
            {
                totalOffsetX = Math.Max(this.GetTopLeftCornerControlWidth(), this._rowsPanel.DesiredSize.Width);

                // Dev Notes: scenario where shared size column width is smaller than the required width by the headers
                if (totalOffsetX > finalSize.Width)
                {
                    totalOffsetX = finalSize.Width;

                    this.SharedSizeColumn.Width = new GridLength(totalOffsetX);
                }
                else
                {
                    sharedColumnWidth = this.GetSharedColumnDefinitionActualWidth();

                    if (sharedColumnWidth < totalOffsetX)
                    {
                        this.SharedSizeColumn.Width = new GridLength(totalOffsetX);
                    }

                    totalOffsetX = Math.Max(sharedColumnWidth, totalOffsetX);
                }
            }

            // The header height is the larger of the corner height and the column header height,
            // and every lower region starts at this value.
            totalOffsetY = Math.Max(this.GetTopLeftCornerControlHeight(), this._columnsPanel.DesiredSize.Height);

            if (this.TopLeftCornerControl != null)
            {
                this.TopLeftCornerControl.Arrange(new Rect(0, 0, totalOffsetX, totalOffsetY));
            }

            // Clip all panels
            _clipRg.Rect = new Rect(0, 0, finalSize.Width, finalSize.Height);

            // The scroll bars are updated before the children are arranged, so their visibility
            // and ranges match the current layout maxima.
            this.UpdateScrollInfo();

            #region Arrange columns header panel

            location = new Point(0, 0);
            size = new Size(0, 0);

            location.X = totalOffsetX; // + header panels width
            location.Y = 0;

            // The width is zero once the left offset exceeds the final width. Otherwise it is the
            // remaining width, capped at the larger of the column header and data widths. Example:
            // final width 800, offset 150, headers 500 and data 700 give min(650, 700) = 650.
            size.Width = totalOffsetX > finalSize.Width ? 0 : Math.Min(finalSize.Width - totalOffsetX, Math.Max(this._columnsPanel.DesiredSize.Width, this._dataCellsPanel.DesiredSize.Width));
            size.Height = totalOffsetY;

            _columnsPanel.Arrange(new Rect(location, size));

            #endregion

            #region Arrange cell data panel

            location.Y = totalOffsetY;
            location.X = totalOffsetX;  // + header panels width
            size.Width = totalOffsetX > finalSize.Width ? 0 : Math.Min(finalSize.Width - totalOffsetX, Math.Max(this._columnsPanel.DesiredSize.Width, this._dataCellsPanel.DesiredSize.Width));
            // The height follows the same rule vertically: remaining height below the headers,
            // capped at the larger of the row header and data heights.
            size.Height = location.Y > finalSize.Height ? 0 : Math.Min(finalSize.Height - location.Y, Math.Max(this._rowsPanel.DesiredSize.Height, this._dataCellsPanel.DesiredSize.Height));
            _dataCellsPanel.Arrange(new Rect(location, size));

            #endregion

            #region Arrange Rows header panel

            location.X = 0;
            location.Y = totalOffsetY;
            // The row headers take exactly the left offset as width, so they line up with the
            // corner control above them.
            size.Width = totalOffsetX + 0;
            size.Height = location.Y > finalSize.Height ? 0 : Math.Min(finalSize.Height - location.Y, Math.Max(this._rowsPanel.DesiredSize.Height, this._dataCellsPanel.DesiredSize.Height));
            _rowsPanel.Arrange(new Rect(location, size));

            #endregion

            return finalSize;
        }

        /// <summary>
        /// The corner control is found again on every measure, so changing which child carries the
        /// attached flag takes effect on the next layout pass.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (FrameworkElement child in this.Children)
            {
                if (GetIsTopLeftCornerControl(child))
                {
                    this.TopLeftCornerControl = child;
                }
            }

            // A header panel scroll event raised inside MeasureInternal clears the flag, which
            // runs the loop again with the new scroll position.
            while (!_isMeasureValid)
            {
                _isMeasureValid = true;

                this.MeasureInternal(availableSize);

            }

            _isMeasureValid = false;

            // Dev Notes: total width will be the fixed TopLeftCornerControl width only, if the user presets SharedSizeColumn.Width
            //
            // User can either use the automatic width of the TopLeftCornerControl or can preset the SharedSizeColumn width in code or in XAML
            double totalWidth = Math.Max(this.GetTopLeftCornerControlWidth(), this._rowsPanel.DesiredSize.Width)
                              + Math.Max(this._columnsPanel.DesiredSize.Width, this._dataCellsPanel.DesiredSize.Width); // maximum width  for left-right panels

            // Each total is clamped to the available size, so the panel never asks for more space
            // than it was offered.
            if (totalWidth > availableSize.Width)
            {
                totalWidth = availableSize.Width;
            }

            double totalHeight = Math.Max(this.GetTopLeftCornerControlHeight(), this._columnsPanel.DesiredSize.Height)
                               + Math.Max(this._rowsPanel.DesiredSize.Height, this._dataCellsPanel.DesiredSize.Height); // maximum height for top-bottom panels

            if (totalHeight > availableSize.Height)
            {
                totalHeight = availableSize.Height;
            }

            return new Size(totalWidth, totalHeight);
        }

        /// <summary>
        /// IndexOf returns -1 for a cell whose row or column is not in the grid's data collections.
        /// An override maximum of -1 skips that axis altogether.
        /// </summary>
        internal void ScrollCellIntoView(PivotCellBase cell, PivotCellAlignment pivotCellAlignment)
        {
            int rowIndex = this.Grid.DataRows.IndexOf(cell.Row as PivotDataRow);
            int columnIndex = this.Grid.DataColumns.IndexOf(cell.Column as PivotDataColumn);

            if (this.GridLayout.OverrideVerticalMax != -1)
            {
                // Top alignment puts the row at the top when it lies inside the scroll range; any
                // other row, including -1, scrolls to the maximum.
                if (pivotCellAlignment == PivotCellAlignment.Top)
                {
                    if (rowIndex >= 0 && rowIndex < this.GridLayout.OverrideVerticalMax)
                    {
                        this.ScrollInfo.VerticalScrollBar.Value = rowIndex;
                    }
                    else
                    {
                        this.ScrollInfo.VerticalScrollBar.Value = this.GridLayout.OverrideVerticalMax;
                    }
                }
                else if (pivotCellAlignment == PivotCellAlignment.Bottom)
                {
                    // Bottom alignment only starts a reverse measure from the row, and only when
                    // the row index is at least the number of visible rows.
                    if (rowIndex >= this.GridLayout.VisibleRowsCount)
                    {
                        IsReverseRowsMeasure = true;

                        ReverseRowStartIndex = rowIndex;
                    }
                }
                else 
                {
                    // For other alignments, the window runs from the current value to max.
                    // Example: value 10 with 5 visible rows gives max 15. Row 8 scrolls to 8, row
                    // 14 starts a reverse measure because 15 >= 15, and row 12 changes nothing.
                    int max = (int)this.ScrollInfo.VerticalScrollBar.Value + this.GridLayout.VisibleRowsCount;

                    if (rowIndex < this.ScrollInfo.VerticalScrollBar.Value)
                    {
                        this.ScrollInfo.VerticalScrollBar.Value = rowIndex;
                    }
                    else if (rowIndex + 1 >= max)
                    {
                        IsReverseRowsMeasure = true;

                        ReverseRowStartIndex = rowIndex;
                    }
                }
            }

            // Columns always use the window rule, whatever the alignment.
            if (this.GridLayout.OverrideHorizontalMax != -1)
            {
                int max = (int)this.ScrollInfo.HorizontalScrollBar.Value + this.GridLayout.VisibleColumnsCount;

                if (columnIndex < this.ScrollInfo.HorizontalScrollBar.Value)
                {
                    this.ScrollInfo.HorizontalScrollBar.Value = columnIndex;
                }
                else if (columnIndex + 1 >= max)
                {
                    IsReverseCellMeasure = true;

                    ReverseCellStartIndex = columnIndex;
                }
            }

            // Scroll values and reverse flags only take effect through the next layout pass, which
            // this triggers.
            InvalidateMeasure();
        }

        /// <summary>
        /// Releases recycled elements from the data, row header and column header panels, in that
        /// order.
        /// </summary>
        internal void UnregisterCells()
        {
            this._dataCellsPanel.ReleaseRows();
            this._rowsPanel.ReleaseCells();
            this._columnsPanel.ReleaseCells();
        }

        /// <summary>
        /// A negative maximum collapses a bar and zeroes all its values. The viewport is reset to
        /// the visible count only when the maximum changes, and LargeChange always follows the
        /// viewport. A horizontal maximum of exactly 0 leaves that bar as it was, while a vertical
        /// maximum of 0 still shows the vertical bar.
        /// </summary>
        protected virtual void UpdateScrollInfo()
        {
            IPivotScrollInfo scrollInfo = ScrollInfo;

            ScrollBar vScrollBar = scrollInfo.VerticalScrollBar;

            if (vScrollBar != null)
            {
                if (GridLayout.OverrideVerticalMax < 0)
                {
                    vScrollBar.Visibility = Visibility.Collapsed;
                    vScrollBar.Value = 0;
                    vScrollBar.Maximum = 0;
                    vScrollBar.ViewportSize = 0;
                    vScrollBar.LargeChange = 0;
                    vScrollBar.SmallChange = 0d;
                }
                else
                {
                    double oldMax = vScrollBar.Maximum;

                    vScrollBar.Maximum = GridLayout.OverrideVerticalMax;

                    if (oldMax != GridLayout.OverrideVerticalMax)
                    {
                        vScrollBar.ViewportSize = GridLayout.VisibleRowsCount;
                    }

                    vScrollBar.LargeChange = vScrollBar.ViewportSize;
                    vScrollBar.SmallChange = 0.5;
                    vScrollBar.Visibility = Visibility.Visible;
                }
            }

            ScrollBar hScrollBar = scrollInfo.HorizontalScrollBar;

            if (hScrollBar != null)
            {
                if (GridLayout.OverrideHorizontalMax < 0)
                {
                    hScrollBar.Visibility = Visibility.Collapsed;
                    hScrollBar.Value = 0;
                    hScrollBar.Maximum = 0;
                    hScrollBar.ViewportSize = 0;
                    hScrollBar.LargeChange = 0;
                    hScrollBar.SmallChange = 0d;
                }
                else if (GridLayout.OverrideHorizontalMax > 0)
                {
                    double oldMax = hScrollBar.Maximum;

                    hScrollBar.Maximum = GridLayout.OverrideHorizontalMax;

                    if (oldMax != GridLayout.OverrideHorizontalMax)
                    {
                        hScrollBar.ViewportSize = GridLayout.VisibleColumnsCount;
                    }

                    hScrollBar.LargeChange = hScrollBar.ViewportSize;

                    hScrollBar.SmallChange = 0.5;

                    hScrollBar.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// A column width change resets the horizontal maximum, and a height change resets the
        /// vertical one, to -1. Until another value is set, UpdateScrollInfo collapses that bar and
        /// ScrollCellIntoView ignores that axis.
        /// </summary>
        internal void HeaderCellPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ColumnWidth")
            {
                this.GridLayout.OverrideHorizontalMax = -1d;
                InvalidateMeasure();
            }

            if (e.PropertyName == "Height")
            {
                this.GridLayout.OverrideVerticalMax = -1d;
                InvalidateMeasure();
            }
        }

        #region Private Methods

        /// <summary>
        /// If raised while MeasureOverride is looping, this forces one more MeasureInternal pass.
        /// </summary>
        private void HeaderPanelScrollValueChanged(object sender, EventArgs e)
        {
            this._isMeasureValid = false;
        }

        /// <summary>
        /// Measures in a fixed order: header column widths, the corner, the data cells, the row
        /// headers, the column headers, and then the row headers again if the header height
        /// changed. The data and row sizes are derived from the other panels' DesiredSize from the
        /// previous pass, which is why MeasureOverride may repeat this method.
        /// </summary>
        private void MeasureInternal(Size availableSize)
        {
            _dataCellsPanel.InvalidateMeasure();
            _columnsPanel.InvalidateMeasure();
            _rowsPanel.InvalidateMeasure();

            double totalOffsetX = 0;

            // Calculate columns width for the headers
            bool setColsWithManually = false;

            // Sums the widths of the row header columns. If any column has its width set
            // explicitly, that sum replaces the corner and row header width as the left offset for
            // the rest of the pass.
            foreach (PivotHeaderColumn col in this.GridLayout.PrivateColumnsForRowPanel)
            {
                totalOffsetX += col.ColumnWidth;

                if (col.IsColumnWidthSetFrom)
                {
                    setColsWithManually = true;
                }
            }

            if (this.TopLeftCornerControl != null)
            {
                // With explicitly set column widths, the corner is measured to their total width;
                // otherwise it gets the whole available size.
                this.TopLeftCornerControl.Measure(
                    setColsWithManually
                        ? new Size(totalOffsetX, availableSize.Height)
                        : availableSize);
            }

            double maxY = 0;

            Size available = availableSize;
            Size availableRows = availableSize;
            Size availableHeaders = availableSize;
            double columnHeaderResult = availableSize.Width;
            double rowHeaderResult = availableSize.Height;

            // Infinite sizes are passed through unchanged, because subtracting from infinity would
            // still be infinity.
            if (!double.IsPositiveInfinity(availableSize.Height))
            {
                rowHeaderResult = availableSize.Height - Math.Max(this.GetTopLeftCornerControlHeight(), this._columnsPanel.DesiredSize.Height);
            }

            if (!double.IsPositiveInfinity(availableSize.Width))
            {
                columnHeaderResult = availableSize.Width - (setColsWithManually
                    ? totalOffsetX
                    : Math.Max(this.GetTopLeftCornerControlWidth(), this._rowsPanel.DesiredSize.Width));
            }

            // The data panel is measured only when both remaining sizes are positive; otherwise it
            // keeps its previous desired size. Example: 800x600 available, a corner 40 high,
            // column headers 30 high and row headers 150 wide leave 650x560.
            if (rowHeaderResult > 0 && columnHeaderResult > 0)
            {
                availableRows.Height = rowHeaderResult;
                availableRows.Width = columnHeaderResult;
                _dataCellsPanel.InvalidateMeasure();
                _dataCellsPanel.Measure(availableRows);
            }

            rowHeaderResult = availableSize.Height;

            if (!double.IsPositiveInfinity(availableSize.Height))
            {
                rowHeaderResult = availableSize.Height - Math.Max(this.GetTopLeftCornerControlHeight(), this._columnsPanel.DesiredSize.Height);
            }

            // The row headers get the full width but only the height below the headers. maxY
            // records that height for the second pass check.
            if (rowHeaderResult > 0)
            {
                available.Height = rowHeaderResult;
                maxY = rowHeaderResult;
                _rowsPanel.InvalidateMeasure();
                _rowsPanel.Measure(available);
            }

            columnHeaderResult = availableSize.Width;

            if (!double.IsPositiveInfinity(availableSize.Width))
            {
                double topLeftCornerWidth = Math.Max(this.GetTopLeftCornerControlWidth(), this._rowsPanel.DesiredSize.Width);

                columnHeaderResult = availableSize.Width - (setColsWithManually ? totalOffsetX : topLeftCornerWidth);
            }

            // The column headers are measured after the row headers, so the left width is computed
            // from the row headers' fresh DesiredSize.
            if (columnHeaderResult > 0)
            {
                availableHeaders.Width = columnHeaderResult;
                _columnsPanel.InvalidateMeasure();
                _columnsPanel.Measure(availableHeaders);
            }

            if (!double.IsPositiveInfinity(availableSize.Height))
            {
                // Dev Notes: if the height has been updated, we need a second measure pass, because now there is an additional scrollbar and
                // therefore, the rows will need a layout refresh

                double tryAgain = availableSize.Height - Math.Max(this.GetTopLeftCornerControlHeight(), this._columnsPanel.DesiredSize.Height);

                // maxY stays 0 when the rows were not measured above, so any positive remaining
                // height also triggers this pass.
                if (tryAgain != maxY && tryAgain > 0)
                {
                    available.Height = tryAgain;
                    _rowsPanel.InvalidateMeasure();
                    _rowsPanel.Measure(new Size(availableSize.Width, tryAgain));
                }
            }

            // With compact layout, the corner is re-measured to the row header width, so it
            // matches the width ArrangeOverride will use.
            if (this.Grid.AllowCompactLayout)
            {
                double headerRowWidth = this._rowsPanel.DesiredSize.Width;

                if (headerRowWidth > 0 && this.TopLeftCornerControl != null)
                {
                    this.TopLeftCornerControl.InvalidateMeasure();
                    this.TopLeftCornerControl.Measure(new Size(this._rowsPanel.DesiredSize.Width, availableSize.Height));
                }
            }
        }

        /// <summary>
        /// Without a corner control, the header height comes from the column headers alone.
        /// </summary>
        private double GetTopLeftCornerControlHeight()
        {
            if (this.TopLeftCornerControl != null)
            {
                return this.TopLeftCornerControl.DesiredSize.Height;
            }

            return 0;
        }

        /// <summary>
        /// With compact layout and a positive row header width, that width is used. Otherwise the
        /// result is the larger of the shared column's actual width and the corner's desired width,
        /// with 0 for any part that is missing.
        /// </summary>
        private double GetTopLeftCornerControlWidth()
        {
            if (this.Grid.AllowCompactLayout)
            {
                double headerRowWidth = this._rowsPanel.DesiredSize.Width;

                if (headerRowWidth > 0)
                {
                    return this._rowsPanel.DesiredSize.Width;
                }
            }

            double topLeftCornerWidth = 0;

            double sharedSizeColumnWidth = this.GetSharedColumnDefinitionActualWidth();

            if (this.TopLeftCornerControl != null)
            {
                topLeftCornerWidth = this.TopLeftCornerControl.DesiredSize.Width;
            }

            return Math.Max(sharedSizeColumnWidth, topLeftCornerWidth);
        }

        /// <summary>
        /// Returns 0 when no shared column is set or its actual width is infinite, so callers can
        /// use the result directly in Math.Max.
        /// </summary>
        private double GetSharedColumnDefinitionActualWidth()
        {
            if (this.SharedSizeColumn != null && this.SharedSizeColumn.ActualWidth != double.PositiveInfinity)
            {
                return this.SharedSizeColumn.ActualWidth;
            }

            return 0;
        }
        #endregion
    }
}
