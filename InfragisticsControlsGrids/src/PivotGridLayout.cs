/*
 * Holds the layout state of a pivot grid. This covers the data rows and columns, the header rows
 * and columns for the two header panels, the currently visible row and column windows, and the
 * scroll-maximum overrides. Two axis providers turn the tuples of the current result into header
 * cells and map members to real row and column indexes. They are rebuilt when the grid's
 * ParentInFront changes, and setting Result feeds them the tuples. InitializeLayout must follow a
 * new Result: it drops cached header cells, clears rows and usually columns, resets the windows,
 * rebuilds the header axes and copies the sort state onto the data columns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using System.ComponentModel;
using System.Windows;
using Infragistics.Controls.Grids;



namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// 
    /// </summary>
    public class PivotGridLayout
    {
        /// <summary>
        /// Created lazily by EmptyPivotCell and cleared by InitializeLayout, so it reflects the
        /// visible window at the first request after each layout.
        /// </summary>
        private PivotCell _emptyPivotCell;

        private AxisProvider _dataRowProvider;
        private AxisProvider _dataColumnProvider;

        private Collection<PivotHeaderCell> _rowHeaderCells;
        private Collection<PivotHeaderCell> _columnHeaderCells;
        private IResult _result;
        /// <summary>
        /// Set by a sort request or by KeepColumnsOnNextLayout, and consumed by the next
        /// InitializeLayout, which then skips clearing Columns once.
        /// </summary>
        private bool _isUpdateFromSorting;


        #region ctor

        /// <summary>
        /// 
        /// </summary>
        /// <param name="grid"></param>
        public PivotGridLayout(XamPivotGrid grid)
        {
            Grid = grid;
            // The handler rebuilds both axis providers whenever ParentInFront changes.
            Grid.PropertyChanged += GridPropertyChanged;
            Rows = new PivotDataRowCollection(this);
            Columns = new PivotDataColumnCollection(this);
            PrivateColumnsForRowPanel = new PivotHeaderColumnCollection();
            PrivateRowsForColumnPanel = new PivotHeaderRowCollection();

            // -1 marks a scroll maximum as not overridden; InitializeLayout restores this value.
            OverrideVerticalMax = -1;
            OverrideHorizontalMax = -1;

            VisibleRowsHeaderCells = new Collection<PivotHeaderCell>();
            VisibleColumnsHeaderCells = new Collection<PivotHeaderCell>();
            CreateDataProvider(grid);
        }
        #endregion //ctor

        /// <summary>
        /// 
        /// </summary>
        public PivotDataRowCollection Rows
        {
            get;
            private set;
        }

        /// <summary>
        /// 
        /// </summary>
        public PivotDataColumnCollection Columns
        {
            get;
            private set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Collection<PivotHeaderCell> VisibleRowsHeaderCells
        {
            get;
            private set;
        }

        /// <summary>
        /// 
        /// </summary>
        public Collection<PivotHeaderCell> VisibleColumnsHeaderCells
        {
            get;
            private set;
        }

        #region Properties
        /// <summary>
        /// 
        /// </summary>
        public bool IsMeasureSelected
        {
            get
            {
                // True only when a data source exists and has at least one measure.
                if (Grid.DataSource == null)
                {
                    return false;
                }

                if (Grid.DataSource.Measures.Count != 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Get an Empty Pivot Cell. Once it is requested, it is created internally.
        /// </summary>
        public PivotCell EmptyPivotCell
        {
            get
            {
                // The cell spans the whole visible window, at least 1 by 1 when the counts are
                // zero, and shows the localized empty-measures text. It requires Rows and Columns
                // to have items at VisibleRowStartIndex and VisibleColumnStartIndex.
                return _emptyPivotCell ?? (_emptyPivotCell = new PivotCell
                                                       {
                                                           Row = Rows[VisibleRowStartIndex],
                                                           Column = Columns[VisibleColumnStartIndex],
                                                           ColumnSpan = VisibleColumnsCount == 0
                                                                            ? 1
                                                                            : VisibleColumnsCount,
                                                           RowSpan = VisibleRowsCount == 0 ? 1 : VisibleRowsCount,
                                                           Data = Infragistics.Resources.GetString("EmptyMeasuresAreaText"),
                                                           Grid = Grid
                                                       });
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public Collection<PivotHeaderCell> RowHeaderCells
        {
            get
            {
                // Header cells for the whole row axis are fetched from the provider once and
                // cached until InitializeLayout drops them.
                if (_rowHeaderCells == null)
                {
                    _rowHeaderCells = new Collection<PivotHeaderCell>();
                    _dataRowProvider.GetVisibleAxisHeaderCells(_rowHeaderCells);
                }
                return _rowHeaderCells;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public Collection<PivotHeaderCell> ColumnHeaderCells
        {
            get
            {
                if (_columnHeaderCells == null)
                {
                    // Same caching as RowHeaderCells, for the column axis.
                    _columnHeaderCells = new Collection<PivotHeaderCell>();
                    _dataColumnProvider.GetVisibleAxisHeaderCells(_columnHeaderCells);
                }
                return _columnHeaderCells;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        public RowAxisProvider RowHeaderCellsProvider
        {
            // This returns null if the provider is not a RowAxisProvider, but CreateDataProvider
            // always creates one.
            get { return _dataRowProvider as RowAxisProvider; }

        }

        /// <summary>
        /// 
        /// </summary>
        public ColumnAxisProvider ColumnHeaderCellsProvider
        {
            get { return _dataColumnProvider as ColumnAxisProvider; }
        }

        /// <summary>
        /// 
        /// </summary>
        public PivotHeaderColumnCollection PrivateColumnsForRowPanel
        {
            get;
            private set;
        }

        /// <summary>
        /// 
        /// </summary>
        public PivotHeaderRowCollection PrivateRowsForColumnPanel
        {
            get;
            private set;
        }
        #endregion

        internal IResult Result
        {
            get
            {
                return _result;
            }
            set 
            {
                // Setting null detaches the tuples from both providers; otherwise each provider
                // gets its own axis's tuples. No rows, columns or header cells are rebuilt here;
                // that is left to InitializeLayout.
                _result = value;
                if (value == null)
                {
                    _dataColumnProvider.AxisTuples = null;
                    _dataRowProvider.AxisTuples = null;
                    return;
                }
                _dataColumnProvider.AxisTuples = _result.ColumnAxis.Tuples;
                _dataRowProvider.AxisTuples = _result.RowAxis.Tuples;
            }
        }
        internal double VisibleRowsHeight
        {
            get;
            set;
        }

        internal double VisibleColumnsWidth
        {
            get;
            set;
        }

        internal int VisibleRowStartIndex
        {
            get;
            set;
        }
        internal int VisibleRowsCount
        {
            get;
            set;
        }
        internal int VisibleColumnStartIndex
        {
            get;
            set;
        }

        internal int VisibleColumnsCount
        {
            get;
            set;
        }

        internal XamPivotGrid Grid
        {
            get;
            set;
        }
        internal double OverrideVerticalMax
        {
            get;
            set;
        }

        internal double OverrideHorizontalMax
        {
            get;
            set;
        }

        #region Private Properties
        /// <summary>
        /// 
        /// </summary>
        protected IPivotScrollInfo ScrollInfo
        {
            get { return Grid; }
        }

        #endregion
        #region Methods
        internal void InvalidateSort(PivotDataColumn dataColumn, PivotSortDirection sortDirection, bool addColumn)
        {
            // A None direction sends no request to the data source and leaves the flag unset.
            if (sortDirection == PivotSortDirection.None)
            {
                return;
            }
            var datasource = Grid.DataSource as ISortableOlapDatasource;
            if (datasource != null)
            {
                // The column's position in DataColumns selects the tuple at the same position on
                // the result's column axis, so the two must be index-aligned.
                int columnIndex = Grid.DataColumns.IndexOf(dataColumn);
                ITuple tupple = Result.ColumnAxis.Tuples[columnIndex];
                // Ascending maps to the data source's Ascending by name; any other direction maps
                // to Descending.
                var sortDir =
                    (SortDirection)
                    Enum.Parse(typeof (SortDirection), 
                               (sortDirection == PivotSortDirection.Ascending ? 
                                                  SortDirection.Ascending : 
                                                  SortDirection.Descending).ToString(), 
                               true);
                // addColumn is passed negated, so a request that is not adding a column passes
                // true.
                datasource.Sort(
                    tupple,
                    sortDir,
                    !addColumn);
                // The flag is set only when the data source supports sorting. It makes the next
                // InitializeLayout keep the existing column objects.
                _isUpdateFromSorting = true;
            }
        }

        /// <summary>
        /// Tells the next InitializeLayout to keep Columns, as a sort does, for the re-query that
        /// follows taking a column out of the sort.
        /// </summary>
        internal void KeepColumnsOnNextLayout()
        {
            _isUpdateFromSorting = true;
        }
        internal void InitializeLayout()
        {
            // Dropping the cached collections makes RowHeaderCells and ColumnHeaderCells refetch
            // from the new tuples on their next access.
            if (_rowHeaderCells != null)
            {
                _rowHeaderCells.Clear();
                _rowHeaderCells = null;
            }
            if (_columnHeaderCells != null)
            {
                _columnHeaderCells.Clear();
                _columnHeaderCells = null;
            }

            ColumnHeaderCellsProvider.Clear();
            RowHeaderCellsProvider.Clear();
            Rows.Clear();

            // After a sort, Columns survive one layout. The flag is reset so the layout after that
            // clears them again.
            if (!_isUpdateFromSorting)
            {
                Columns.Clear();
            }
            else
            {
                _isUpdateFromSorting = false;
            }
            
            // Zeroing the windows makes the next GetVisible...HeaderCells call with a non-zero
            // count miss its cache and refill.
            VisibleRowsCount = 0;
            VisibleRowsHeight = 0;
            VisibleRowStartIndex = 0;

            VisibleColumnsWidth = 0;
            VisibleColumnsCount = 0;
            VisibleColumnStartIndex = 0;

            OverrideVerticalMax = -1;
            OverrideHorizontalMax = -1;

            _emptyPivotCell = null;

            // The shared size column goes back to Auto width so it can fit the new content.
            if (Grid.GridPanel.SharedSizeColumn != null)
            {
                Grid.GridPanel.SharedSizeColumn.Width = new GridLength(1, GridUnitType.Auto);
            }

            // Runs after the reset so the header axes are built from the current Result. With no
            // Result it leaves them unchanged.
            CreateAxisesLauout();

            // Sort indicators are refreshed silently from the data source's descriptors. A column
            // whose tuple has a descriptor gets that direction, and every other column gets None.
            // This needs Result set and at least as many DataColumns as there are column tuples.
            var dataSource = Grid.DataSource as ISortableOlapDatasource;
            if (dataSource != null)
            {
                for (int i = 0; i < Result.ColumnAxis.Tuples.Count; i++)
                {
                    ITuple tuple = Result.ColumnAxis.Tuples[i];
                    if (dataSource.SortDescriptors.Contains(tuple))
                    {
                        KeyValuePair<ITuple, SortDirection> sortDesc = dataSource.SortDescriptors[tuple];
                        Grid.DataColumns[i].SetIsSortedSilence(sortDesc.Value == SortDirection.Ascending
                                                                   ? PivotSortDirection.Ascending
                                                                   : PivotSortDirection.Descending);
                    }
                    else
                    {
                        Grid.DataColumns[i].SetIsSortedSilence(PivotSortDirection.None);
                    }
                }
            }
        }

        internal Collection<PivotHeaderCell> GetVisibleRowsHeaderCells(int startIndex, int rowsCount)
        {
            // A request for the same start and count returns the cached collection as is.
            // Otherwise the collection is cleared, the new window stored and the collection
            // refilled by the provider; the rows panel reads that stored window when building
            // offsets.
            if (startIndex == VisibleRowStartIndex && rowsCount == VisibleRowsCount)
            {
                return VisibleRowsHeaderCells;
            }
            VisibleRowsHeaderCells.Clear();
            VisibleRowsCount = rowsCount;
            VisibleRowStartIndex = startIndex;
            _dataRowProvider.GetVisibleAxisHeaderCells(VisibleRowStartIndex, VisibleRowsCount, VisibleRowsHeaderCells);
            return VisibleRowsHeaderCells;
        }

        internal Collection<PivotHeaderCell> GetVisibleColumnsHeaderCells(int startIndex, int coulumnsCount)
        {
            // Same caching rule as GetVisibleRowsHeaderCells; the stored window drives the columns
            // panel's offsets.
            if (startIndex == VisibleColumnStartIndex && coulumnsCount == VisibleColumnsCount)
            {
                return VisibleColumnsHeaderCells;
            }
            VisibleColumnsHeaderCells.Clear();
            VisibleColumnsCount = coulumnsCount;
            VisibleColumnStartIndex = startIndex;
            _dataColumnProvider.GetVisibleAxisHeaderCells(VisibleColumnStartIndex,
                                                          VisibleColumnsCount, VisibleColumnsHeaderCells);
            return VisibleColumnsHeaderCells;
        }

        internal PivotDataRow GetRealRow(IMember member, int memberIndex, bool isFake, bool isParentInCompactLayout, out int span)
        {
            // The provider turns a member and its index into the real row index, and returns
            // through span how many rows the member covers.
            int index = _dataRowProvider.GetRealAxisIndexAndSpan(member, memberIndex, isFake, isParentInCompactLayout, out span);
            return Rows[index];
        }

        internal PivotDataRow GetRealRowSelect(IMember member, int memberIndex, out int span)
        {
            // Same mapping as GetRealRow, using the provider's selection variant.
            int index = _dataRowProvider.GetRealAxisIndexAndSpanForSelect(member, memberIndex, out span);
            return Rows[index];
        }

        internal PivotDataColumn GetRealColumn(IMember member, int memberIndex, bool isFake, out int span)
        {
            // Columns have no compact-layout case, so false is passed for the
            // parent-in-compact-layout argument.
            int index = _dataColumnProvider.GetRealAxisIndexAndSpan(member, memberIndex, isFake, false, out span);
            return Columns[index];
        }

        #endregion
        #region PrivateMethods

        private void CreateDataProvider(XamPivotGrid grid)
        {
            // Both providers receive the current ParentInFront value when created, which is why
            // GridPropertyChanged rebuilds them when it changes.
            _dataRowProvider = new RowAxisProvider(this, grid.ParentInFront);
            _dataColumnProvider = new ColumnAxisProvider(this, grid.ParentInFront);
            // Existing tuples are handed to the new providers so a rebuild keeps the current
            // result.
            if (Result != null)
            {
                _dataRowProvider.AxisTuples = Result.RowAxis.Tuples;
                _dataColumnProvider.AxisTuples = Result.ColumnAxis.Tuples;
            }
            else
            {
                _dataRowProvider.AxisTuples = null;
                _dataColumnProvider.AxisTuples = null;
            }
        }

        private void GridPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ParentInFront")
            {
                CreateDataProvider(Grid);
            }
        }

        private void CreateAxisesLauout()
        {
            // With no result, the header rows and columns are left as they were.
            if (Result == null)
            {
                return;
            }
            // The last entry of the row-axis depth array sets how many header columns the row
            // panel gets, and the first entry seeds hierarchyCnt for compact layout.
            int[] maxes = Result.RowAxis.MaxDepthAxis;

            PrivateColumnsForRowPanel.Clear();
            int axisCount = 0;
            int hierarchyCnt = 0;
            int currHierarchyIndex = 1;
            if (maxes != null && maxes.Length > 0)
            {
                axisCount = maxes[maxes.Length - 1];
                hierarchyCnt = maxes[0];
            }

            for (int i = 0; i < axisCount; i++)
            {
                var col = new PivotHeaderColumn(this);
                // In compact layout, columns before index hierarchyCnt - 1 get a fixed, user-set
                // width of 20. Each column at or past that bound moves hierarchyCnt to the next
                // entry of maxes. Trace for maxes {2, 3, 5}: column 0 is fixed; column 1 sets the
                // bound to 3; column 2 sets it to 5; column 3 is fixed; column 4 finds no further
                // entry.
                if (Grid.AllowCompactLayout)
                {
                    if (i < hierarchyCnt - 1)
                    {
                        col.IsColumnWidthSetFrom = true;
                        col.ColumnWidth = 20;
                    }
                    else
                    {
                        if (maxes != null && maxes.Length > currHierarchyIndex)
                        {
                            hierarchyCnt = maxes[currHierarchyIndex];
                        }
                        currHierarchyIndex++;
                    }
                }
                PrivateColumnsForRowPanel.Add(col);
            }
            PrivateRowsForColumnPanel.Clear();


            // Only the last entry is used for the column axis. If maxes is empty, no header rows
            // are built.
            maxes = Result.ColumnAxis.MaxDepthAxis;
            axisCount = 0;
            if (maxes != null && maxes.Length > 0)
            {
                axisCount = maxes[maxes.Length - 1];
            }

            // One header row is added for each level counted, for use by the columns panel.
            for (int i = 0; i < axisCount; i++)
            {
                var row = new PivotHeaderRow(this);
                PrivateRowsForColumnPanel.Add(row);
            }

        }
        #endregion
    }
}
