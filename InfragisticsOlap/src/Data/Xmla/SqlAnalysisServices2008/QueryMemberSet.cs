using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a set of member tuples placed on a query axis.
    /// </summary>
    public class QueryMemberSet : IMemberSet
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryMemberSet"/> class.
        /// </summary>
        /// <param name="tuples">The tuples of the set.</param>
        /// <param name="exceptMembers">The members taken out of the set, or null.</param>
        /// <param name="parentInFront">Whether parent members come before their children.</param>
        public QueryMemberSet(ReadOnlyCollection<ITuple> tuples, OlapElementCollection<IMember> exceptMembers, bool parentInFront)
        {
            Tuples = tuples;
            ExceptMembers = exceptMembers;
            ParentInFront = parentInFront;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the tuples of the set.
        /// </summary>
        public ReadOnlyCollection<ITuple> Tuples { get; private set; }

        /// <summary>
        /// Gets the members taken out of the set.
        /// </summary>
        public OlapElementCollection<IMember> ExceptMembers { get; private set; }

        /// <summary>
        /// Gets a value indicating whether parent members come before their children.
        /// </summary>
        public bool ParentInFront { get; private set; }

        #endregion Properties
    }
}
