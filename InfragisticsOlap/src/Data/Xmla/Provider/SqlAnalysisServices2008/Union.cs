using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents the union element in Xmla responses. 
    /// </summary>
    public class Union : ISetType
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Union"/>.
        /// </summary>
        /// <param name="setTypes">The set types.</param>
        public Union(IEnumerable<ISetType> setTypes)
        {
            // Stored as passed; this type is never produced by the deserializer shown here.
            SetTypes = setTypes;
        }

        /// <summary>
        /// Gets the set types.
        /// </summary>
        public IEnumerable<ISetType> SetTypes { get; private set; }
    }
}
