using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Describes an Axes element in Xmla response.
    /// </summary>
    public class Axes
    {
        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "Axes";

        /// <summary>
        /// Creates a new instance of the Axes type.
        /// </summary>
        /// <param name="axesCollection">The axes collection.</param>
        public Axes(IEnumerable<Axis> axesCollection)
        {
            // The sequence is stored as given, so a deferred query from the deserializer is re-run
            // on every enumeration.
            AxesCollection = axesCollection;
        }

        /// <summary>
        /// Gets the axes that this type holds.
        /// </summary>
        public IEnumerable<Axis> AxesCollection { get; private set; }
    }
}
