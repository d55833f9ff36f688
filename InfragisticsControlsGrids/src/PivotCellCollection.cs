/*
 * Builds the cells of one pivot data row on demand. The cell count is the number of tuples on the
 * column axis of the grid layout's result, and a cell is created only when first read. It is
 * filled from the row's data cell and the column at the same index, then stored with
 * AddItemSilently so later reads return it.
 */
using Infragistics.Collections;
using System;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    public class PivotCellCollection : CollectionBase<PivotCell>
    {
        private readonly PivotDataColumnCollection _columns;

        public PivotDataRow Row { get; private set; }

        public PivotCellCollection(PivotDataRow row, PivotDataColumnCollection columns)
        {
            Row = row;
            _columns = columns;
        }

        public PivotCell this[PivotDataColumn column]
        {
            get
            {
                int index = _columns.IndexOf(column);
                return GetItem(index);
            }
        }

        protected override int GetCount()
        {
            if (Row.GridLayout.Result.ColumnAxis == null)
            {
                // With no column axis in the result, the row has no cells.
                return 0;
            }

            return Row.GridLayout.Result.ColumnAxis.Tuples.Count;
        }

        protected override PivotCell GetItem(int index)
        {
            var cell = base.GetItem(index);

            // A null entry means this index has not been read yet.
            if (cell == null)
            {
                ICell data = Row.GetDataCell(index);
                var pivotCell = new PivotCell { Column = _columns[index], Row = this.Row, Data = data, Grid = Row.GridLayout.Grid };
                AddItemSilently(index, pivotCell);

                return pivotCell;
            }

            return cell;
        }
    }
}
