using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the tuples element from the Xmla response.
    /// </summary>
    public class Tuples : ISetType
    {
        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "Tuples";

        /// <summary>
        /// Initializes a new instance of the <see cref="Tuples"/> type.
        /// </summary>
        /// <param name="tuples">The tuples.</param>
        public Tuples(IEnumerable<Tuple> tuples)
        {
            // Each child is one Tuple element read from the mddataset namespace.
            Children = tuples;
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        public IEnumerable<Tuple> Children { get; private set; }
    }
}
