using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a row or column axis of a query result.
    /// </summary>
    public interface IResultAxis
    {
        /// <summary>
        /// Gets the tuples of the axis in the order the result shows them.
        /// </summary>
        ReadOnlyCollection<ITuple> Tuples { get; }

        /// <summary>
        /// Gets the cumulative header depth for each tuple position: entry i is the number of header
        /// levels taken by the members at positions 0 to i.
        /// </summary>
        int[] MaxDepthAxis { get; }
    }
}
