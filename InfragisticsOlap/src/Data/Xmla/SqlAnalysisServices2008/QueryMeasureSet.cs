using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a set of measures placed on a query axis.
    /// </summary>
    public class QueryMeasureSet : IMeasureSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryMeasureSet"/> class.
        /// </summary>
        /// <param name="measures">The measures of the set.</param>
        public QueryMeasureSet(ReadOnlyCollection<IMeasure> measures)
        {
            Measures = measures;
        }

        /// <summary>
        /// Gets the measures of the set.
        /// </summary>
        public ReadOnlyCollection<IMeasure> Measures { get; private set; }
    }
}
