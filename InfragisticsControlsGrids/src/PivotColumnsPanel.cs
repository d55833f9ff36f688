/*
 * Adapts the shared header-panel logic to the column header area, where the data axis runs
 * horizontally. Each override maps an axis-neutral hook of the base class onto widths, the
 * horizontal scroll bar, or the layout's column state. Visible data columns come from the layout's
 * VisibleColumnStartIndex and VisibleColumnsCount, and the header rows come from
 * PrivateRowsForColumnPanel. The horizontal scroll maximum and the visible width are stored back
 * on the layout. The panel also registers itself as a drop target so fields can be dragged onto
 * the column area. PivotRowsPanel mirrors these overrides with heights and the vertical scroll
 * bar.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics;
using Infragistics.Controls.Primitives;
using Infragistics.DragDrop;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;


namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// 
    /// </summary>
    public class PivotColumnsPanel : PivotHeaderPanel
    {
        private PivotRowBaseCollection _rows;
        private PivotColumnBaseCollection _columns;

        #region ctor
        /// <summary>
        /// 
        /// </summary>
        public PivotColumnsPanel()
        {
            // Accepts drops from the four channels added below and draws a green marker over a
            // pending drop.
            var dtColumns = new DropTarget()
                                 {
                                     IsDropTarget = true,
                                     DropTargetMarkerBrush = new SolidColorBrush(Colors.Green)
                                 };
            dtColumns.DropChannels.Add("MeasureList");
            dtColumns.DropChannels.Add("Rows");
            dtColumns.DropChannels.Add("Columns");
            dtColumns.DropChannels.Add("Filters");

            DragDropManager.SetDropTarget(this, dtColumns);
            // Tags the panel as the columns part of the grid.
            XamPivotGrid.SetPivotPartType(this, PivotPartType.Columns);
        }

        #endregion

        #region Properties
        /// <summary>
        /// 
        /// </summary>
        protected override bool IsReverseMeasure
        {
            get
            {
                // This panel reads and writes the cell-axis reverse-measure flag and start index,
                // while the rows panel uses the row ones.
                return IsReverseCellsMeasure;
            }
            set
            {
                IsReverseCellsMeasure = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override int ReverseAxisStartInxed
        {
            get
            {
                return ReverseCellStartIndex;
            }
            set
            {
                ReverseCellStartIndex = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override ScrollBar PanelScrollBar
        {
            get { return ScrollInfo.HorizontalScrollBar; }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override double OverrideScrollMax
        {
            get
            {
                // A value of -1 means no override, which is the value InitializeLayout resets it
                // to.
                return GridLayout.OverrideHorizontalMax;
            }
            set
            {
                GridLayout.OverrideHorizontalMax = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override double VisibleHeaderDemension
        {
            get
            {
                return GridLayout.VisibleColumnsWidth;

            }
            set
            {
                GridLayout.VisibleColumnsWidth = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override AxisProvider AxisHeaderCellProvider
        {
            get { return GridLayout.ColumnHeaderCellsProvider; }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override PivotRowBaseCollection PrivateRows
        {
            // Created from the layout's header-row collection on first access and then cached for
            // the panel's lifetime.
            get { return _rows ?? (_rows = new PivotRowBaseCollection(GridLayout.PrivateRowsForColumnPanel)); }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override PivotColumnBaseCollection PrivateColumns
        {
            // Created from the layout's data columns on first access and then cached, so index i
            // here matches DataColumns index i as used below.
            get { return _columns ?? (_columns = new PivotColumnBaseCollection(GridLayout.Columns)); }
        }

        #endregion

        #region Overrides Methods
        /// <summary>
        /// 
        /// </summary>
        protected override void CreateRowOffset()
        {
            // Stacks every header row from top 0, so each offset is the sum of the heights above
            // it. For example, heights 20 and 25 give offsets 0 and 20. All header rows are
            // treated as visible.
            RowOffset.Clear();
            VisibleRows.Clear();
            double tempTopOffset = 0;
            foreach (PivotHeaderRow row in PrivateRows)
            {
                RowOffset[row] = tempTopOffset;
                tempTopOffset += row.Height;
                VisibleRows.Add(row);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void CreateColumnOffset()
        {
            ColumnOffset.Clear();
            VisibleColumns.Clear();
            double tempLeftOffset = 0;
            // Only the window of data columns the layout reports as visible gets offsets. The
            // first visible column starts at 0 whatever its absolute index.
            for (int i = GridLayout.VisibleColumnStartIndex,
                n = GridLayout.VisibleColumnStartIndex + GridLayout.VisibleColumnsCount;
                i < n;
                i++)
            {
                PivotDataColumn column = (PivotDataColumn)PrivateColumns[i];
                ColumnOffset[column] = tempLeftOffset;
                VisibleColumns.Add(column);
                tempLeftOffset += column.ColumnWidth;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="startIndex"></param>
        /// <param name="visibleCount"></param>
        /// <returns></returns>
        protected override Collection<PivotHeaderCell> GetVisibleHeaderCells(int startIndex, int visibleCount)
        {
            return GridLayout.GetVisibleColumnsHeaderCells(startIndex, visibleCount);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="currentLastAxisIndex"></param>
        /// <param name="cellSize"></param>
        /// <param name="axis"></param>
        /// <returns></returns>
        protected override double SetCellAxisAndMeasure(PivotHeaderCell cell, int currentLastAxisIndex, Size cellSize, out INotifyPropertyChanged axis)
        {
            // The header cell's axis is the data column at the last index it covers, and its
            // extent is the larger of that column's width and the cell's desired width.
            axis = PrivateColumns[currentLastAxisIndex];
            return Math.Max(PrivateColumns[currentLastAxisIndex].ColumnWidth, cellSize.Width);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="finalSize"></param>
        protected override void CorrectFirstAxis(Size finalSize)
        {
            // When arranged taller than measured, the first header row absorbs all the extra
            // height and the offsets are rebuilt. A final size that is shorter changes nothing.
            if (finalSize.Height > DesiredSize.Height)
            {
                PrivateRows[0].HeightInternal += finalSize.Height - DesiredSize.Height;
                CreateRowOffset();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="leftOffset"></param>
        /// <param name="topOffset"></param>
        protected override void EstimateOffsets(out double leftOffset, out double topOffset)
        {
            topOffset = 0;
            leftOffset = 0;

            // The horizontal offset is the scroll fraction times the width of the first visible
            // column with a positive width; zero-width columns are skipped. For example, value 2.4
            // with a first non-empty width of 50 gives leftOffset 20. topOffset stays 0 in this
            // panel.
            if (PanelScrollBar != null)
            {
                double val = PanelScrollBar.Value;
                double fractVal = val - (int)val;
                for (int i = 0; i < VisibleColumns.Count; i++)
                {
                    if (VisibleColumns[i].ColumnWidth <= 0)
                    {
                        continue;
                    }

                    leftOffset = VisibleColumns[i].ColumnWidth * fractVal;
                    break;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override double DeterminateAvailableDimension(Size availableSize)
        {
            // The base logic fills along width for this panel.
            return availableSize.Width;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="currentIndex"></param>
        /// <param name="cellSize"></param>
        /// <returns></returns>
        protected override double GetBiggerDimension(int currentIndex, Size cellSize)
        {
            // Same rule as SetCellAxisAndMeasure, but without reporting the axis.
            return Math.Max(PrivateColumns[currentIndex].ColumnWidth, cellSize.Width);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override Size EstimatePanelDesireSize()
        {
            // The desired height covers every header row, while the desired width covers only the
            // visible window of data columns, matching the offsets built above.
            double height = 0;
            foreach (PivotHeaderRow row in PrivateRows)
            {
                height += row.Height;
            }
            double width = 0;
            for (int i = GridLayout.VisibleColumnStartIndex,
                n = GridLayout.VisibleColumnStartIndex + GridLayout.VisibleColumnsCount;
                i < n;
                i++)
            {
                PivotDataColumn column = (PivotDataColumn)PrivateColumns[i];
                width += column.ColumnWidth;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void ResetInvisibleAxis()
        {
            // Runs only with ParentInFront. Each header cell whose column has no offset lies
            // outside the visible window, so its widths are set to 0 and it gets offset 0.
            if (GridLayout.Grid.ParentInFront)
            {
                foreach (PivotHeaderCell headerCell in HeaderCells)
                {
                    PivotColumnBase column = headerCell.Column;
                    int columnIndex = PrivateColumns.IndexOf(column);
                    if (ColumnOffset.ContainsKey(column))
                    {
                        continue;
                    }

                    column.ColumnWidth = 0;
                    column.MaxColumnWidthFromDataCell = 0;
                    ColumnOffset[column] = 0;

                    // The collapsed column is inserted before the first visible column with a
                    // higher index in PrivateColumns, which keeps the order. A column that comes
                    // after every visible column gets an offset but is not added to
                    // VisibleColumns.
                    for (int j = 0; j < VisibleColumns.Count; j++)
                    {
                        int visibleColumnIndex = PrivateColumns.IndexOf(VisibleColumns[j]);
                        if (columnIndex < visibleColumnIndex)
                        {
                            VisibleColumns.Insert(j, column);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="startIndex"></param>
        protected override void ResetVisibleAxis(int startIndex)
        {
            // Resets the automatic width of at most 50 data columns from startIndex, capped at the
            // column count. Columns with a user-set width keep it.
            int count = Math.Min(startIndex + 50, Grid.DataColumns.Count);

            for (int i = startIndex; i < count; i++)
            {
                PivotDataColumn column = Grid.DataColumns[i];
                if (column.IsColumnWidthSetFrom)
                {
                    continue;
                }

                column.ColumnWidth = 0;
            }
        }

        #endregion
    }
}
