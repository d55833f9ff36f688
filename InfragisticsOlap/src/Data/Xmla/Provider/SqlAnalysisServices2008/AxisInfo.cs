using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Describes an Axis element of XMLA response.
    /// </summary>
    public class AxisInfo
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AxisInfo"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="hierarchies">The hierarchies.</param>
        public AxisInfo(string name, IEnumerable<HierarchyInfo> hierarchies)
        {
            // Stored as passed; neither argument is checked for null.
            Hierarchies = hierarchies;
            Name = name;
        }

        /// <summary>
        /// Gets the hierarchies.
        /// </summary>
        public IEnumerable<HierarchyInfo> Hierarchies { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }
    }
}
