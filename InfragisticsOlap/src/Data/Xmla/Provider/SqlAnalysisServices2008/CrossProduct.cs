using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents the CrossProduct element of the Xmla response.
    /// The cross product of two or more tuple sets is the set of all possible
    /// tuples that are the combinations of each of the tuples in the tuple sets. 
    /// </summary>
    public class CrossProduct : ISetType
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CrossProduct"/> type.
        /// </summary>
        /// <param name="setTypes">The set types.</param>
        public CrossProduct(IEnumerable<ISetType> setTypes)
        {
            // Nested set types may be Tuples, Members, Union or another CrossProduct; stored as
            // passed without copying.
            SetTypes = setTypes;
        }

        /// <summary>
        /// Gets the set types.
        /// </summary>
        public IEnumerable<ISetType> SetTypes { get; private set; }
    }
}
