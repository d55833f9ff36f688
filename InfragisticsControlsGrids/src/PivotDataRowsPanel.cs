using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Infragistics.DragDrop;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using Infragistics.RecyclingManager;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Scroll panel that shows only the data rows in view, starting at the row given by the
    /// vertical scrollbar value, and recycles row controls through Manager; shows the empty cell
    /// when no measure is selected.
    /// </summary>
    public class PivotDataRowsPanel : PivotScrollPanel
    {
        #region Constructor

        public PivotDataRowsPanel()
        {
            DropTarget dt = new DropTarget
            {
                IsDropTarget = true,
                DropTargetMarkerBrush = new SolidColorBrush(Colors.LightGray)
            };
            // Only drags on the "Measures" channel can drop here.
            dt.DropChannels.Add("Measures");
            DragDropManager.SetDropTarget(this, dt);
            XamPivotGrid.SetPivotPartType(this, PivotPartType.Measures);

            _visibleRows = new List<PivotDataRow>();

            _nonReleasedRows = new Collection<PivotDataRow>();

            _clipRg = new RectangleGeometry();
            // The clip rectangle is resized to the final size on each arrange, so rows shifted up
            // by the partial-row offset are cut off at the top.
            Clip = _clipRg; // This eliminates double rendering of the header row in certain highly scrolled scenarios...
        }

        #endregion // Constructor

        #region Accessors

        protected virtual PivotCell EmptyPivotCell => GridLayout.EmptyPivotCell;
        #endregion // Accessors

        private readonly IList<PivotDataRow> _visibleRows;
        private readonly Collection<PivotDataRow> _nonReleasedRows;
        private readonly RectangleGeometry _clipRg;

        #region Overrides

        protected override Size ArrangeOverride(Size finalSize)
        {
            // base.ArrangeOverride("may" set element heights on the visible rows), 
            // so StackPanel - Align the visible controls begining at (0, 0) and
            // up to "total" visible height...
            base.ArrangeOverride(finalSize);

            _clipRg.Rect = new Rect(0, 0, finalSize.Width, finalSize.Height);
            // Arrange the Empty cell if no Measure groups are selected...
            if (!Grid.GridLayout.IsMeasureSelected)
                return ArrangeEmptyCell(finalSize);

            // Then, HIDE the EmptyCell...
            if (EmptyPivotCell.Control != null)
                EmptyPivotCell.Control.Arrange(new Rect(-1000, -1000, 0, 0));

            // Then, HIDE the non-released elements...
            foreach (var row in _nonReleasedRows)
            {
                if (row.Control != null)
                    row.Control.Arrange(new Rect(-1000, -1000, 0, 0));
            }
            // Rows that were not released are hidden once and then forgotten; a later release
            // attempt happens only if they fall out of view again.
            _nonReleasedRows.Clear();
            // ..."else", make sure the rows are aligned correctly with (0, 0)...
            double xtrHeightToOffset = 0;
            var verSb = ScrollInfo.VerticalScrollBar;
            if (verSb != null && verSb.Visibility == Visibility.Visible)
            {
                // Calculate extra height to offset becasue of the partially visible 0-th row...
                double topDataRow = verSb.Value;
                // Fraction of the top row scrolled out of view; e.g. value 4.25 with row 4 being
                // 20 high gives an offset of 5.
                double xtraTopPercent = topDataRow - (int)topDataRow;
                xtrHeightToOffset = Grid.DataRows[(int)topDataRow].Height * xtraTopPercent;
            }
            // Starts negative so the partially scrolled top row is drawn above the panel's origin
            // and clipped.
            double y = -xtrHeightToOffset;
            foreach (var row in _visibleRows)
            {
                row.Control.Arrange(new Rect(0, y, finalSize.Width, row.Height));
                // Keeps the data rows behind other children of the panel.
                Canvas.SetZIndex(row.Control, -1);
                y += row.Height;
            }
            //
            return finalSize;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (!GridLayout.IsMeasureSelected)
                return RenderEmptyCell();

            // 0. Store the previous set of visible rows...
            var prevVisibleRows = new List<PivotDataRow>(_visibleRows);
            // The previous set is copied first so rows that drop out of view can be released after
            // the new set is built.
            _visibleRows.Clear();

            var vertSB = ScrollInfo.VerticalScrollBar;
            double topDataRow = vertSB?.Value ?? 0;
            // 1. Start rendering rows UNTIL we fit the available space, or the data result ends...
            int startRowIndex = (int)topDataRow;
            double totalHeight = 0;
            double maxWidth = 0;
            // Stops at whichever comes first, a filled viewport or the last data row; an empty
            // DataRows list gives a size of 0 by 0.
            while (totalHeight < availableSize.Height && startRowIndex < Grid.DataRows.Count)
            {
                var row = Grid.DataRows[startRowIndex];

                // 3. Get the Max(Width) and Height...
                maxWidth = Math.Max(RenderRow(row, availableSize).Width, maxWidth);
                // "appears first row is partialy drawn - take in count this fact while calculating the "totalHeight" value.
                if (totalHeight == 0 && vertSB != null)
                {
                    // Only the visible part of the first row counts toward the height; e.g. value
                    // 2.5 with a 40-high row adds 20.
                    double xtraTopPercent = vertSB.Value - (int)vertSB.Value;
                    if (xtraTopPercent == 0)
                        totalHeight += row.Height;
                    else
                    {
                        double yVisPart = row.Height * (1 - xtraTopPercent);
                        totalHeight += yVisPart;
                    }
                }
                else
                    totalHeight += row.Height;
                // The index moves on even when RenderRow returns Size.Empty for a null row, so the
                // loop always ends.
                startRowIndex++;
                // 2. Record as visible row...
                _visibleRows.Add(row);
            }

            // 1. Release the rows, that are currently NOT visible, so then can be returned back to repurpose (if possible)
            // by the PivotScrollPanel...
            ThrowoutUnusedRows(prevVisibleRows);
            //
            return new Size(maxWidth, totalHeight);
        }

        /// <summary>
        /// Releases every visible row and the empty cell; rows the manager refuses are kept in
        /// _nonReleasedRows and hidden on the next arrange.
        /// </summary>
        public virtual void ReleaseRows()
        {
            foreach (var row in _visibleRows)
            {
                ReleaseRow(row);
            }
            ReleaseCell(EmptyPivotCell); // Also ReleaseCell for the EmptyPivotCell...
            _visibleRows.Clear();
        }
        #endregion // Overrides
        #region Methods

        #region MeasureOverride

        protected virtual Size RenderRow(PivotDataRow row, Size availableSize)
        {
            // check for empty row...
            if (row == null) return Size.Empty;

            // A row gets a control from the recycling manager only when it has none yet.
            if (row.Control == null)
                Manager.AttachElement(row, this);
            // Check again...
            if (row.Control != null)
            {
                // Measure is invalidated first so a recycled control re-measures for its new row
                // rather than keeping its old desired size.
                row.Control.InvalidateMeasure();
                row.Control.Measure(availableSize);
                return row.Control.DesiredSize;
            }
            // fallback
            return availableSize;
        }
        /// <summary>
        /// Measures the empty cell without limits and only grows the row height and column width to
        /// fit it, never shrinks them.
        /// </summary>
        private Size RenderEmptyCell()
        {
            // Measure the PivotCell...
            var cellSz = RenderCell(EmptyPivotCell, double.PositiveInfinity, double.PositiveInfinity);
            // Set out Row.Height acording to "cellSz.Height" (if different)...
            if (EmptyPivotCell.Row.Height < cellSz.Height)
                EmptyPivotCell.Row.HeightInternal = cellSz.Height;
            // Set out Col.Width acording to "cellSz.Width" if different...
            if (EmptyPivotCell.Column.ColumnWidth < cellSz.Width)
                EmptyPivotCell.Column.MaxColumnWidthFromDataCell = cellSz.Width;
            //
            return cellSz;
        }
        #endregion //MeasureOverride

        #region ArrangeOverride
        private Size ArrangeEmptyCell(Size finalSize)
        {
            // A zero visible rows height or columns width falls back to the cell's own desired
            // size.
            var r = new Rect(0, 0, 0, 0)
            {
                Height = Grid.GridLayout.VisibleRowsHeight == 0
                    ? EmptyPivotCell.Control.DesiredSize.Height
                    : Grid.GridLayout.VisibleRowsHeight,
                Width = Grid.GridLayout.VisibleColumnsWidth == 0
                    ? EmptyPivotCell.Control.DesiredSize.Width
                    : Grid.GridLayout.VisibleColumnsWidth
            };
            // 
            EmptyPivotCell.Control.Arrange(r);
            return finalSize;
        }
        #endregion // ArrangeOverride

        /// <summary>
        /// Releases only rows that left the view and still hold a control.
        /// </summary>
        private void ThrowoutUnusedRows(IEnumerable<PivotDataRow> previousVisibleRows)
        {
            foreach (var prevRow in previousVisibleRows)
            {
                // Not current visible, but WITH control...
                if(!_visibleRows.Contains(prevRow) && prevRow.Control != null)
                    ReleaseRow(prevRow);
            }
        }

        private void ReleaseRow(PivotDataRow row)
        {
            // A false result means the manager kept the element; it is queued to be hidden
            // off-screen in ArrangeOverride.
            if (!Manager.ReleaseElement(row, this))
                _nonReleasedRows.Add(row);
        }

        #endregion // Methods
    }
}
