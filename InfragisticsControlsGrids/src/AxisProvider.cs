/*
 * Builds the header cells of one pivot axis from its tuples and answers lookups on them: the cell
 * at a row and column position, a cell's parent and direct children, and where a member starts and
 * how many tuples it spans. Cells are cached by member object in CreatedCell, while placeholder
 * cells are cached by the data provider, which is chosen once by whether parents come before or
 * after their children. Lookups first try the cache, then build the cells of the one tuple they
 * need into a scratch collection and retry, throwing if the cell is still missing. Clear is the
 * only place that hands the current AxisTuples to the data provider, and it also empties both
 * caches. The column subclass maps tuple indexes to grid columns and hierarchy levels to header
 * rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// AxisProvider provides cells for an axis and methods to iterate among them.
	/// </summary>
	public abstract class AxisProvider
	{
		/// <summary>
		/// Creates a new instance of <see cref="AxisProvider"/> without parameters.
		/// </summary>
		protected AxisProvider()
		{
			// Keys are the member objects the cells were created for; several tuples can hold
			// distinct member objects with one unique name, which TryGetValue handles by searching
			// neighbouring tuples.
			this.CreatedCell = new Dictionary<IMember, PivotHeaderCell>();
		}

		#region WhereUsed

		/// <summary>
		/// Creates a new instance of <see cref="AxisProvider"/> with parameters.
		/// </summary>
		/// <param name="gridLayout">Grid layout.</param>
		/// <param name="isParentInFront">Indicates whether parent is in front.</param>
		protected AxisProvider(PivotGridLayout gridLayout, bool isParentInFront) : this()
		{
			// The provider decides parent lookup, span levels, the tuple sequence and placeholder
			// cells, so this flag fixes the layout direction for the life of the instance.
			if (isParentInFront)
				this.DataProvider = new DataProviderInFront(gridLayout);
			else
				this.DataProvider = new DataProviderReversed(gridLayout);
			this.GridLayout = gridLayout;
		}
		#endregion


		#region Private Members

		/// <summary>
		/// Shares AxisTuples, AxisHeaderCells and the placeholder cache with this class; the tuples
		/// reach it only through Clear and the header-cell list only through
		/// GetVisibleAxisHeaderCells.
		/// </summary>
		internal DataProviderBase DataProvider { get; set; }

		#endregion // Private Members

		#region Internal Properties

		/// <summary>
		/// Returns the collection of axis tuples.
		/// </summary>
		protected internal ReadOnlyCollection<ITuple> AxisTuples { get; internal set; }

		/// <summary>
		/// Returns the collection of columns.
		/// </summary>
		protected abstract PivotColumnBaseCollection Columns { get; }
		protected abstract PivotRowBaseCollection Rows { get; }
		/// <summary>
		/// Running totals of hierarchy depths: entry i is the header row just past the band of
		/// member position i, so that band starts at entry i-1, or at 0 for position 0. For example
		/// {3,5} gives member 0 rows 0 to 2 and member 1 rows 3 to 4.
		/// </summary>
		protected abstract int[] MaxAxisTupleDepth { get; }

		/// <summary>
		/// Returns the gridLayout.
		/// </summary>
		protected PivotGridLayout GridLayout { get; set; }

		/// <summary>
		/// Returns the collection of visible axis cells.
		/// </summary>
		protected Collection<PivotHeaderCell> AxisHeaderCells { get; private set; }

		/// <summary>
		/// Filled by CreateHeaderCell and GetCell(int), emptied by Clear.
		/// </summary>
		protected Dictionary<IMember, PivotHeaderCell> CreatedCell { get; private set; }

		/// <summary>
		/// Placeholder cells are kept by the data provider rather than here, so Clear reaches into
		/// it to empty them.
		/// </summary>
		protected Dictionary<IMember, PivotHeaderCell> CreatedFakeCell
		{
			get
			{
				return this.DataProvider.CreatedFakeCell;
			}
		}

		#endregion // Internal Properties

		#region Public Methods

		/// <summary>
		/// Returns a parent cell for the current cell.
		/// </summary>
		/// <param name="headerCell">
		/// Current cell.
		/// </param>
		/// <returns>A parent cell.</returns>
		public virtual PivotHeaderCell GetParentCell(PivotHeaderCell headerCell)
		{
			if (headerCell == null)
			{
				throw new ArgumentNullException("headerCell");
			}

			// Index into AxisTuples where the parent search starts; for columns with parents in
			// front it lies past the columns the cell covers.
			int realAxisIndex = this.DefineAxisIndex(headerCell);
			int realMemberIndex;

			PivotHeaderCell parentHeaderCell;
			// The out index is what TryGetValue searches around for the cached parent cell.
			IMember parentMember = this.DataProvider.GetParentMember(headerCell.Member, realAxisIndex, headerCell.MemberIndex, out realMemberIndex);

			// A null parent member is passed to the caller as a null cell rather than an error.
			if (parentMember == null)
			{
				return null;
			}

			if (!this.TryGetValue(parentMember, out parentHeaderCell, realMemberIndex, headerCell.MemberIndex))
			{
				// The cell may not have been built yet; building the cells of that one tuple fills
				// CreatedCell before the retry. This also replaces AxisHeaderCells with the
				// scratch collection.
				this.GetVisibleAxisHeaderCells(realAxisIndex, 1, new Collection<PivotHeaderCell>());
				if (!this.TryGetValue(parentMember, out parentHeaderCell, realMemberIndex, headerCell.MemberIndex))
				{
					throw new InvalidOperationException(Resources.GetString("GetCell_CannotFindCell"));
				}
				
				return parentHeaderCell;
			}

			return parentHeaderCell;
		}

		/// <summary>
		/// Returns children cells for the current cell.
		/// </summary>
		/// <param name="headerCell">
		/// Current cell.
		/// </param>
		/// <returns>Collection of child cells.</returns>
		public virtual Collection<PivotHeaderCell> GetChildren(PivotHeaderCell headerCell)
		{
			if (headerCell == null)
			{
				throw new ArgumentNullException("headerCell");
			}

			int realAxisIndex = this.DefineAxisIndex(headerCell);
			int axisDepth;

			Collection<PivotHeaderCell> returnCells = new Collection<PivotHeaderCell>();

			// With compact layout off, a collapsed cell whose toggle is shown has no child cells,
			// so it yields an empty collection here.
			if (!headerCell.Grid.AllowCompactLayout && !headerCell.IsExpanded && headerCell.IsToggleVisible)
			{
				return returnCells;
			}

			// With parents in front the scan runs forward from the axis index; otherwise it runs
			// backward from the tuple just before it.
			if (headerCell.Grid.ParentInFront)
			{
				axisDepth = realAxisIndex;

				for (; axisDepth < this.AxisTuples.Count; axisDepth++)
				{
					// AddChildCell returns true at the first tuple that leaves the parent's
					// subtree, ending the scan.
					if (this.AddChildCell(returnCells, headerCell, axisDepth))
					{
						break;
					}
				}
			}
			else
			{
				axisDepth = realAxisIndex - 1;

				for (; axisDepth > -1; axisDepth--)
				{
					if (this.AddChildCell(returnCells, headerCell, axisDepth))
					{
						break;
					}
				}
			}

			return returnCells;
		}

		/// <summary>
		/// Returns header cell in the specified location.
		/// </summary>
		/// <param name="rowIndex">
		/// Level of the axis.
		/// </param>
		/// <param name="columnIndex">
		/// Tuple index of the cell to get.
		/// </param>
		/// <returns>A header cell in the specified location or null if the location doesn't contain header.</returns>
		public PivotHeaderCell GetCell(int rowIndex, int columnIndex)
		{
			int realAxisIndex;
			int hierarhyIndex;
			// For columns this maps columnIndex to the tuple and rowIndex to the header level, and
			// guarantees rowIndex is below the last MaxAxisTupleDepth entry, so the loop below
			// always breaks.
			this.VerifiedIndexes(out realAxisIndex, out hierarhyIndex, rowIndex, columnIndex);

			ITuple tuple = this.AxisTuples[realAxisIndex];

			int realMemberIndex = 0;
			// Picks the first member position whose band ends past the requested row; with {3,5},
			// row 4 gives position 1 and row 2 gives position 0.
			for (; realMemberIndex < this.MaxAxisTupleDepth.Length; realMemberIndex++)
			{
				if (this.MaxAxisTupleDepth[realMemberIndex] > hierarhyIndex)
				{
					break;
				}
			}

			PivotHeaderCell headerCell;
			IMember member = tuple.Members[realMemberIndex];

			// The member's own row is its LevelDepth plus its band start; in compact layout a
			// requested row above that moves the lookup once to the parent member.
			if (GridLayout.Grid.AllowCompactLayout)
			{
				if (member.LevelDepth + (realMemberIndex == 0 ? 0 : this.MaxAxisTupleDepth[realMemberIndex - 1]) > hierarhyIndex)
				{
					member = this.DataProvider.GetParentMember(member, realAxisIndex, realMemberIndex);
				}
			}

			// A row at or below the member's row belongs to the member's cell, which spans down to
			// the end of the band. Example: band start 3 and LevelDepth 1 give row 4, so rows 4
			// and up return this cell while row 3 takes the parent branch. Compact layout always
			// takes this branch.
			if (member.LevelDepth + (realMemberIndex == 0 ? 0 : this.MaxAxisTupleDepth[realMemberIndex - 1]) <= hierarhyIndex || GridLayout.Grid.AllowCompactLayout)
			{
				this.TryGetValue(member, out headerCell, realAxisIndex, realMemberIndex);
				if (headerCell == null)
				{
					// Same fallback as in GetParentCell: build this one tuple, retry, and throw if
					// the cell is still missing.
					this.GetVisibleAxisHeaderCells(realAxisIndex, 1, new Collection<PivotHeaderCell>());
					this.TryGetValue(member, out headerCell, realAxisIndex, realMemberIndex);
					if (headerCell == null)
					{
						throw new InvalidOperationException(Resources.GetString("GetCell_CannotFindCell"));
					}
				}

				return headerCell;
			}
			else
			{
				// In non-compact layout a row above the member's row is covered by the parent's
				// cell; only one level up is tried, through the data provider's own cell lookup
				// instead of TryGetValue.
				IMember parentMember = this.DataProvider.GetParentMember(member, realAxisIndex, realMemberIndex);

				if (parentMember == null)
				{
					throw new InvalidOperationException(Resources.GetString("GetCell_CannotFindCell"));
				}

				if (!this.DataProvider.TryGetCell(parentMember, out headerCell))
				{
					this.GetVisibleAxisHeaderCells(realAxisIndex, 1, new Collection<PivotHeaderCell>());
					if (!this.DataProvider.TryGetCell(parentMember, out headerCell))
					{
						throw new InvalidOperationException(Resources.GetString("GetCell_CannotFindCell"));
					}
				}

				return headerCell;
			}
		}

		/// <summary>
		/// Clears collections of cells.
		/// </summary>
		internal void Clear()
		{
			// AxisTuples must be set before this call, since the data provider receives the tuples
			// nowhere else in this class.
			this.CreatedCell.Clear();
			this.CreatedFakeCell.Clear();
			this.DataProvider.AxisTuples = this.AxisTuples;
		}

		#endregion // Public Methods

		#region Internal Methods

		/// <summary>
		/// Define axis index by member for the non visible cell.
		/// </summary>
		/// <param name="memberVisible">Visible member.</param>
		/// <param name="memberIndexVisible">Index for the visible member.</param>
		/// <param name="span">Cells span.</param>
		/// <returns></returns>
		internal int GetRealAxisIndexAndSpanForSelect(IMember memberVisible, int memberIndexVisible, out int span)
		{
			int realAxisIndex = 0;
			int axisDepth = 0;
			span = 0;
			// Finds the first tuple whose member at this position is the very same object; if none
			// matches, realAxisIndex stays 0 and axisDepth ends at Count, so the in-front span
			// stays 0.
			for (;axisDepth < this.AxisTuples.Count; axisDepth++)
			{
				IMember member = this.AxisTuples[axisDepth].Members[memberIndexVisible];
				if (member == memberVisible)
				{
					realAxisIndex = axisDepth;
					break;
				}
			}

			// With parents in front, span counts the member's own run of same-named tuples and
			// then every following deeper tuple, stopping at the first tuple at the same or a
			// shallower level. Example: names A, A, A.1, A.2, B with A and B on one level give
			// realAxisIndex 0 and span 4.
			if (GridLayout.Grid.ParentInFront)
			{
				bool find = false;

				for (; axisDepth < this.AxisTuples.Count; axisDepth++)
				{
					IMember member = this.AxisTuples[axisDepth].Members[memberIndexVisible];

					// Once a deeper tuple is seen, find sends same-named tuples to the depth test,
					// so a later tuple at the member's level ends the count.
					if (member.UniqueName == memberVisible.UniqueName && !find)
					{
						span += 1;
					}
					else
					{
						if (member.LevelDepth <= memberVisible.LevelDepth)
						{
							break;
						}
						else
						{
							find = true;
							span += 1;
						}
					}
				}
			}
			else
			{
				// With parents after children, the start moves back by the data provider's span
				// level, then the member's own run of same-named tuples from the match is added.
				// Example: match at 5, span level 2, tuples 5 and 6 same name: start 3, span 4.
				span = this.DataProvider.GetSpanLevel(AxisTuples, this.AxisTuples[realAxisIndex], realAxisIndex, memberIndexVisible);

				realAxisIndex = realAxisIndex - span;

				for (; axisDepth < this.AxisTuples.Count; axisDepth++)
				{
					IMember member = this.AxisTuples[axisDepth].Members[memberIndexVisible];

					if (member.UniqueName != memberVisible.UniqueName)
					{
						break;
					}

					span += 1;
				}
			}

			return realAxisIndex;
		}

		/// <summary>
		/// Define axis index by member.
		/// </summary>
		/// <param name="memberVisible">Visible member.</param>
		/// <param name="memberIndexVisible">Index for the visible member.</param>
		/// <param name="isParentInCompactLayout">Indicates if the parent has created in the compact layout.</param>
		/// <param name="span">Span for the current header cell.</param>
		/// <returns></returns>
		internal int GetRealAxisIndexAndSpan(
			IMember memberVisible,
			int memberIndexVisible,
			bool isFake, bool isParentInCompactLayout, out int span)
		{
			// One for the matched tuple itself.
			span = 1;

			int realAxisIndex = 0;
			int axisDepth = 0;

			int realAxisIndexOfNext = 0;

			for (; axisDepth < this.AxisTuples.Count; axisDepth++)
			{
				IMember member = this.AxisTuples[axisDepth].Members[memberIndexVisible];
				if (member == memberVisible)
				{
					realAxisIndex = axisDepth;
					break;
				}
			}

			// A parent in compact layout also covers the data provider's span level, so span
			// becomes that level plus one before the run counting below.
			if(isParentInCompactLayout)
			{
				span = this.DataProvider.GetSpanLevel(AxisTuples, this.AxisTuples[axisDepth], axisDepth, memberIndexVisible);
				span = span + 1;
			}

			// Placeholder cells take both index and span from the data provider, so the
			// computation below is skipped.
			if (isFake)
			{ 
				return this.DataProvider.GetRealAxisIndexAndSpan(memberVisible, memberIndexVisible, realAxisIndex, out span);
			}

			// Walks back over tuples with the member's unique name, adding one to span each and
			// recording where the run begins; a run reaching index 0 leaves the start at 0.
			// Example: names X, A, A, A, Y with the match at 1: the run starts at 1, the forward
			// walk adds 2, span is 3 and 1 is returned.
			axisDepth = realAxisIndex - 1;

			for (; axisDepth > -1; axisDepth--)
			{
				IMember member = this.AxisTuples[axisDepth].Members[memberIndexVisible];

				if (member.UniqueName == memberVisible.UniqueName)
				{
					span = span + 1;
				}
				else
				{
					realAxisIndexOfNext = axisDepth + 1;
					break;
				}
			}

			// Extends span over the following tuples with the same unique name.
			axisDepth = realAxisIndex + 1;

			for (; axisDepth < this.AxisTuples.Count; axisDepth++)
			{
				IMember member = this.AxisTuples[axisDepth].Members[memberIndexVisible];

				if (member.UniqueName != memberVisible.UniqueName)
				{
					break;
				}

				span = span + 1;
			}
			
			// The return is where the run begins, not the matched index.
			return realAxisIndexOfNext;
		}

		/// <summary>
		/// Returns dimension count for the axis.
		/// </summary>
		/// <returns>Dimension count</returns>
		internal int GetAxisDemension()
		{
			if (this.AxisTuples == null)
				return 0;
			return this.AxisTuples.Count;
		}

		internal bool IsTotal(int tupleIndex)
		{
			if (this.AxisTuples == null)
				return false;
			var tuple = this.AxisTuples[tupleIndex];

			// A tuple counts as a total when any of its members is one; with tuples present,
			// tupleIndex must be in range.
			return tuple.Members.Any(member => { return member.IsTotal; } );
		}

		internal abstract PivotHeaderCell GetCell(int tupleIndex);

		internal abstract void AddFakeAxisHeaderCell(IList<ITuple> axisTuples, PivotHeaderCell headerCell, ITuple tuple, int tupleIndex, int memberIndex, IMember member, int offsetIndex);

		/// <summary>
		/// Collects the visible header cells of the axis.
		/// </summary>
		/// <param name="axisHeaderCells">
		/// Collection that receives the header cells.
		/// </param>
        internal virtual void GetVisibleAxisHeaderCells(Collection<PivotHeaderCell> axisHeaderCells)
        {
            // Covers every tuple from index 0.
            this.GetVisibleAxisHeaderCells(0, this.AxisTuples.Count, axisHeaderCells);
        }

        internal virtual void GetVisibleAxisHeaderCells(int startIndex, int axisCount, Collection<PivotHeaderCell> axisHeaderCells)
		{
			// The same list is handed to the data provider, and the builder below reads and
			// removes the list's last entry right after asking for a placeholder cell.
			this.AxisHeaderCells = axisHeaderCells;

			this.DataProvider.AxisHeaderCells = axisHeaderCells;

			int startIndexRef = startIndex;

			List<int> realTuples;
			// The data provider may move startIndex and returns the tuples to show with each one's
			// index in AxisTuples, paired by position.
			Collection<ITuple> visualTuples = this.PrepareAxisHeaderCell(ref startIndexRef, axisCount, out realTuples);

			this.GetVisibleAxisHeaderCells(visualTuples, startIndexRef, realTuples);
		}

		#endregion // Internal Methods

		#region Protected Methods

		/// <summary>
		/// Define real (source) tuples index.
		/// </summary>
		/// <param name="startIndex">Start row or column index.</param>
		/// <param name="count">Count tuples for the process.</param>
		/// <param name="realTupleIndexes">Real tuples index.</param>
		/// <returns>Collection to display.</returns>
		protected virtual Collection<ITuple> PrepareAxisHeaderCell(ref int startIndex, int count,
			out List<int> realTupleIndexes)
		{
			return this.DataProvider.PrepareTupleSequence(ref startIndex, count, out realTupleIndexes);
		}

		/// <summary>
		/// Checks verification for the row and column indexes.
		/// </summary>
		/// <param name="axisIndex">
		/// Axis index.
		/// </param>
		/// <param name="hierarchyIndex">
		/// Level of the axis.
		/// </param>
		/// <param name="rowIndex">
		/// Level of the axis.
		/// </param>
		/// <param name="columnIndex">
		/// Tuple index.
		/// </param>
		protected abstract void VerifiedIndexes(out int axisIndex, out int hierarchyIndex, int rowIndex, int columnIndex);

		/// <summary>
		/// Define by cell real axis index.
		/// </summary>
		/// <param name="headerCell">Cell for define index.</param>
		/// <returns>Axis index</returns>
		protected abstract int DefineAxisIndex(PivotHeaderCell headerCell);

		/// <summary>
		/// Returns cell span.
		/// </summary>
		/// <param name="headerCell">Header cell.</param>
		/// <returns>Cell span.</returns>
		protected abstract int GetCellSpan(PivotHeaderCell headerCell);

		/// <summary>
		/// Check cell toggle button visibility.
		/// </summary>
		/// <param name="cell">Visible cell.</param>
		/// <param name="childCount">Member child count.</param>
		protected abstract void CheckCellToggleVisibility(PivotHeaderCell cell, int childCount);

		/// <summary>
		/// Creates a header cell for the current column or row.
		/// </summary>
		/// <param name="layoutIndex">Real cell location.</param>
		/// <param name="axisSpan">Cell span.</param>
		/// <param name="member">Cell member.</param>
		/// <param name="axisIndex">Cell axis index.</param>
		/// <param name="memberIndex">Cell member index.</param>
		/// <returns></returns>
		protected abstract PivotHeaderCell CreateHeaderCell(int layoutIndex, int axisSpan, IMember member, int axisIndex, int memberIndex, int realAxisIndex);
		#endregion // Protected Methods

        /// <summary>
        /// Tries the get value for the specified member.
        /// </summary>
        /// <param name="member">The member whose value to get.</param>
        /// <param name="headerCell"> The header cell for the specified member.</param>
        /// <returns>true if value succeed to obtain; otherwise false.</returns>
		protected bool TryGetValue(IMember member, out PivotHeaderCell headerCell, int realAxisIndex, int memberIndex)
		{
			if (member == null)
				throw new ArgumentNullException("member");

			//fast way to find it
			if (this.CreatedCell.TryGetValue(member, out headerCell))
			{
				// Hit when the cache key is this very member object.
				return true;
			}

			//slow way to find when we have more that one cell for member
			//AND each cell wasn't created in the ITuple order at all

			IMember adjacentMember;
			// A member spanning several tuples appears as distinct objects with one unique name,
			// and its cell may be keyed by any of them, so the walk goes back and then forward
			// from realAxisIndex, stopping at the first different unique name each way. Example:
			// tuples 3 to 5 hold A and the cell is keyed by the object in tuple 3; a lookup at 5
			// finds it on the second step back.
			for (int axisDepth = realAxisIndex - 1; axisDepth > -1; axisDepth--)
			{
				adjacentMember = this.AxisTuples[axisDepth].Members[memberIndex];
				if (adjacentMember.UniqueName != member.UniqueName) //other member
				{
					break;
				}
				if (this.CreatedCell.TryGetValue(adjacentMember, out headerCell))
				{
					return true;
				}
			}

			for (int axisDepth = realAxisIndex + 1; axisDepth < this.AxisTuples.Count; axisDepth++)
			{
				adjacentMember = this.AxisTuples[axisDepth].Members[memberIndex];
				if (adjacentMember.UniqueName != member.UniqueName) //other member
				{
					break;
				}
				if (this.CreatedCell.TryGetValue(adjacentMember, out headerCell))
				{
					return true;
				}
			}

			headerCell = null;
			return false;
		}

		#region Private Methods

		private void GetVisibleAxisHeaderCells(Collection<ITuple> visualTuples, int startIndexRef, List<int> realTupleIndexes)
		{
			// Each shown tuple needs its source index, so a mismatch throws before any cell is
			// built.
			if (visualTuples.Count != realTupleIndexes.Count)
			{
				throw new ArgumentException(Resources.GetString("InvalidIndexiesCount"), "realTupleIndexes");
			}

			List<IMember> previousTuple = null;

			// The most recent cell per member position; the first tuple always takes the create
			// branch at every position, so the reuse test only reads positions already filled.
			var lastCreatedCell = new Dictionary<int, PivotHeaderCell>();

			for (int tupleIndex = 0; tupleIndex < visualTuples.Count; tupleIndex++)
			{
				ITuple currentTuple = visualTuples[tupleIndex];

				for (int memberIndex = 0; memberIndex < currentTuple.Members.Count; memberIndex++)
				{
					Member currentMember = (Member)currentTuple.Members[memberIndex];

					// Decided before either branch, since both create or merge placeholder cells
					// based on it.
					bool hasToAddFakeCell = this.DataProvider.HasToAddFakeCell(visualTuples, tupleIndex, memberIndex, currentTuple.Members[memberIndex].LevelDepth);
					// A member continues the previous tuple's cell when the unique name repeats,
					// its ParentSameAsPrevious flag is set, and that cell's member object is still
					// a key in CreatedCell.
					if (previousTuple != null && previousTuple[memberIndex].UniqueName == currentTuple.Members[memberIndex].UniqueName &&
						currentTuple.Members[memberIndex].ParentSameAsPrevious && this.CreatedCellContains(lastCreatedCell[memberIndex]))
					{
						//there was a parenct and it is returned from cash
						PivotHeaderCell cell = lastCreatedCell[memberIndex];
						
						// For columns this widens the cell by one column and hides its toggle when
						// it spans several rows and the previous tuple's member has no children.
						this.CheckCellToggleVisibility(cell, previousTuple[memberIndex].ChildCount);
						
						if (hasToAddFakeCell)
						{
							this.AddFakeAxisHeaderCell(visualTuples, cell, currentTuple, tupleIndex, memberIndex, currentTuple.Members[memberIndex], startIndexRef);

							// The continued cell hides its toggle, unless the compact row case
							// below turns it back on.
							cell.IsToggleVisible = false;

							// In compact row layout the placeholder just added is folded into this
							// cell: its RowSpan is added first and only then is it removed.
							if (this.GridLayout.Grid.AllowCompactLayout && cell is PivotRowHeaderCell)
							{
								cell.RowSpan = cell.RowSpan + this.AxisHeaderCells[this.AxisHeaderCells.Count - 1].RowSpan;
								cell.IsToggleVisible = true;
								cell.SetIsExpandedSilence(true);
								cell.IsFake = true;
								//must be remove last because first of all we should take span from it
								//and into the code above
								this.AxisHeaderCells.RemoveAt(this.AxisHeaderCells.Count - 1);
							}
						}
					}
					else
					{
						//we can't find a parent -> create a new header cell
						int layoutIndex = currentMember.LevelDepth + (memberIndex == 0 ? 0 :
								this.MaxAxisTupleDepth[memberIndex - 1]);

						// Width of this member position's band in header rows.
						int spanOnPrevHierarchies = memberIndex == 0 ?
								this.MaxAxisTupleDepth[0] :
							this.MaxAxisTupleDepth[memberIndex] - this.MaxAxisTupleDepth[memberIndex - 1];

						// The cell reaches from its own level to the band end. Example:
						// MaxAxisTupleDepth {3,5}, position 1, LevelDepth 0 give layoutIndex 3 and
						// span 2; position 0, LevelDepth 1 give layoutIndex 1 and span 2.
						int axisSpan = spanOnPrevHierarchies - currentMember.LevelDepth;

						// The shown position, tupleIndex plus startIndexRef, places the cell,
						// while the source index is what the cache search runs around.
						PivotHeaderCell headerCell = this.CreateHeaderCell(layoutIndex, axisSpan, currentMember,
							tupleIndex + startIndexRef, memberIndex, realTupleIndexes[tupleIndex]);

						//check invisible
						if (!hasToAddFakeCell && currentMember.ChildCount != 0 && !currentMember.IsTotal)
							headerCell.IsToggleVisible = true;

						this.AxisHeaderCells.Add(headerCell);
						// Recorded so the next tuple can continue this cell.
						lastCreatedCell[memberIndex] = headerCell;

						if (hasToAddFakeCell)
						{
							this.AddFakeAxisHeaderCell(visualTuples, headerCell, currentTuple, tupleIndex, memberIndex, currentTuple.Members[memberIndex], startIndexRef);
							if (this.GridLayout.Grid.AllowCompactLayout)
							{
								if (headerCell is PivotRowHeaderCell)
								{
									// The new cell covers the placeholder's rows plus its own;
									// with parents after children it also takes the placeholder's
									// row before the placeholder is removed.
									headerCell.RowSpan = this.AxisHeaderCells[this.AxisHeaderCells.Count - 1].RowSpan + 1;
									if(!this.GridLayout.Grid.ParentInFront)
										headerCell.Row = this.AxisHeaderCells[this.AxisHeaderCells.Count - 1].Row; 
									//must be remove last because first of all we should take span from it
									headerCell.IsToggleVisible = true;
									headerCell.SetIsExpandedSilence(true);
									headerCell.IsFake = true;
									//and into the code above
									this.AxisHeaderCells.RemoveAt(this.AxisHeaderCells.Count - 1);
								}
							}
						}
						else
						{
							// A cell reused from the cache can still carry placeholder state from
							// an earlier compact build; with no placeholder now it shrinks back to
							// one row at its own data row.
							if (headerCell.IsFake)
							{
								//we have to make this header cell normal
								headerCell.RowSpan = 1;
								headerCell.Row = this.Rows[tupleIndex + startIndexRef] as PivotDataRow;
							}
						}
					}
				}
				// Copied so the next tuple compares against these members.
				previousTuple = new List<IMember>(currentTuple.Members);
			}
		}

		// Check the specified cell in a cache
		private bool CreatedCellContains(PivotHeaderCell cell)
		{
			// Linear scan of the cache keys, comparing by reference to the cell's member object.
			return this.CreatedCell.Any(keyValuePair => { return keyValuePair.Key == cell.Member; } );
		}

		private bool AddChildCell(Collection<PivotHeaderCell> returnCells, PivotHeaderCell headerCell, int index)
		{
			ITuple tuple = this.AxisTuples[index];

			IMember childMember = tuple.Members[headerCell.MemberIndex];
			// The scan ends at a tuple whose member is no deeper than the parent, such as a sibling,
			// or carries the parent's own unique name.
			if (childMember.LevelDepth <= headerCell.Member.LevelDepth || childMember.UniqueName == headerCell.Member.UniqueName)
			{
				return true;
			}
			
			PivotHeaderCell childCell;
			// A child whose cell is not built yet gets its single tuple built, as in
			// GetParentCell.
			if (!this.TryGetValue(childMember, out childCell, index, headerCell.MemberIndex))
			{
				this.GetVisibleAxisHeaderCells(index, 1, new Collection<PivotHeaderCell>());
				if (!this.TryGetValue(childMember, out childCell, index, headerCell.MemberIndex))
				{
					throw new InvalidOperationException(Resources.GetString("GetCell_CannotFindCell"));
				}
			}

			// Only direct children, one level deeper, are collected; deeper descendants are passed
			// over while the scan continues. A child spanning several tuples maps to one cell, and
			// the last-added check keeps it from being added twice in a row.
			if (childMember.LevelDepth == headerCell.Member.LevelDepth + 1)
			{
				if (returnCells.Count == 0)
				{
					returnCells.Add(childCell);
				}
				else if (returnCells[returnCells.Count - 1] != childCell)
				{
					returnCells.Add(childCell);
				}
			}
			// false keeps the caller's scan going.
			return false;
		}

		#endregion // Private Methods
	}

	/// <summary>
	/// Tuple indexes are grid columns and hierarchy levels are header rows of the column panel.
	/// </summary>
	public class ColumnAxisProvider : AxisProvider
	{
		private PivotRowBaseCollection _rows;
		private PivotColumnBaseCollection _columns;

		public ColumnAxisProvider(PivotGridLayout gridLayout, bool isParentInFront)
			: base(gridLayout, isParentInFront)
		{
		}

		#region Internal Properties

		protected override PivotRowBaseCollection Rows
		{
			get
			{
				// The wrapper is created on first use and kept for the life of the instance.
				return this._rows ?? (this._rows =
					new PivotRowBaseCollection(this.GridLayout.PrivateRowsForColumnPanel));
			}
		}

		protected override PivotColumnBaseCollection Columns
		{
			get
			{
				return _columns ?? (_columns = new PivotColumnBaseCollection(this.GridLayout.Columns));
			}
		}

		protected override int[] MaxAxisTupleDepth
		{
			get
			{
				// Read from the current result on every access.
				return this.GridLayout.Result.ColumnAxis.MaxDepthAxis;
			}
		}
		#endregion // Internal Properties

		#region Internal Methods

		internal override PivotHeaderCell GetCell(int tupleIndex)
		{
			ITuple tuple = AxisTuples[tupleIndex];

			if (tuple.Members.Count < 1)
			{
				return null;
			}

			// Looks from the innermost member outward for the first member not skipped: at tuple 0
			// a member is skipped when the next tuple repeats it, elsewhere when both neighbours
			// repeat it. Returns null when every member is skipped.
			for (int memberIndex = tuple.Members.Count - 1; memberIndex >= 0; memberIndex--)
			{
				ITuple previousTuple = tupleIndex - 1 < 0 ? null : AxisTuples[tupleIndex - 1];
				ITuple nextTuple = tupleIndex + 1 >= AxisTuples.Count ? null : AxisTuples[tupleIndex + 1];

				if (tupleIndex == 0 && nextTuple != null &&
					(tuple.Members[memberIndex].UniqueName == nextTuple.Members[memberIndex].UniqueName))
				{
					continue;
				}

				if (previousTuple != null && tuple.Members[memberIndex].UniqueName == previousTuple.Members[memberIndex].UniqueName &&
					nextTuple != null && tuple.Members[memberIndex].UniqueName == nextTuple.Members[memberIndex].UniqueName)
				{
					continue;
				}

				IMember member = tuple.Members[memberIndex];
				int layoutIndex = tuple.Members[memberIndex].LevelDepth +
					(memberIndex == 0 ? 0 :
						this.MaxAxisTupleDepth[memberIndex - 1]);

				int spanOnPrevHierarchies = memberIndex == 0 ?
						this.MaxAxisTupleDepth[0] :
					this.MaxAxisTupleDepth[memberIndex] - this.MaxAxisTupleDepth[memberIndex - 1];

				int axisSpan = spanOnPrevHierarchies - member.LevelDepth;

				PivotHeaderCell referenceHeaderCell;
				// A cached cell for the member object wins; otherwise a one-column cell spanning
				// from its level to its band end is built and cached.
				if (this.CreatedCell.TryGetValue(member, out referenceHeaderCell))
				{
					return referenceHeaderCell;
				}

				PivotColumnHeaderCell headerCell = new PivotColumnHeaderCell()
				{
					Row = this.Rows[layoutIndex],
					Column = Columns[tupleIndex],
					ColumnSpan = 1,
					RowSpan = axisSpan,
					Member = tuple.Members[memberIndex],
					MemberIndex = memberIndex,
					Grid = this.GridLayout.Grid
				};

				if (headerCell.Member.ChildCount != 0 && !headerCell.Member.IsTotal)
					headerCell.IsToggleVisible = true;

				this.CreatedCell[member] = headerCell;

				return headerCell;
			}
			return null;
		}

		internal override void AddFakeAxisHeaderCell(IList<ITuple> axisTuples, PivotHeaderCell headerCell, ITuple tuple, int tupleIndex, int memberIndex, IMember member, int offsetIndex)
		{
			// The placeholder goes on the same header row as the cell it belongs to.
			this.DataProvider.AddFakeColumnHeaderCell(axisTuples, headerCell.Row, tuple, tupleIndex, memberIndex, member, offsetIndex);
		}
		#endregion // Internal Methods

		#region Protected Methods

		protected override void VerifiedIndexes(out int axisIndex, out int hierarchyIndex, int rowIndex, int columnIndex)
		{
			if (columnIndex > this.AxisTuples.Count - 1 || columnIndex < 0)
			{
				throw new ArgumentOutOfRangeException("columnIndex");
			}

			// Example: with {3,5}, rowIndex 0 to 4 is valid.
			if (rowIndex > this.MaxAxisTupleDepth[this.MaxAxisTupleDepth.Length - 1] - 1 || rowIndex < 0)
			{
				throw new ArgumentOutOfRangeException("rowIndex");
			}

			axisIndex = columnIndex;
			hierarchyIndex = rowIndex;
		}

		protected override int DefineAxisIndex(PivotHeaderCell headerCell)
		{
			// Axis index is the position of the cell's RealColumn; with parents in front
			// RealColumnSpan is added, so it points past the columns the cell covers, where
			// GetChildren starts its forward scan.
			int realAxisIndex = this.Columns.IndexOf(((PivotColumnHeaderCell)headerCell).RealColumn);

			if (headerCell.Grid.ParentInFront)
			{
				realAxisIndex += ((PivotColumnHeaderCell)headerCell).RealColumnSpan;
			}

			return realAxisIndex;
		}

		protected override int GetCellSpan(PivotHeaderCell headerCell)
		{
			if (headerCell == null)
			{
				return 0;
			}

			return headerCell.ColumnSpan;
		}

		protected override void CheckCellToggleVisibility(PivotHeaderCell cell, int childCount)
		{
			if (cell != null)
			{
				// Each extra tuple that continues the cell widens it by one column.
				cell.ColumnSpan += 1;
				//possible Invisible button if it has span more that 1
				if (cell.RowSpan > 1 && childCount < 1)
				{
					cell.IsToggleVisible = false;
				}
			}
		}

		protected override PivotHeaderCell CreateHeaderCell(int layoutIndex, int axisSpan, IMember member, int axisIndex, int memberIndex, int realAxisIndex)
		{
			PivotRowBase row = Rows[layoutIndex];
			PivotColumnBase column = Columns[axisIndex];

			PivotHeaderCell cell;
			// A cell found in the cache, including by neighbour search, is moved to this column
			// with one-column width and the new row span; its Row is kept.
			if (TryGetValue(member, out cell, realAxisIndex, memberIndex))
			{
				cell.RowSpan = axisSpan;
				cell.Column = column;
				cell.ColumnSpan = 1;
				return cell;
			}
			cell = new PivotColumnHeaderCell()
			{
				Row = row,
				Column = column,
                RowSpan = axisSpan,
                Member = member,
                MemberIndex = memberIndex,
				Grid = GridLayout.Grid
			};
			// Keyed by this member object, so later tuples holding other objects with the same
			// unique name reach it only through TryGetValue.
			CreatedCell[member] = cell;
			return cell;
		}

		#endregion // Protected Methods
	}

}
