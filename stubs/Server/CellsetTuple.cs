// Stand-in for the XMLA server: a tuple (axis position) of an MDX result.
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    /// <summary>
    /// A tuple: one member per hierarchy of the axis.
    /// </summary>
    public sealed class CellsetTuple
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsetTuple"/> class.
        /// </summary>
        /// <param name="members">The members.</param>
        public CellsetTuple(IEnumerable<CellsetMember> members)
        {
            Members = new List<CellsetMember>(members);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the members, one per hierarchy.
        /// </summary>
        public List<CellsetMember> Members { get; private set; }

        /// <summary>
        /// Gets a key made of the members' unique names, equal for equal tuples.
        /// </summary>
        internal string Key
        {
            get { return string.Join("\n", Members.Select(m => m.Member.UniqueName.ToUpperInvariant())); }
        }

        #endregion
    }
}
