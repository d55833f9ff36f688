using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a set of measures placed on a query axis.
    /// </summary>
    public interface IMeasureSet : IQuerySet
    {
        /// <summary>
        /// Gets the measures of the set.
        /// </summary>
        ReadOnlyCollection<IMeasure> Measures { get; }
    }
}
