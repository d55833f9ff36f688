// Stand-in for the XMLA server: a row of the stand-in cube's fact table.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A fact row: one leaf member of each (non-measures) hierarchy and one value per measure.
    /// </summary>
    public sealed class Fact
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Fact"/> class.
        /// </summary>
        /// <param name="members">The leaf members, one per hierarchy.</param>
        /// <param name="values">The values, indexed by <see cref="Measure.Index"/>.</param>
        public Fact(IList<Member> members, params double[] values)
        {
            Members = new List<Member>(members);
            Values = values;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the leaf members, one per hierarchy.
        /// </summary>
        public List<Member> Members { get; private set; }

        /// <summary>
        /// Gets the measure values.
        /// </summary>
        public double[] Values { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether the fact lies below one of the given members of a hierarchy.
        /// </summary>
        /// <param name="scope">Members of one hierarchy; a calculated member stands for the members it aggregates.</param>
        /// <returns>True when the fact's member of that hierarchy is one of the members or their descendants.</returns>
        public bool IsIn(IEnumerable<Member> scope)
        {
            foreach (Member member in scope)
            {
                if (member.IsCalculated ? IsIn(member.Aggregated) : Members.Exists(m => member.IsSelfOrAncestorOf(m)))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
