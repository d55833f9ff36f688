/*
 * Adapts the shared header-panel logic to the row header area, where the data axis runs
 * vertically. Each override maps an axis-neutral hook of the base class onto heights, the vertical
 * scroll bar, or the layout's row window. Visible data rows come from VisibleRowStartIndex and
 * VisibleRowsCount, and the header columns come from PrivateColumnsForRowPanel. The vertical
 * scroll maximum and the visible height are written back to the layout. Like PivotColumnsPanel, it
 * registers as a drop target for four field channels and tags itself as the rows part.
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
    public class PivotRowsPanel : PivotHeaderPanel
    {
        private PivotRowBaseCollection _rows;
        private PivotColumnBaseCollection _columns;

        #region ctor
        /// <summary>
        /// 
        /// </summary>
        public PivotRowsPanel()
        {
            // Accepts drops from the four channels added below and draws a green marker over a
            // pending drop.
            var dtRows = new DropTarget()
                             {
                                 IsDropTarget = true,
                                 DropTargetMarkerBrush = new SolidColorBrush(Colors.Green)
                             };
            dtRows.DropChannels.Add("MeasureList");
            dtRows.DropChannels.Add("Rows");
            dtRows.DropChannels.Add("Columns");
            dtRows.DropChannels.Add("Filters");

            DragDropManager.SetDropTarget(this, dtRows);
            XamPivotGrid.SetPivotPartType(this, PivotPartType.Rows);
        }
        #endregion

        #region Overrides Properties
        /// <summary>
        /// 
        /// </summary>
        protected override bool IsReverseMeasure
        {
            get
            {
                // This panel uses the row reverse-measure flag and start index, while the columns
                // panel uses the cell ones.
                return IsReverseRowsMeasure;
            }
            set
            {
                IsReverseRowsMeasure = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override int ReverseAxisStartInxed
        {
            get
            {
                return ReverseRowStartIndex;
            }
            set
            {
                ReverseRowStartIndex = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override ScrollBar PanelScrollBar
        {
            get { return ScrollInfo.VerticalScrollBar; }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override AxisProvider AxisHeaderCellProvider
        {
            get { return GridLayout.RowHeaderCellsProvider; }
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
                return GridLayout.OverrideVerticalMax;
            }
            set
            {
                GridLayout.OverrideVerticalMax = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override double VisibleHeaderDemension
        {
            get
            {
                // Stores the visible height on the layout, which InitializeLayout resets to 0.
                return GridLayout.VisibleRowsHeight;

            }
            set
            {
                GridLayout.VisibleRowsHeight = value;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override PivotRowBaseCollection PrivateRows
        {
            // Created from the layout's data rows on first access and cached, so index i here is
            // the same row as the layout's Rows[i].
            get { return _rows ?? (_rows = new PivotRowBaseCollection(GridLayout.Rows)); }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override PivotColumnBaseCollection PrivateColumns
        {
            // Created from the header columns that the layout builds from the row-axis depth, and
            // then cached.
            get { return _columns ?? (_columns = new PivotColumnBaseCollection(GridLayout.PrivateColumnsForRowPanel)); }
        }
        #endregion // Overrides Properties

        #region Overrides Methods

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
            // The header cell's axis is the data row at the last index it covers, and its extent
            // is the larger of that row's height and the cell's desired height.
            axis = PrivateRows[currentLastAxisIndex];
            return Math.Max(PrivateRows[currentLastAxisIndex].Height, cellSize.Height);
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void CreateColumnOffset()
        {
            ColumnOffset.Clear();
            VisibleColumns.Clear();
            double tempLeftOffset = 0;
            // Every header column is placed left to right from 0. For example, widths 20 and 60
            // give offsets 0 and 20.
            foreach (PivotHeaderColumn column in PrivateColumns)
            {
                ColumnOffset[column] = tempLeftOffset;
                tempLeftOffset += column.ColumnWidth;
                VisibleColumns.Add(column);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void CreateRowOffset()
        {
            RowOffset.Clear();
            VisibleRows.Clear();
            double tempTopOffset = 0;
            // Only the window of data rows the layout reports as visible gets offsets, starting at
            // 0 for the first visible row.
            for (int i = GridLayout.VisibleRowStartIndex, n = GridLayout.VisibleRowStartIndex + GridLayout.VisibleRowsCount; i < n; i++)
            {
                PivotDataRow row = (PivotDataRow)PrivateRows[i];
                RowOffset[row] = tempTopOffset;
                VisibleRows.Add(row);
                tempTopOffset += row.Height;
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
            return GridLayout.GetVisibleRowsHeaderCells(startIndex, visibleCount);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="finalSize"></param>
        protected override void CorrectFirstAxis(Size finalSize)
        {
            // When arranged wider than measured, the first header column absorbs the extra width
            // and the offsets are rebuilt. For example, desired 120 and final 150 add 30.
            if (finalSize.Width > DesiredSize.Width)
            {
                PrivateColumns[0].ColumnWidth += finalSize.Width - DesiredSize.Width;
                CreateColumnOffset();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="leftOffset"></param>
        /// <param name="topOffset"></param>
        protected override void EstimateOffsets(out double leftOffset, out double topOffset)
        {
            leftOffset = 0;
            topOffset = 0;

            // The vertical offset is the scroll fraction times the height of the first visible row
            // with a positive height; zero-height rows are skipped. For example, value 7.5 with
            // height 24 gives topOffset 12. leftOffset stays 0 in this panel.
            if (PanelScrollBar != null)
            {
                double val = PanelScrollBar.Value;
                double fractVal = val - (int)val;
                for (int i = 0; i < VisibleRows.Count; i++)
                {
                    if (VisibleRows[i].Height <= 0)
                    {
                        continue;
                    }

                    topOffset = VisibleRows[i].Height * fractVal;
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
            // The base logic fills along height for this panel.
            return availableSize.Height;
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
            return Math.Max(PrivateRows[currentIndex].Height, cellSize.Height);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected override Size EstimatePanelDesireSize()
        {
            // The desired width covers every header column, while the desired height covers only
            // the visible window of data rows, matching the offsets built above.
            double width = 0;

            foreach (PivotHeaderColumn column in PrivateColumns)
            {
                width += column.ColumnWidth;
            }

            double height = 0;
            for (int i = GridLayout.VisibleRowStartIndex,
                n = GridLayout.VisibleRowStartIndex + GridLayout.VisibleRowsCount;
                i < n;
                i++)
            {
                PivotDataRow row = (PivotDataRow)PrivateRows[i];
                height += row.Height;
            }
            return new Size(width, height);
        }

        /// <summary>
        /// 
        /// </summary>
        protected override void ResetInvisibleAxis()
        {
            // Runs only with ParentInFront. Each header cell whose row has no offset lies outside
            // the window, so the row is collapsed to height 0 and given offset 0.
            if (GridLayout.Grid.ParentInFront)
            {

                foreach (PivotHeaderCell headerCell in HeaderCells)
                {
                    PivotDataRow row = (PivotDataRow)headerCell.Row;
                    int rowIndex = PrivateRows.IndexOf(row);

                    double val;
                    if (RowOffset.TryGetValue(row, out val))
                    {
                        continue;
                    }

                    row.HeightInternal = 0;
                    RowOffset[row] = 0;
                    // The collapsed row is inserted before the first visible row with a higher
                    // index in PrivateRows, which keeps the order. A row that comes after every
                    // visible row gets an offset but is not added to VisibleRows.
                    for (int j = 0; j < VisibleRows.Count; j++)
                    {
                        int visibleRowIndex = PrivateRows.IndexOf(VisibleRows[j]);
                        if (rowIndex < visibleRowIndex)
                        {
                            VisibleRows.Insert(j, row);
                            break;
                        }
                    }

                }
            }
        }

        #endregion // Overrides
    }
}
