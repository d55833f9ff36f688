using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the member element.
    /// </summary>
    public class Members : ISetType
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Members"/>.
        /// </summary>
        /// <param name="members">The members.</param>
        public Members(IEnumerable<Member> members)
        {
            // Stored as passed; this type is never produced by the deserializer shown here.
            Children = members;
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public IEnumerable<Member> Children { get; private set; }
    }
}
