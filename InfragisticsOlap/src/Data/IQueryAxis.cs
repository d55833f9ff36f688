using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents an axis of a query: the sets crossed on it.
    /// </summary>
    public interface IQueryAxis
    {
        /// <summary>
        /// Gets the sets of the axis; two or more are cross joined.
        /// </summary>
        ReadOnlyCollection<IQuerySet> Sets { get; }
    }
}
