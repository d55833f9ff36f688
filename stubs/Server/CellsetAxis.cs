// Stand-in for the XMLA server: an axis of an MDX result.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// An axis of a <see cref="Cellset"/>: its tuples and the dimension properties the statement asked for.
    /// </summary>
    public sealed class CellsetAxis
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsetAxis"/> class.
        /// </summary>
        /// <param name="name">The axis name: Axis0 or Axis1.</param>
        /// <param name="tuples">The tuples.</param>
        /// <param name="properties">The dimension properties asked for.</param>
        public CellsetAxis(string name, List<CellsetTuple> tuples, List<string> properties)
        {
            Name = name;
            Tuples = tuples;
            Properties = properties;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the axis name: Axis0 (COLUMNS) or Axis1 (ROWS).
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the tuples, in axis order.
        /// </summary>
        public List<CellsetTuple> Tuples { get; private set; }

        /// <summary>
        /// Gets the dimension properties asked for (CHILDREN_CARDINALITY, PARENT_UNIQUE_NAME), in the order asked.
        /// </summary>
        public List<string> Properties { get; private set; }

        #endregion
    }
}
