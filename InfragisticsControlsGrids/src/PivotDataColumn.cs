using Infragistics.Olap;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Data column class: one column of data cells, for one tuple of the result's column axis.
    /// </summary>
    public class PivotDataColumn : PivotColumnBase, IPivotSelectableItem
    {
        #region Members

        private bool _isSelected;
        private PivotSortDirection _isSorted;

        #endregion

        #region Constructors

        protected internal PivotDataColumn(PivotGridLayout gridLayout) : base(gridLayout) { }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the column index, which is the index of its tuple on the result's column axis.
        /// </summary>
        public int Index
        {
            get;
            internal set;
        }

        /// <summary>
        /// Gets if this is the total column or not.
        /// </summary>
        public bool IsTotal
        {
            // A column is a total when any member of its column tuple is a total.
            get { return this.GridLayout.ColumnHeaderCellsProvider.IsTotal(this.Index); }
        }

        /// <summary>
        /// Gets or sets if the column is selected.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return this._isSelected; }
            // Assigning true or false goes through the grid's select and unselect methods; the
            // stored flag changes only when the grid calls SetSelected.
            set
            {
                if (value)
                {
                    this.GridLayout.Grid.SelectColumn(this, PivotInvokeAction.Code, 1);
                }
                else
                {
                    this.GridLayout.Grid.UnselectColumn(this);
                }
            }
        }

        /// <summary>
        /// Gets whether the rows can be sorted by this column, which needs a data source that
        /// sorts.
        /// </summary>
        public bool IsSortable
        {
            get { return this.GridLayout.Grid.DataSource is ISortableOlapDatasource; }
        }

        /// <summary>
        /// Gets the direction the rows are sorted by this column.
        /// </summary>
        public PivotSortDirection IsSorted
        {
            get { return this._isSorted; }
        }

        /// <summary>
        /// Gets the direction the sort toggle moves this column to: from not sorted to the
        /// grid's <see cref="PivotSortingSettings.FirstSortDirection"/>, then to the other
        /// direction, then back to not sorted.
        /// </summary>
        public PivotSortDirection NextSortDirection
        {
            get
            {
                PivotSortDirection first = this.GridLayout.Grid.SortingSettings.FirstSortDirection == PivotSortDirection.Descending
                                               ? PivotSortDirection.Descending
                                               : PivotSortDirection.Ascending;

                if (this._isSorted == PivotSortDirection.None)
                {
                    return first;
                }

                if (this._isSorted == first)
                {
                    return first == PivotSortDirection.Ascending ? PivotSortDirection.Descending : PivotSortDirection.Ascending;
                }

                return PivotSortDirection.None;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sorts the rows by this column, or with <see cref="PivotSortDirection.None"/> takes the
        /// column out of the sort. A handler of <see cref="XamPivotGrid.ColumnSorting"/> can
        /// cancel it; otherwise the data source is asked to sort and
        /// <see cref="XamPivotGrid.ColumnSorted"/> is raised with the previous direction.
        /// </summary>
        /// <param name="sortDirection">The new sort direction.</param>
        /// <param name="addToExistingSort">True to keep the sorts of the other columns.</param>
        public void SetSortedColumnState(PivotSortDirection sortDirection, bool addToExistingSort)
        {
            if (this.GridLayout.Grid.OnColumnSorting(this, sortDirection))
            {
                return;
            }

            PivotSortDirection previousSortDirection = this._isSorted;
            this._isSorted = sortDirection;

            if (sortDirection == PivotSortDirection.None)
            {
                this.RemoveSort(addToExistingSort);
            }
            else
            {
                this.GridLayout.InvalidateSort(this, sortDirection, addToExistingSort);
            }

            this.GridLayout.Grid.OnColumnSorted(this, previousSortDirection);

            // The headers are measured again, so they show the new sort state.
            this.GridLayout.Grid.InvalidateScrollPanel();
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Sets the sort direction without an event and without asking the data source, for
        /// state copied from the data source's sort descriptors.
        /// </summary>
        internal void SetIsSortedSilence(PivotSortDirection sortDirection)
        {
            this._isSorted = sortDirection;
        }

        protected internal virtual void SetSelected(bool isSelected)
        {
            this._isSelected = isSelected;

            GridLayout.Grid.InvalidateScrollPanel();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The layout passes no None to the data source, so the column's sort descriptor is
        /// removed here (all of them unless the other columns keep their sort) and the data
        /// source queries again when that changed its sort, keeping the columns as a sort does.
        /// </summary>
        private void RemoveSort(bool keepOtherSorts)
        {
            ISortableOlapDatasource dataSource = this.GridLayout.Grid.DataSource as ISortableOlapDatasource;
            if (dataSource == null)
            {
                return;
            }

            int count = dataSource.SortDescriptors.Count;

            if (keepOtherSorts)
            {
                dataSource.SortDescriptors.Remove(this.GridLayout.Result.ColumnAxis.Tuples[this.Index]);
            }
            else
            {
                dataSource.SortDescriptors.Clear();
            }

            if (dataSource.SortDescriptors.Count != count)
            {
                this.GridLayout.KeepColumnsOnNextLayout();
                this.GridLayout.Grid.DataSource.RefreshGrid();
            }
        }

        #endregion

        #region IPivotSelectableItem Members

        bool IPivotSelectableItem.IsSelected
        {
            get
            {
                return this.IsSelected;
            }
            set
            {
                this.IsSelected = value;
            }
        }

        void IPivotSelectableItem.SetSelected(bool isSelected)
        {
            this.SetSelected(isSelected);
        }

        #endregion
    }
}
