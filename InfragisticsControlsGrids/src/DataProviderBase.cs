/*
 * Builds placeholder header cells for a pivot grid axis, while derived providers supply how tuples
 * are sequenced, how far a member spans and which grid row or column anchors it. The row and
 * column paths each get a span from GetSpanLevel, resolve the anchor through GetRow or GetColumn,
 * and then fill in a header cell. That cell comes from the per-member cache or is newly created
 * and cached. It is then appended to AxisHeaderCells, which must already be assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Olap.Data;
using System.Windows;

namespace Infragistics.Controls.Grids
{
	internal abstract class DataProviderBase
	{
		#region Fields
		private PivotGridLayout _gridLayout;
		/// <summary>
		/// Null until assigned through the internal setter; both AddFake methods append to it, so
		/// it must be set before either is called.
		/// </summary>
		private Collection<PivotHeaderCell> _axisHeaderCells;
		#endregion Fields

		#region Properties
		public Collection<PivotHeaderCell> AxisHeaderCells
		{
			get { return _axisHeaderCells; }
			internal set { _axisHeaderCells = value; }
		}

		internal ReadOnlyCollection<ITuple> AxisTuples { get; set; }

		/// <summary>
		/// Keyed by member, so a later call for the same member reuses and repositions the cached
		/// cell instead of creating another.
		/// </summary>
		internal Dictionary<IMember, PivotHeaderCell> CreatedFakeCell { get; private set; }

		protected PivotGridLayout GridLayout
		{
			get { return _gridLayout; }
			private set { _gridLayout = value; }
		}
		#endregion Properties

		#region Constructors
		protected DataProviderBase(PivotGridLayout gridLayout)
		{
			this.GridLayout = gridLayout;
			CreatedFakeCell = new Dictionary<IMember, PivotHeaderCell>();
		}
		#endregion Constructors

		#region Methods

		#region Internal Methods
		#region Abstract
		/// <summary>
		/// startIndex is passed by ref so an implementation may move it; realTupleIndexes records,
		/// for each returned tuple, its index in AxisTuples.
		/// </summary>
		internal abstract Collection<ITuple> PrepareTupleSequence(ref int startIndex, int count, out List<int> realTupleIndexes);

		internal abstract bool HasToAddFakeCell(IList<ITuple> tuples, int tupleIndex, int memberIndex, int currentLevelDepth);

		internal abstract PivotDataRow GetRow(int tupleIndex, int span);

		internal abstract PivotDataColumn GetColumn(int tupleIndex, int span);

		internal abstract int GetSpanLevel(IList<ITuple> axisTuples, ITuple currentTuple, int tupleIndex, int memberIndex);

		internal abstract IMember GetParentMember(IMember member, int axisIndex, int memberIndex);

		internal abstract IMember GetParentMember(IMember member, int axisIndex, int memberIndex, out int parentAxisIndex);

		internal abstract int GetRealAxisIndexAndSpan(IMember memberVisible, int memberIndexVisible, int realAxisIndex, out int span);

		#endregion Abstract

		#region AddFakeColumnHeaderCell

		#region RowHeaderCells
		internal void AddFakeRowHeaderCell(IList<ITuple> axisTuples, PivotColumnBase column, ITuple tuple, int tupleIndex, int memberIndex, IMember member, int offsetIndex)
		{
			// Span is computed first because GetRow needs it; offsetIndex shifts the tuple index
			// into the grid's row numbering.
			int span = GetSpanLevel(axisTuples, tuple, tupleIndex, memberIndex);

			PivotDataRow row = GetRow((tupleIndex + offsetIndex), span);

			PivotHeaderCell cell;
			// A cached cell keeps its type and instance, but every property below is overwritten,
			// and it is appended to AxisHeaderCells again on each call.
			if (!TryGetCell(member, out cell))
			{
				cell = new PivotRowHeaderCell();
				this.CreatedFakeCell[member] = cell;
			}
			cell.Row = row;
			cell.Column = column;
			cell.RowSpan = span;
			cell.Member = member;
			cell.MemberIndex = memberIndex;
			cell.Grid = GridLayout.Grid;

			AxisHeaderCells.Add(cell);

			// Members with children get a visible toggle and start in the expanded state.
			if (null != member && member.ChildCount > 0)
			{
				cell.IsToggleVisible = true;
				cell.SetIsExpandedSilence(true);
			}
		}
		#endregion //RowHeaderCells

		#region ColumnHeaderCells
		internal void AddFakeColumnHeaderCell(IList<ITuple> axisTuples, PivotRowBase row, ITuple tuple, int tupleIndex, int memberIndex, IMember member, int offsetIndex)
		{
			int span = GetSpanLevel(axisTuples, tuple, tupleIndex, memberIndex);

			// Mirrors the row path, with the span applied as ColumnSpan instead of RowSpan.
			PivotDataColumn column = GetColumn((tupleIndex + offsetIndex), span);

			PivotHeaderCell cell;
			if (!TryGetCell(member, out cell))
			{
				cell = new PivotColumnHeaderCell();
				this.CreatedFakeCell[member] = cell;
			}
			cell.Row = row;
			cell.Column = column;
			cell.ColumnSpan = span;
			cell.Member = member;
			cell.MemberIndex = memberIndex;
			cell.Grid = GridLayout.Grid;

			AxisHeaderCells.Add(cell);
			if (null != member && member.ChildCount > 0)
			{
				cell.IsToggleVisible = true;
				cell.SetIsExpandedSilence(true);
			}
		}
		#endregion //ColumnHeaderCells
		#endregion AddFakeColumnHeaderCell

		#region GetCell
		internal bool TryGetCell(IMember member, out PivotHeaderCell headerCell)
		{
			// Dictionary lookup throws ArgumentNullException for a null member, so callers must
			// pass a non-null key.
			if (CreatedFakeCell.TryGetValue(member, out headerCell))
			{
				return true;
			}
			return false;
		}
		#endregion //GetCell
		#endregion Internal Methods
		#endregion Methods
	}
}
