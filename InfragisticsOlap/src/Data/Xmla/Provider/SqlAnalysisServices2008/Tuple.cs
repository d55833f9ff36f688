using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the tuple element.
    /// </summary>
    public class Tuple
    {
        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "Tuple";

        /// <summary>
        /// Initializes a new instance of the <see cref="Tuple"/> type.
        /// </summary>
        /// <param name="members">The colleciton of members that the tuple has.</param>
        public Tuple(IEnumerable<Member> members)
        {
            // Members appear in document order; the sequence is deferred when it comes from the
            // deserializer.
            this.Members = members;
        }

        /// <summary>
        /// Gets the collection of members that the tuple has.
        /// </summary>
        public IEnumerable<Member> Members { get; private set; }
    }
}
