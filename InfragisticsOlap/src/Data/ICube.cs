using Infragistics.Olap.Data.Base;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents an OLAP cube.
    /// </summary>
    public interface ICube : IOlapElement
    {
        /// <summary>
        /// Gets the dimensions of the cube, filled when the dimensions are loaded.
        /// </summary>
        OlapElementCollection<IDimension> Dimensions { get; }

        /// <summary>
        /// Gets the measures of the cube, filled when the measures are loaded.
        /// </summary>
        OlapElementCollection<IMeasure> Measures { get; }

        /// <summary>
        /// Gets the measure groups of the cube, filled when the measure groups are loaded.
        /// </summary>
        OlapElementCollection<MeasureGroup> MeasureGroups { get; }
    }
}
