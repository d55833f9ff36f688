using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Describes Axes element in Xmla response.
    /// </summary>
    public class AxesInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AxesInfo"/>.
        /// </summary>
        /// <param name="axes">The axes.</param>
        public AxesInfo(IEnumerable<AxisInfo> axes)
        {
            // Kept as passed; no copy is made and null is accepted.
            this.Axes = axes;
        }

        /// <summary>
        /// Gets the axes.
        /// </summary>
        public IEnumerable<AxisInfo> Axes { get; private set; }
    }
}
