using System;
using Infragistics.Olap;
using System.Windows.Controls;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A <see cref="PivotColumnHeaderCell"/> represent a cell that is shown on the column header.
	/// </summary>
	public class PivotColumnHeaderCell : PivotHeaderCell
	{
		#region Member Variables

		private PivotDataColumn _realColumn;
		private int _realColumnSpan;

		#endregion

		#region Base class overrides

		#region Public Properties

		/// <summary>
		/// Determines the mapping within the grid layout.
		/// </summary>
		public PivotDataColumn RealColumn
		{
			get
			{
				// The first read of either RealColumn or RealColumnSpan fills both fields through
				// the out parameter, so the span is cached together with the column.
				return
					this._realColumn ??
					(this._realColumn = this.Grid.GridLayout.GetRealColumn(this.Member, this.MemberIndex, this.IsExpanded && this.IsToggleVisible, out this._realColumnSpan));
			}
		}

		/// <summary>
		/// Returns the number of columns that this cell should stretch over within the grid layout.
		/// </summary>
		public int RealColumnSpan
		{
			get
			{
				// Reading the span before RealColumn still triggers the lookup, otherwise this
				// would return 0.
				if (this._realColumn == null)
				{
					this._realColumn = this.Grid.GridLayout.GetRealColumn(this.Member, this.MemberIndex, this.IsExpanded && this.IsToggleVisible, out this._realColumnSpan);
				}

				return this._realColumnSpan;
			}
		}

		#endregion

		internal PivotDataColumn DataColumn
		{
			get
			{
				// Null when the bound column is not a PivotDataColumn; EnsureCurrentState
				// dereferences this without a check.
				return this.Column as PivotDataColumn;
			}
		}

		#region Protected Methods

		/// <summary>
		/// Returns the <see cref="AxisProvider"/> for the innermost axis.
		/// </summary>
		protected override AxisProvider AxisProvider
		{
			get { return this.GridLayout.ColumnHeaderCellsProvider; }
		}

		/// <summary>
		/// Returns the number of rows this cell stretches in case this is a leaf.
		/// </summary>
		protected override int AxisSpan
		{
			get { return this.RowSpan; }
		}

		#endregion

		#region Internal Methods		

		protected override PivotGridCellControlBase CreateInstanceOfRecyclingElement()
		{
			return new PivotColumnHeaderCellControl();
		}

		/// <summary>
		/// Returns a <see cref="Type"/> that can be used as a key for the recycling queue. Placeholders 
		/// and actual cells should return different keys.
		/// </summary>
		protected override Type RecyclingElementType
		{
			get { return typeof(PivotColumnHeaderCell); }
		}

		/// <summary>
		/// Ensures the cell has the correct current state.
		/// </summary>
		protected internal override void EnsureCurrentState()
		{
			// The state transitions below need a live control, so a cell without one keeps only
			// the base state.
			base.EnsureCurrentState();

			if (this.Control == null)
				return;

			PivotSortingSettings sortingSettings = this.Grid.SortingSettings;

			// With the indicator turned off, the header always shows NotSorted whatever the
			// column's sort direction.
			if (sortingSettings.ShowSortIndicator)
			{
				if (this.DataColumn.IsSorted == PivotSortDirection.Ascending)
				{
					this.Control.GoToState(PivotColumnHeaderCellControl.SortedAscendingState, false);
				}
				else if (this.DataColumn.IsSorted == PivotSortDirection.Descending)
				{
					this.Control.GoToState(PivotColumnHeaderCellControl.SortedDescendingState, false);
				}
				else
				{
					this.Control.GoToState(PivotColumnHeaderCellControl.NotSorted, false);
				}
			}
			else
			{
				this.Control.GoToState(PivotColumnHeaderCellControl.NotSorted, false);
			}
		}
		#endregion

		#region Private Methods

		protected internal override void OnCellDragging(PivotDragSelectType type)
		{
			base.OnCellDragging(type);

			// Drag selection extends across every grid column this header spans, not just the
			// first one.
			if (this.RealColumn != null && type == PivotDragSelectType.Column)
			{
				this.Grid.SelectColumn(this.RealColumn, PivotInvokeAction.MouseMove, this.RealColumnSpan);
			}
		}

		protected internal override PivotDragSelectType OnCellMouseDown(System.Windows.Input.MouseEventArgs e)
		{
			System.Windows.FrameworkElement expansionIndicator = ((PivotHeaderCellControl)this.Control).ExpansionIndicator;
			// Presses on the expansion indicator or the sort toggle start no drag selection, so
			// their own click handling does not also select the column.
			if (PivotHeaderCell.IsObjectFromHeadeCell(expansionIndicator, e.OriginalSource))
			{
				return PivotDragSelectType.None;
			}

			System.Windows.FrameworkElement sortToggle = ((PivotColumnHeaderCellControl)this.Control).SortToggle;
			if (PivotHeaderCell.IsObjectFromHeadeCell(sortToggle, e.OriginalSource))
			{
				return PivotDragSelectType.None;
			}

			// An element wired to a select command handles the press itself.
			if (IsObjectAttachedSelectCommand(this.Control))
			{
				return PivotDragSelectType.None;
			}

			if (this.RealColumn != null)
			{
				// A true result from SelectColumn means the click was fully handled, so no drag
				// selection follows.
				if (this.Grid.SelectColumn(this.RealColumn, PivotInvokeAction.Click, this.RealColumnSpan))
					return PivotDragSelectType.None;
				else
					return PivotDragSelectType.Column;
			}

			return base.OnCellMouseDown(e);
		}

		protected override System.Windows.Style ResolveStyle
		{
			get
			{
				// A style set on the cell takes precedence over the grid-wide column header style.
				if (this.Style != null)
					return this.Style;

				return this.Grid.ColumnHeaderStyle;
			}
		}

        #endregion

        #endregion
    }
}
