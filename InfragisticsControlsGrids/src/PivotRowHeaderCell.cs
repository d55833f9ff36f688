using System;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// A <see cref="PivotRowHeaderCell"/> represent a cell that is shown on the row header.
	/// </summary>
	public class PivotRowHeaderCell : PivotHeaderCell
	{
		#region Member Variables

		private PivotDataRow _realRow;
		private int _realRowSpan;
		private PivotDataRow _realRowSelect;
		private int _realRowSpanSelect;

		#endregion

		#region Base class overrides

		#region Public Properties

		/// <summary>
		/// Determines the mapping within the grid layout.
		/// </summary>
		public PivotDataRow RealRow
		{
			get
			{
				// The first read of either RealRow or RealRowSpan fills both fields through the
				// out parameter, so the span is cached together with the row.
				if (this._realRow == null)
				{
					this.ResolveRealRow();
				}

				return this._realRow;
			}
		}

		/// <summary>
		/// Returns the number of rows that this cell should stretch over within the grid layout.
		/// </summary>
		public int RealRowSpan
		{
			get
			{
				if (this._realRow == null)
				{
					this.ResolveRealRow();
				}

				return this._realRowSpan;
			}
		}

		/// <summary>
		/// Returns the first data row that selecting this header selects.
		/// </summary>
		public PivotDataRow RealRowSelect
		{
			get
			{
				return
					this._realRowSelect ??
					(this._realRowSelect = this.Grid.GridLayout.GetRealRowSelect(this.Member, this.MemberIndex, out this._realRowSpanSelect));
			}
		}

		/// <summary>
		/// Returns the number of data rows that selecting this header selects.
		/// </summary>
		public int RealRowSpanSelect
		{
			get
			{
				if (this._realRowSelect == null)
				{
					this._realRowSelect = this.Grid.GridLayout.GetRealRowSelect(this.Member, this.MemberIndex, out this._realRowSpanSelect);
				}

				return this._realRowSpanSelect;
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Returns the <see cref="AxisProvider"/> for the row axis.
		/// </summary>
		protected override AxisProvider AxisProvider
		{
			get { return this.GridLayout.RowHeaderCellsProvider; }
		}

		/// <summary>
		/// Returns the number of header columns this cell stretches in case this is a leaf.
		/// </summary>
		protected override int AxisSpan
		{
			get { return this.ColumnSpan; }
		}

		#endregion

		#region Internal Methods

		protected override PivotGridCellControlBase CreateInstanceOfRecyclingElement()
		{
			return new PivotRowHeaderCellControl();
		}

		/// <summary>
		/// Returns a <see cref="Type"/> that can be used as a key for the recycling queue. Placeholders 
		/// and actual cells should return different keys.
		/// </summary>
		protected override Type RecyclingElementType
		{
			get { return typeof(PivotRowHeaderCell); }
		}

		#endregion

		#region Private Methods

		protected internal override void OnCellDragging(PivotDragSelectType type)
		{
			base.OnCellDragging(type);

			// Drag selection extends across every data row this header spans, not just the first
			// one.
			if (this.RealRowSelect != null && type == PivotDragSelectType.Row)
			{
				this.Grid.SelectRow(this.RealRowSelect, PivotInvokeAction.MouseMove, this.RealRowSpanSelect);
			}
		}

		protected internal override PivotDragSelectType OnCellMouseDown(System.Windows.Input.MouseEventArgs e)
		{
			System.Windows.FrameworkElement expansionIndicator = ((PivotHeaderCellControl)this.Control).ExpansionIndicator;
			// A press on the expansion indicator starts no drag selection, so its own click
			// handling does not also select the rows.
			if (PivotHeaderCell.IsObjectFromHeadeCell(expansionIndicator, e.OriginalSource))
			{
				return PivotDragSelectType.None;
			}

			// An element wired to a select command handles the press itself.
			if (IsObjectAttachedSelectCommand(this.Control))
			{
				return PivotDragSelectType.None;
			}

			if (this.RealRowSelect != null)
			{
				// A true result from SelectRow means the click was fully handled, so no drag
				// selection follows.
				if (this.Grid.SelectRow(this.RealRowSelect, PivotInvokeAction.Click, this.RealRowSpanSelect))
					return PivotDragSelectType.None;
				else
					return PivotDragSelectType.Row;
			}

			return base.OnCellMouseDown(e);
		}

		protected override System.Windows.Style ResolveStyle
		{
			get
			{
				// A style set on the cell takes precedence over the grid-wide row header style.
				if (this.Style != null)
					return this.Style;

				return this.Grid.RowHeaderStyle;
			}
		}

		/// <summary>
		/// An expanded header whose toggle is shown spans its children and takes its row from the
		/// data provider, unless in compact layout it has taken in that placeholder
		/// (<see cref="PivotHeaderCell.IsFake"/>); it then starts at its own tuple and spans it
		/// together with its children.
		/// </summary>
		private void ResolveRealRow()
		{
			bool isParentInCompactLayout = this.IsFake;

			this._realRow = this.Grid.GridLayout.GetRealRow(
				this.Member,
				this.MemberIndex,
				this.IsExpanded && this.IsToggleVisible && !isParentInCompactLayout,
				isParentInCompactLayout,
				out this._realRowSpan);
		}

		#endregion

		#endregion
	}
}
