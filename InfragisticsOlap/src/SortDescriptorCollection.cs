using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Holds the sort of the rows: each entry is a column tuple and the direction the rows are sorted
    /// by its values, the first entry first. Tuples are matched by the unique names of their members,
    /// so a tuple of a later result finds the entry made for the same column of an earlier one.
    /// </summary>
    public class SortDescriptorCollection : KeyedCollection<ITuple, KeyValuePair<ITuple, SortDirection>>
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="SortDescriptorCollection"/> class.
        /// </summary>
        public SortDescriptorCollection()
            : base(new TupleComparer())
        {
        }

        #endregion Ctors

        #region Methods

        /// <summary>
        /// Gets the column tuple of an entry.
        /// </summary>
        /// <param name="item">The entry.</param>
        /// <returns>The column tuple.</returns>
        protected override ITuple GetKeyForItem(KeyValuePair<ITuple, SortDirection> item)
        {
            return item.Key;
        }

        #endregion Methods

        #region TupleComparer

        /// <summary>
        /// Compares tuples by the unique names of their members.
        /// </summary>
        private class TupleComparer : IEqualityComparer<ITuple>
        {
            public bool Equals(ITuple x, ITuple y)
            {
                if (ReferenceEquals(x, y))
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }

                return x.Members.Select(m => m.UniqueName).SequenceEqual(y.Members.Select(m => m.UniqueName));
            }

            public int GetHashCode(ITuple obj)
            {
                int hash = 17;
                foreach (var member in obj.Members)
                {
                    hash = hash * 31 + (member.UniqueName == null ? 0 : member.UniqueName.GetHashCode());
                }

                return hash;
            }
        }

        #endregion TupleComparer
    }
}
