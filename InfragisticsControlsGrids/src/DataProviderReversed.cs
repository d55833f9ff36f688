using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Infragistics.Olap.Data;
using System.Windows;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Data provider for layouts where totals come after their details in the tuple list, so a
	/// parent member is found below its children and spans reach backwards.
	/// </summary>
	internal class DataProviderReversed : DataProviderBase
	{
		#region Constructors
		public DataProviderReversed(PivotGridLayout gridLayout)
			: base(gridLayout)
		{}
		#endregion Constructors

		/// <summary>
		/// Copies up to count tuples from startIndex and then, if the last one sits inside a group,
		/// appends the later parent total tuples that close those groups so their headers can be
		/// placed.
		/// </summary>
		internal override Collection<ITuple> PrepareTupleSequence(ref int startIndex, int count, out List<int> realTupleIndexes)
		{
			realTupleIndexes = new List<int>();
			// With no result there are no tuples; callers must handle a null collection here,
			// while realTupleIndexes is still set to an empty list.
			if (null == GridLayout.Result)
			{
				return null;
			}
			Collection<ITuple> tuples = new Collection<ITuple>();

			int i = startIndex;
			// The end is clamped to AxisTuples.Count, so a page running past the last tuple just
			// gets fewer tuples.
			for (int end = ((AxisTuples.Count < (startIndex + count)) ? AxisTuples.Count : (startIndex + count)); i < end; i++)
			{
				tuples.Add(AxisTuples[i]);
				realTupleIndexes.Add(i);
			}

			// add additional tuples if there is second/third/... group
			// only in case very last row already contains grouping
			int tupleCount = tuples.Count;

			// Reads the last copied tuple; a startIndex at or beyond the tuple count leaves the
			// collection empty, and the empty sequence is returned.
			if (0 < tupleCount && 0 < tuples[tupleCount - 1].Members.Count)
			{
				int memberIndex = tuples[tupleCount - 1].Members.Count - 1;
				int levelDepth = tuples[tupleCount - 1].Members[memberIndex].LevelDepth;

				// fix for reverseDP, we need closest parent that is not global 
				while (levelDepth == 0 && memberIndex > 0)
				{
					levelDepth = tuples[tupleCount - 1].Members[memberIndex - 1].LevelDepth;
					memberIndex--;
				}

				// special treatment when last row is grouped
				if (levelDepth > 0)
				{
					// Continues from the first tuple after the page; only shallower or depth-0
					// members are taken, so deeper or same-level detail rows are skipped. Example:
					// depths 2,2,1,0 after a depth-2 row add the 1 and then the 0.
					for (; i < AxisTuples.Count; i++)
					{
						ITuple currentTuple = AxisTuples[i];

						if ((currentTuple.Members[memberIndex].LevelDepth < levelDepth) || 0 == currentTuple.Members[memberIndex].LevelDepth)
						{
							// add current to stack
							tuples.Add(currentTuple);
							realTupleIndexes.Add(i);
							levelDepth = currentTuple.Members[memberIndex].LevelDepth;
							// Depth 0 means this grouping is closed; step to the member before it,
							// and stop once the first member is done.
							if (0 == levelDepth)
							{
								if (0 == memberIndex)
								{
									break;
								}

								memberIndex--;
								levelDepth = currentTuple.Members[memberIndex].LevelDepth;
							}
						}   // else we are at the same level of grouping or deeper, skip adding row 
					}
				}
			}

			return tuples;
		}


		/// <summary>
		/// A header is needed when the previous tuple's member is deeper than the current one, i.e.
		/// the current tuple is the total that closes a group of details.
		/// </summary>
		internal override bool HasToAddFakeCell(IList<ITuple> tuples, int tupleIndex, int memberIndex, int currentLevelDepth)
		{
			if (tupleIndex < 1)
			{
				return false;
			}

			ITuple prevTuple = tuples[tupleIndex - 1];
			IMember prevMember = prevTuple.Members[memberIndex];

			if (prevMember.LevelDepth - currentLevelDepth >= 1)
			{
				return true;
			}

			return false;
		}


		/// <summary>
		/// Steps back by span to the first detail row, where the header spanning it begins.
		/// Example: tupleIndex 5 with span 3 gives row 2.
		/// </summary>
		internal override PivotDataRow GetRow(int tupleIndex, int span)
		{
			return GridLayout.Rows[tupleIndex - span];
		}


		internal override PivotDataColumn GetColumn(int tupleIndex, int span)
		{
			return GridLayout.Columns[tupleIndex - span];
		}


		/// <summary>
		/// Counts how many tuples right before this one have a deeper member at memberIndex; these
		/// are the details the header spans. Stops at the first same-or-shallower member or at
		/// index 0.
		/// </summary>
		internal override int GetSpanLevel(IList<ITuple> axisTuples, ITuple currentTuple, int tupleIndex, int memberIndex)
		{
			int span = 0;
			IMember member = currentTuple.Members[memberIndex];

			// we must stop when level of new member is same or greater 
			for (int i = (tupleIndex - 1); (i > -1); i--)
			{
				ITuple newTuple = axisTuples[i];
				int newMemberDepth = newTuple.Members[memberIndex].LevelDepth;
				if (newMemberDepth <= member.LevelDepth)
				{
					break;
				}
				// increase span
				span++;
			}
			return span;
		}


		internal override IMember GetParentMember(IMember member, int axisIndex, int memberIndex)
		{
			int unused;
			return GetParentMember(member, axisIndex, memberIndex, out unused);
		}


		/// <summary>
		/// The parent is the first later tuple whose member at memberIndex is shallower, because
		/// totals follow their details; -1 and null when there is none.
		/// </summary>
		internal override IMember GetParentMember(IMember member, int axisIndex, int memberIndex, out int parentAxisIndex)
		{
			if (null == member)
			{
				parentAxisIndex = -1;
				return null;
			}


			for (int t = (axisIndex + 1); (t < AxisTuples.Count); ++t)
			{
				IMember m = AxisTuples[t].Members[memberIndex];

				if (m.LevelDepth < member.LevelDepth)
				{
					parentAxisIndex = t;
					return m;
				}
			}

			parentAxisIndex = -1;
			return null;
		}


		/// <summary>
		/// Walks back to the last tuple with a different member, then counts the deeper members
		/// before it as span and returns the index just after the first same-or-shallower one, or 0
		/// if none.
		/// </summary>
		internal override int GetRealAxisIndexAndSpan(IMember memberVisible, int memberIndexVisible, int realAxisIndex, out int span)
		{
			// initialize span
			span = 0;
			int t = 0;
			// Get right top-left member
			for (int i = (realAxisIndex - 1); i > -1; i--)
			{
				IMember m = AxisTuples[i].Members[memberIndexVisible];
				if (m.UniqueName != memberVisible.UniqueName)
				{
					realAxisIndex = i;
					break;
				}
			}

			// Calculate real axis index relative to real axis index of parent member and calculate span
			for (int i = realAxisIndex; i > -1; i--)
			{
				IMember m = AxisTuples[i].Members[memberIndexVisible];
				if (m.LevelDepth > memberVisible.LevelDepth)
				{
					span++;
				}
				else
				{
					t = i + 1;
					break;
				}
			}

			return t;
		}
	}
}
