using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a measure placed in the measures area.
    /// </summary>
    public interface IMeasureViewModel : IAreaItemViewModel
    {
        /// <summary>
        /// Gets the measure.
        /// </summary>
        IMeasure Measure { get; }
    }
}
