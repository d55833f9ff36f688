using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Describes the Xmla response.
    /// </summary>
    public class CubeInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="CubeInfo"/>.
        /// </summary>
        /// <param name="cubes">The cubes.</param>
        public CubeInfo(IEnumerable<Cube> cubes)
        {
            // Stored as passed; null and empty sequences are both accepted.
            Cubes = cubes;
        }

        /// <summary>
        /// Gets the cubes.
        /// </summary>
        public IEnumerable<Cube> Cubes { get; private set; }
    }
}
