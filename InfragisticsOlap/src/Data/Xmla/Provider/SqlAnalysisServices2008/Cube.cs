using System;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Describes the olap cube.
    /// </summary>
    public class Cube
    {
        /// <summary>
        /// Initializes a new instance of <see cref="Cube"/>.
        /// </summary>
        /// <param name="cubeName">The name.</param>
        /// <param name="lastDataUpdate">The last data update.</param>
        /// <param name="lastSchemaUpdate">The last schema update.</param>
        public Cube(string cubeName, DateTime lastDataUpdate, DateTime lastSchemaUpdate)
        {
            // Stored as passed; both DateTime values are structs, so later changes by the caller
            // have no effect here.
            CubeName = cubeName;
            LastDataUpdate = lastDataUpdate;
            LastSchemaUpdate = lastSchemaUpdate;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string CubeName { get; private set; }

        /// <summary>
        /// Gets the last data update.
        /// </summary>
        public DateTime LastDataUpdate { get; private set; }

        /// <summary>
        /// Gets the last schema update.
        /// </summary>
        public DateTime LastSchemaUpdate { get; private set; }
    }
}
