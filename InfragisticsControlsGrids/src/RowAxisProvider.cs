/*
 * Maps the row axis of an OLAP result onto the pivot grid's row header cells. Tuples become grid
 * rows, and each hierarchy's levels become header columns. Rows and Columns wrap the layout's
 * collections once and are then reused, and MaxAxisTupleDepth gives the cumulative column
 * boundaries of the hierarchies. GetCell picks the innermost member of a tuple that does not
 * merely repeat its neighbours, then reuses or creates a PivotRowHeaderCell for it and records new
 * cells in CreatedCell by member. The remaining overrides supply the row-specific index checks,
 * spans, toggle rules and fake cell creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Provides calculation functionality for XamPivotGrid row headers.
    /// </summary>
    public class RowAxisProvider : AxisProvider
    {
        #region Fields
        private PivotRowBaseCollection _rows;

        private PivotColumnBaseCollection _columns;
        #endregion // Fields

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the<see cref="RowAxisProvider"/> class.
        /// </summary>
        /// <param name="gridLayout">The grid layout.</param>
        /// <param name="isParentInFront">if set to <c>true</c> [is parent in front].</param>
        public RowAxisProvider(PivotGridLayout gridLayout, bool isParentInFront)
            : base(gridLayout, isParentInFront)
        { }
        #endregion // Constructor

        #region Overrides Members
        #region Rows
        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>The rows.</value>
        protected override PivotRowBaseCollection Rows
        {
            // Wrapped on first read and cached, so every later read returns the same collection
            // instance.
            get { return _rows ?? (_rows = new PivotRowBaseCollection(this.GridLayout.Rows)); }
        }
        #endregion // Rows

        #region Columns
        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        protected override PivotColumnBaseCollection Columns
        {
            get { return _columns ?? (_columns = new PivotColumnBaseCollection(this.GridLayout.PrivateColumnsForRowPanel)); }
        }
        #endregion // Columns

        #region MaxAxisTupleDepth
        /// <summary>
        /// Gets the max row axis tuple depth.
        /// </summary>
        /// <value>The max row axis tuple depth.</value>
        protected override int[] MaxAxisTupleDepth
        {
            // Entry i is the number of header columns taken by hierarchies 0 through i together;
            // for example, [2,5] gives hierarchy 0 columns 0-1 and hierarchy 1 columns 2-4.
            get { return this.GridLayout.Result.RowAxis.MaxDepthAxis; }
        }
        #endregion // MaxAxisTupleDepth

        #region GetCell
        internal override PivotHeaderCell GetCell(int tupleIndex)
        {
            var rowTuple = this.AxisTuples[tupleIndex];
            if (rowTuple.Members.Count < 1)
            {
                // we can't continue if no members on tuple
                // this is a legit state when both axis (row and column) are empty and than
                // no header cell must be returned.
                return null;
            }

            // Returns null when every member is skipped, as the column provider does.
            for (int i = rowTuple.Members.Count - 1; i >= 0; i--)
            {
                // At the ends of the axis the missing neighbour is null, which switches off the
                // matching checks below.
                var tupleBefore = tupleIndex - 1 < 0 ? null : this.AxisTuples[tupleIndex - 1];
                var tupleAfter = tupleIndex + 1 >= this.AxisTuples.Count ? null : this.AxisTuples[tupleIndex + 1];

                // Members are tried from innermost to outermost. On the first tuple, a member
                // shared with the next tuple is skipped. Elsewhere, a member shared with both
                // neighbours is skipped. A skipped member hands the tuple to the next outer
                // member.
                if (tupleIndex == 0 && tupleAfter != null &&
                    rowTuple.Members[i].UniqueName == tupleAfter.Members[i].UniqueName)
                    continue;

                if (tupleBefore != null &&
                    rowTuple.Members[i].UniqueName == tupleBefore.Members[i].UniqueName &&
                    tupleAfter != null &&
                    rowTuple.Members[i].UniqueName == tupleAfter.Members[i].UniqueName)
                    continue;

                // the member must be serialized only if it is different from its tuple parent
                var member = rowTuple.Members[i];

                // index of member inside layout
                var realAxisIndex = rowTuple.Members[i].LevelDepth + (i == 0 ? 0 : this.MaxAxisTupleDepth[i - 1]);

                // get the correct column span
                int columnSpan = i == 0 ? this.MaxAxisTupleDepth[0] : this.MaxAxisTupleDepth[i] - this.MaxAxisTupleDepth[i - 1];
                // Trace with MaxAxisTupleDepth [2,5], i = 1 and LevelDepth 1: realAxisIndex is 1 +
                // 2 = 3 and the span is 5 - 2 - 1 = 2, so the cell covers columns 3 and 4.
                columnSpan -= member.LevelDepth;

                PivotHeaderCell headerCell;
                // A cell already known for this member at this tuple and member position is
                // returned as it is, with its spans left untouched.
                if (this.TryGetValue(member, out headerCell, tupleIndex, i))
                {
                    return headerCell;
                }

                var tmpHeaderCell = new PivotRowHeaderCell
                                    {
                                        Row = this.Rows[tupleIndex],
                                        Column = this.Columns[realAxisIndex],
                                        ColumnSpan = columnSpan,
                                        Member = rowTuple.Members[i],
                                        MemberIndex = i,
                                        Grid = this.GridLayout.Grid
                                    };

                // Only members that have children and are not totals get an expansion toggle.
                if (tmpHeaderCell.Member.ChildCount != 0 && !tmpHeaderCell.Member.IsTotal)
                    tmpHeaderCell.IsToggleVisible = true;

                // Keyed by member, so a later lookup finds this cell instead of building another
                // one.
                CreatedCell[member] = tmpHeaderCell;
                return tmpHeaderCell;
            }

            return null;
        }

        internal override void AddFakeAxisHeaderCell(IList<ITuple> axisTuples, PivotHeaderCell headerCell, ITuple tuple, int tupleIndex, int memberIndex, IMember member, int offsetIndex)
        {
            // The header cell contributes only its column; every other argument is passed through
            // unchanged.
            this.DataProvider.AddFakeRowHeaderCell(axisTuples, headerCell.Column, tuple, tupleIndex, memberIndex, member, offsetIndex);
        }

        protected override void VerifiedIndexes(out int axisIndex, out int hierarchyIndex, int rowIndex, int columnIndex)
        {
            // On this axis the row index is the tuple index and the column index is a header
            // column. The column bound is the last cumulative depth, so [2,5] accepts columns 0 to
            // 4.
            if (rowIndex > this.AxisTuples.Count - 1 || rowIndex < 0)
                throw new ArgumentOutOfRangeException("rowIndex");

            if (columnIndex > this.MaxAxisTupleDepth[this.MaxAxisTupleDepth.Length - 1] - 1 || columnIndex < 0)
                throw new ArgumentOutOfRangeException("columnIndex");

            axisIndex = rowIndex;
            hierarchyIndex = columnIndex;
        }

        protected override int DefineAxisIndex(PivotHeaderCell headerCell)
        {
            var realRow = ((PivotRowHeaderCell)headerCell).RealRow;
            // Starts from the position of the header's resolved data row.
            int current = this.Rows.IndexOf(realRow);

            // With parents in front, the index moves past each following tuple that repeats this
            // member at the same member position. The result is the first tuple after that run.
            if (headerCell.Grid.ParentInFront)
            {
                // A member that spans through the last tuple stops the walk at the end of
                // AxisTuples.
                while (current < this.AxisTuples.Count &&
                       this.AxisTuples[current].Members[headerCell.MemberIndex].UniqueName == headerCell.Member.UniqueName)
                    current++;
            }

            return current;
        }

        protected override int GetCellSpan(PivotHeaderCell headerCell)
        {
            // Along the row axis, a cell's span is its row span.
            return headerCell.RowSpan;
        }

        protected override void CheckCellToggleVisibility(PivotHeaderCell cell, int childCount)
        {
            // Each call grows the span by one row. A cell that covers several columns and has no
            // children loses its toggle.
            cell.RowSpan += 1;

            if (cell.ColumnSpan > 1 && childCount < 1)
                cell.IsToggleVisible = false;
        }

        protected override PivotHeaderCell CreateHeaderCell(int layoutIndex, int axisSpan, IMember member, int axisIndex, int memberIndex, int realAxisIndex)
        {
            // The as cast yields null when the row at this index is not a PivotDataRow.
            var row = this.Rows[axisIndex] as PivotDataRow;
            var column = this.Columns[layoutIndex];

            PivotHeaderCell headerCell;
            // A reused cell takes the new column span, a single row and this row, but keeps the
            // column it already had.
            if (this.TryGetValue(member, out headerCell, realAxisIndex, memberIndex))
            {
                headerCell.ColumnSpan = axisSpan;
                headerCell.RowSpan = 1;
                headerCell.Row = row;
                return headerCell;
            }

            headerCell = new PivotRowHeaderCell
            {
                Row = row,
                Column = column,
                ColumnSpan = axisSpan,
                Member = member,
                MemberIndex = memberIndex,
                Grid = this.GridLayout.Grid
            };

            // Registered like GetCell's new cells, so this member resolves to this cell from then
            // on.
            this.CreatedCell[member] = headerCell;
            return headerCell;
        }
        #endregion // GetCell
        #endregion // Overrides Members
    }
}
