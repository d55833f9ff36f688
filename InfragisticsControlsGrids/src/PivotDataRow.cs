/*
 * Represents one data row of the pivot grid. The row's cell values are read directly from the
 * layout's Result.Cells matrix, with the row's Index as the first dimension, while its cell
 * objects live in a PivotCellCollection that is built on first use. Selection requests go through
 * the grid's SelectRow and UnselectRow, and the stored flag changes only through SetSelected. The
 * row takes and returns a PivotCellsPanel through the recycling attach and release overrides, and
 * disposing the row disposes its cell collection if one was created.
 */
using System;
using System.Linq;
using Infragistics.Olap.Data;
using System.Collections.ObjectModel;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Data row class.
    /// </summary>
    public class PivotDataRow : PivotRowBase, IPivotSelectableItem, IDisposable
    {
		#region Members

        private PivotCellCollection _cells;
        private bool _isSelected;
        private bool _isTotalSet;
        private bool _isTotal;

        #endregion

		#region Constructors

        protected internal PivotDataRow(PivotGridLayout gridLayout) : base(gridLayout) { }

		#endregion

		#region Public properties

        /// <summary>
        /// Data rows can always be selected, unlike the base class default of false.
        /// </summary>
        public override bool AllowSelection
        {
            get
            {
                return true;
            }
        }

		/// <summary>
		/// Row's cells
		/// </summary>
		public virtual PivotCellCollection Cells
		{
			// The collection is created on first access against the layout's Columns at that
			// moment, and every later read returns that same instance.
			get { return this._cells ?? (this._cells = new PivotCellCollection(this, this.GridLayout.Columns)); }
		}

        /// <summary>
        /// Gets the list of cell data.
        /// </summary>
        public System.Collections.ObjectModel.Collection<Infragistics.Olap.Data.ICell> Data
        {
            // Builds a new collection on each read with one cell per column tuple, taken from row
            // Index of Result.Cells. For example, Index 3 with four column tuples yields cells
            // [3,0] through [3,3]. If there is no column axis, the collection is empty.
            get
            {
                System.Collections.ObjectModel.Collection<Infragistics.Olap.Data.ICell> list = 
                    new System.Collections.ObjectModel.Collection<Infragistics.Olap.Data.ICell>();

                if (this.GridLayout.Result.ColumnAxis != null)
                {
                    ICell[,] cells = this.GridLayout.Result.Cells;

                    for (int i = 0; i < this.GridLayout.Result.ColumnAxis.Tuples.Count; i++)
                    {
                        ICell cell = cells[this.Index, i];

                        list.Add(cell);
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// Gets if this is the total row or not.
        /// </summary>
        public bool IsTotal
        {
            // The value is computed once from the row's position in the grid's DataRows, found
            // with IndexOf rather than Index. It is then cached, so later reads return the first
            // answer even if the row's position changes.
            get
            {
                if (this._isTotalSet)
                {
                    return this._isTotal;
                }

                this._isTotalSet = true;

                this._isTotal = this.GridLayout.RowHeaderCellsProvider.IsTotal(this.GridLayout.Grid.DataRows.IndexOf(this));

                return this._isTotal;
            }
        }

        /// <summary>
        /// Gets or sets if the row is selected.
        /// </summary>
        public virtual bool IsSelected 
        {
            get { return this._isSelected; }
            // The setter does not store the value itself. It asks the grid to select or unselect
            // this row, and the _isSelected field is written only in SetSelected.
            set
            {
                if (value)
                {
                    this.GridLayout.Grid.SelectRow(this, PivotInvokeAction.Code, 1);
                }
                else
                {
                    this.GridLayout.Grid.UnselectRow(this);
                }
            }
        }

        #endregion

		#region Internal properties

        protected internal override PivotCellCollection VisibleCells
        {
            get
            {
                return this.Cells;
            }
        }

        protected internal override PivotRowHoverType ResolveRowHover
        {
            get { return this.GridLayout.Grid.RowHover; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Keeps the attached panel in Control before calling OnAttached, so the panel can reach
        /// the row's state during that call.
        /// </summary>
        protected override void OnElementAttached(PivotCellsPanel element)
        {
            this.Control = element;
            this.Control.OnAttached(this);
        }

        /// <summary>
        /// Only a non-null element is detached, and Control is cleared before the panel is told it
        /// was released.
        /// </summary>
        protected override void OnElementReleased(PivotCellsPanel element)
        {
            if (element != null)
            {
                this.Control = null;

                element.OnReleased();
            }
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Uses the same matrix lookup as Data, but for a single column index.
        /// </summary>
        internal Olap.Data.ICell GetDataCell(int index)
        {
            return this.GridLayout.Result.Cells[this.Index, index];
        }

        /// <summary>
        /// Writing the flag alone would not repaint anything, so the grid's scroll panel is
        /// invalidated after every change, even when the value is unchanged.
        /// </summary>
        protected internal virtual void SetSelected(bool isSelected)
        {
            this._isSelected = isSelected;

            GridLayout.Grid.InvalidateScrollPanel();
        }

        #endregion
        
        #region IPivotSelectableItem Members

        /// <summary>
        /// Explicit interface members forward to the public ones, so interface callers also go
        /// through the grid's selection calls.
        /// </summary>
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

        #region IDisposable Members

        /// <summary>
        /// Disposes the cell collection only if Cells was ever read, because otherwise _cells is
        /// still null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this._cells != null)
            {
                this._cells.Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
