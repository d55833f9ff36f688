namespace Infragistics.Olap
{
    /// <summary>
    /// Represents one member of a chain from a top-level member down to a member that is to be
    /// selected in a filter, known only by unique name until the filter's members are loaded.
    /// </summary>
    public class PrefilteredMemberInfo
    {
        /// <summary>
        /// Gets or sets the unique name of the member.
        /// </summary>
        public string UniqueName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the member is the one to select; the members
        /// above it in the chain are only drilled through.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Gets or sets the member above this one in the chain.
        /// </summary>
        public PrefilteredMemberInfo Parent { get; set; }

        /// <summary>
        /// Gets or sets the member below this one in the chain.
        /// </summary>
        public PrefilteredMemberInfo Child { get; set; }
    }
}
