using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a set of tuples of members placed on a query axis.
    /// </summary>
    public interface IMemberSet : IQuerySet
    {
        /// <summary>
        /// Gets the tuples of the set; expanded members carry their shown children in <see cref="IMember.Members"/>.
        /// </summary>
        ReadOnlyCollection<ITuple> Tuples { get; }

        /// <summary>
        /// Gets the members that are taken out of the set.
        /// </summary>
        OlapElementCollection<IMember> ExceptMembers { get; }

        /// <summary>
        /// Gets a value indicating whether parent members come before their children.
        /// </summary>
        bool ParentInFront { get; }
    }
}
