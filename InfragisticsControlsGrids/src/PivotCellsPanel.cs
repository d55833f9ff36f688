/*
 * Lays out the data cells of one pivot data row from left to right. It shows only the cells that
 * fit the available width, starting at the column given by the horizontal scroll bar. A row is
 * attached through OnAttached and detached through OnReleased, and while no row is attached both
 * layout passes return a zero size. MeasureOverride rebuilds _visibleCells, grows the row height
 * and each column's data-derived width from the rendered cell sizes, and releases cells that left
 * the view. ArrangeOverride then places those same cells, shifted left by the fractional part of
 * the scroll value. The hover handlers refresh either every visible cell or only the hovered one,
 * depending on the row's hover mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics;
using Infragistics.Controls.Primitives;
using Infragistics.DragDrop;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Collections;


namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// 
    /// </summary>
    public class PivotCellsPanel : PivotScrollPanel
    {
        /// <summary>
        /// Cells chosen by the last measure pass, in left-to-right order. ArrangeOverride,
        /// ReleaseCells and the hover handlers all read this list, and only MeasureOverride refills
        /// it.
        /// </summary>
        private readonly List<PivotCellBase> _visibleCells;

        #region ctor

        /// <summary>
        /// 
        /// </summary>
        public PivotCellsPanel()
        {
            _visibleCells = new List<PivotCellBase>();
        }
        #endregion // ctor
        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public PivotDataRow Row
        {
            get;
            private set;
        }

        #endregion //Properties
        #region Overridden Methods
        /// <summary>
        /// 
        /// </summary>
        /// <param name="finalSize"></param>
        /// <returns></returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            base.ArrangeOverride(finalSize);
            if (Row == null)
            {
                return new Size(0, 0);
            }

            // The integer part of the scroll value is the first visible column index, and the
            // fraction is how much of that column is scrolled off. For example, a value of 3.25
            // with column 3 at width 80 gives startPoint 20, so the first cell is drawn from x =
            // -20.
            ScrollBar horScrollBar = ScrollInfo.HorizontalScrollBar;
            double startPoint = 0;
            if (horScrollBar!=null && horScrollBar.Visibility == Visibility.Visible)
            {
                double curValue = horScrollBar.Value;
                double valuefractPart = curValue - (int)curValue;
                startPoint = Grid.DataColumns[(int)curValue].ColumnWidth * valuefractPart;
            }


            double leftPoint = -startPoint;
            foreach (PivotCellBase cell in _visibleCells)
            {
                // A cell without a realized control is skipped and does not advance leftPoint, so
                // the cells after it move left into its place.
                if (cell.Control == null)
                {
                    continue;
                }
                var point = new Point(leftPoint, 0);
                Rect rect = new Rect(point, new Size(cell.Column.ColumnWidth, cell.Row.Height));
                cell.Control.Arrange(rect);
                // A z-index of -2 keeps the cell controls beneath any sibling in this panel with a
                // higher z-index.
                Canvas.SetZIndex(cell.Control, -2);
                leftPoint += cell.Column.ColumnWidth;
            }

            return finalSize;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="availableSize"></param>
        /// <returns></returns>
        protected override Size MeasureOverride(Size availableSize)
        {
            if (Row == null)
            {
                return new Size(0, 0);
            }

            Size resSize;
            double totalWidth = 0;

            ScrollBar scrollBar = ScrollInfo.HorizontalScrollBar;
            // The integer part of the scroll value picks the first cell; without a horizontal
            // scroll bar the row starts at cell 0.
            int currIndex = scrollBar != null ? (int)scrollBar.Value : 0;

            // The previous set is copied before clearing so that ThrowOutUnusedCells can compare
            // it with the rebuilt list after the loop.
            List<PivotCellBase> prevVisibleCells = new List<PivotCellBase>(_visibleCells);
            _visibleCells.Clear();

            // Cells are taken until their widths cover the available width or the row runs out of
            // cells, so an infinite available width takes every remaining cell.
            while (totalWidth < availableSize.Width
                    && currIndex < Row.Cells.Count)
            {
                PivotCellBase cell = Row.Cells[currIndex];
                // A user-set row height or column width constrains the render; otherwise the cell
                // is offered the whole available height or width.
                double cellHeight = cell.Row.IsHeightSetFromUser ? cell.Row.Height : availableSize.Height;
                double cellWidth = cell.Column.IsColumnWidthSetFrom ? cell.Column.ColumnWidth : availableSize.Width;

                resSize = RenderCell(cell, cellWidth, cellHeight);

                // The row height and the column's data-derived width only grow here, so the
                // tallest and widest cells rendered so far set them.
                if (Row.Height < resSize.Height)
                {
                    Row.HeightInternal = resSize.Height;
                }

                if (cell.Column.MaxColumnWidthFromDataCell < resSize.Width)
                {
                    cell.Column.MaxColumnWidthFromDataCell = resSize.Width;
                }

                _visibleCells.Add(cell);



                // Only the first cell can count partially, and only when the scroll value has a
                // fraction. With ColumnWidth 80 and value 3.25 it adds 80 × 0.75 = 60, the part
                // still on screen. Every other cell adds its MaxColumnWidthFromDataCell.
                if (totalWidth == 0 && scrollBar != null)
                {
                    double scrollFraction = scrollBar.Value - (int)scrollBar.Value;
                    if (scrollFraction == 0)
                    {
                        totalWidth += cell.Column.MaxColumnWidthFromDataCell;
                    }
                    else
                    {
                        double leftW = cell.Column.ColumnWidth * (1 - scrollFraction);
                        totalWidth += leftW;
                    }
                }
                else
                {
                    totalWidth += cell.Column.MaxColumnWidthFromDataCell;
                }

                currIndex++;
            }

            ThrowOutUnusedCells(prevVisibleCells);
            // The reported width is the covered width, which can exceed availableSize.Width by the
            // overshoot of the last cell taken.
            return new Size(totalWidth, Row.Height);
        }

        #endregion //Overridden Methods

        #region Base Overrides

        /// <summary>
        /// 
        /// </summary>
        public override void ReleaseCells()
        {
            // After this, arrange places nothing until the next measure refills the list.
            foreach (PivotCell cell in _visibleCells)
            {
                ReleaseCell(cell);
            }
            _visibleCells.Clear();
        }
        #endregion

        #region Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="row"></param>
        protected internal virtual void OnAttached(PivotDataRow row)
        {
            if (row != null)
            {
                // A null row leaves the current Row and Grid unchanged.
                Row = row;
                Grid = row.GridLayout.Grid;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        protected internal virtual void OnReleased()
        {
            // Row is cleared first, so measure and arrange return a zero size from here on.
            Row = null;
            ReleaseCells();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cell"></param>
        protected override void OnCellMouseLeave(PivotGridCellBase cell)
        {
            // In whole-row hover mode every visible cell refreshes its state so the row updates
            // together; otherwise only the cell the pointer left is refreshed.
            if (Row.ResolveRowHover == PivotRowHoverType.Row)
            {
                foreach (PivotCell c in _visibleCells)
                {
                    c.EnsureCurrentState();
                }
            }
            else if(cell != null)
            {
                cell.EnsureCurrentState();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="cell"></param>
        protected override void OnCellMouseOver(PivotGridCellBase cell)
        {
            // Same rule as OnCellMouseLeave: the whole row refreshes in row hover mode, otherwise
            // only the entered cell.
            if (Row.ResolveRowHover == PivotRowHoverType.Row)
            {
                foreach (PivotCell c in _visibleCells)
                {
                    c.EnsureCurrentState();
                }
            }
            else if (cell != null)
            {
                cell.EnsureCurrentState();
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="previousVisibleCells"></param>
        protected void ThrowOutUnusedCells(IEnumerable<PivotCellBase> previousVisibleCells)
        {
            if (previousVisibleCells==null)
            {
                return;
            }
            // The query is deferred and runs against the already rebuilt _visibleCells. Only cells
            // that left the view and still hold a control are released, so cells still in view
            // keep their controls.
            var unusedCells = from cell in previousVisibleCells
                            where !_visibleCells.Contains(cell) && 
                                  cell.Control != null
                            select cell;

            foreach (PivotCellBase cell in unusedCells)
                {
                    ReleaseCell(cell);
                }
            }
        #endregion // Methods
        }

        }
