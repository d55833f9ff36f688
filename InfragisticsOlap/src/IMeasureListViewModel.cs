using System.Collections.ObjectModel;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents the list of measures as one item on the rows or columns, present while two or more
    /// measures are in the layout.
    /// </summary>
    public interface IMeasureListViewModel : IAreaItemViewModel
    {
        /// <summary>
        /// Gets the measures of the measures area.
        /// </summary>
        ReadOnlyCollection<IMeasure> Measures { get; }
    }
}
