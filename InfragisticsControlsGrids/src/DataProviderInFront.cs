/*
 * Lays out a pivot axis in which each parent tuple comes before its child tuples. Every method
 * walks the shared AxisTuples list and compares the LevelDepth of the member at one position.
 * Parents are found by searching backward, and spans by counting the deeper tuples that follow.
 * PrepareTupleSequence copies a page of tuples and then puts that page's ancestors in front of it,
 * so the page can be drawn with its headers. GetRow and GetColumn turn a tuple index into a layout
 * row or column one slot further on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    internal class DataProviderInFront: DataProviderBase
    {
        public DataProviderInFront(PivotGridLayout gridLayout)
            :base(gridLayout)
        {
        }

        /// <summary>
        /// Returns null when there is no result. realTupleIndexes always stays parallel to the
        /// returned tuples, holding each tuple's position in AxisTuples. startIndex goes down by
        /// one for each ancestor placed in front.
        /// </summary>
        internal override Collection<ITuple> PrepareTupleSequence(ref int startIndex, int count, out List<int> realTupleIndexes)
        {
            realTupleIndexes = new List<int>();

            if (GridLayout.Result == null)
                return null;

            Collection<ITuple> tuples = new Collection<ITuple>();
            int i = startIndex;
            // The end is capped at the axis size, so a page running past the last tuple just gets
            // fewer tuples.
            int endIndex = AxisTuples.Count < startIndex + count ? AxisTuples.Count : startIndex + count;
            for (; i < endIndex; i++)
            {
                tuples.Add(AxisTuples[i]);
                realTupleIndexes.Add(i);
            }

            // A startIndex at or beyond the tuple count copies nothing, and the empty sequence is
            // returned.
            if (tuples.Count > 0 && tuples[0].Members.Count > 0)
            {
                // Picks the member position to climb on. Starting at the last member of the first
                // tuple, it moves left past depth-0 members. For depths [1, 0, 0] it ends at
                // position 0 with depth 1. It stops at position 0 even if that member is also at
                // depth 0.
                int mIndex = tuples[0].Members.Count - 1;
                int levelDepth = tuples[0].Members[mIndex].LevelDepth;
                while (levelDepth == 0 && mIndex > 0)
                {
                    levelDepth = tuples[0].Members[mIndex - 1].LevelDepth;
                    mIndex--;
                }

                if (levelDepth > 0)
                {
                    // j is fixed when the loop starts, so decrementing startIndex does not shorten
                    // the scan. For depths 0, 1, 2, 2 at indexes 0 to 3 with startIndex 3, index 1
                    // and then index 0 are placed in front, giving real indexes 0, 1, 3.
                    for (int j = startIndex; j > -1; j--)
                    {
                        ITuple tuple = AxisTuples[j];
                        if (tuple.Members[mIndex].LevelDepth < levelDepth || tuple.Members[mIndex].LevelDepth == 0)
                        {
                            tuples.Insert(0, tuple);
                            realTupleIndexes.Insert(0, j);
                            startIndex--;
                            levelDepth = tuple.Members[mIndex].LevelDepth;
                            // A top-level member at this position ends the climb here. The search
                            // then moves one member to the left and continues from that tuple's
                            // depth there, and stops once position 0 is done.
                            if (levelDepth == 0)
                            {
                                if (mIndex == 0)
                                    break;
                                
                                mIndex--;
                                levelDepth = tuple.Members[mIndex].LevelDepth;
                            }
                        }
                    }
                }
            }

            return tuples;
        }

        /// <summary>
        /// True only when the next tuple's member is exactly one level deeper. For example, current
        /// depth 1 and next depth 2 gives true, while next depth 3 or 1 gives false. The last tuple
        /// always gives false.
        /// </summary>
        internal override bool HasToAddFakeCell(IList<ITuple> tuples, int tupleIndex, int memberIndex, int currentLevelDepth)
        {
            if (tupleIndex + 1 >= tuples.Count)
                return false;

            int levelDepth = tuples[tupleIndex + 1].Members[memberIndex].LevelDepth;
            if (levelDepth - currentLevelDepth == 1)
                return true;

            return false;
        }

        /// <summary>
        /// Layout rows sit one slot after their tuple index. The span argument is not used.
        /// </summary>
        internal override PivotDataRow GetRow(int tupleIndex, int span)
        {
            return GridLayout.Rows[tupleIndex + 1];
        }

        internal override PivotDataColumn GetColumn(int tupleIndex, int span)
        {
            return GridLayout.Columns[tupleIndex + 1];
        }

        /// <summary>
        /// Counts the tuples directly after tupleIndex whose member at memberIndex is deeper than
        /// the current one, stopping at the first that is not deeper. For depths 1, 2, 3, 2, 1
        /// starting at index 0, the result is 3.
        /// </summary>
        internal override int GetSpanLevel(IList<ITuple> axisTuples, ITuple currentTuple, int tupleIndex, int memberIndex)
        {
            int spanLevel = 0;
            IMember m = currentTuple.Members[memberIndex];
            for (int i = tupleIndex + 1; i < axisTuples.Count; i++)
            {
                int ld = axisTuples[i].Members[memberIndex].LevelDepth;
                if (ld <= m.LevelDepth)
                    break;
                
                spanLevel++;
            }

            return spanLevel;
        }

        internal override IMember GetParentMember(IMember member, int axisIndex, int memberIndex)
        {
            int parentAxisIndex;
            return GetParentMember(member, axisIndex, memberIndex, out parentAxisIndex);
        }

        /// <summary>
        /// Returns the nearest earlier tuple's member that is shallower than member, along with its
        /// index. A null member or no match gives null and -1.
        /// </summary>
        internal override IMember GetParentMember(IMember member, int axisIndex, int memberIndex, out int parentAxisIndex)
        {
            if (member == null)
            {
                parentAxisIndex = -1;
                return null;
            }
                
            for (int i = axisIndex - 1; i > -1; i--)
            {
                IMember m = AxisTuples[i].Members[memberIndex];
                if (m.LevelDepth < member.LevelDepth)
                {
                    parentAxisIndex = i;
                    return m;
                }
            }

            parentAxisIndex = -1;
            return null;
        }

        /// <summary>
        /// The first loop finds the first tuple after realAxisIndex whose member has a different
        /// UniqueName. If there is none, the result stays 0. The second loop counts the tuples from
        /// there on that are deeper than memberVisible.
        /// </summary>
        internal override int GetRealAxisIndexAndSpan(IMember memberVisible, int memberIndexVisible,
            int realAxisIndex, out int span)
        {
            span = 0;
            int axisIndexTop = 0;
            for (int i = realAxisIndex + 1; i < AxisTuples.Count; i++)
            {
                IMember m = AxisTuples[i].Members[memberIndexVisible];
                if (m.UniqueName != memberVisible.UniqueName)
                {
                    axisIndexTop = i;
                    break;
                }
            }

            for (int i = axisIndexTop; i < AxisTuples.Count; i++)
            {
                IMember m = AxisTuples[i].Members[memberIndexVisible];

                if (m.LevelDepth <= memberVisible.LevelDepth)
                    break;

                span++; 
            }

            return axisIndexTop;
        }
    }
}
