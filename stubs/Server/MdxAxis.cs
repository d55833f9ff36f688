// Stand-in for the XMLA server: an axis of a parsed MDX SELECT statement.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// An axis clause: [NON EMPTY] set [DIMENSION PROPERTIES p, ...] ON COLUMNS|ROWS.
    /// </summary>
    public sealed class MdxAxis
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxAxis"/> class.
        /// </summary>
        /// <param name="nonEmpty">Whether NON EMPTY was given.</param>
        /// <param name="set">The set expression.</param>
        /// <param name="properties">The dimension properties asked for.</param>
        /// <param name="ordinal">The axis number: 0 for COLUMNS, 1 for ROWS.</param>
        public MdxAxis(bool nonEmpty, MdxExpression set, List<string> properties, int ordinal)
        {
            NonEmpty = nonEmpty;
            Set = set;
            Properties = properties;
            Ordinal = ordinal;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether tuples whose cells are all empty are removed.
        /// </summary>
        public bool NonEmpty { get; private set; }

        /// <summary>
        /// Gets the set expression.
        /// </summary>
        public MdxExpression Set { get; private set; }

        /// <summary>
        /// Gets the dimension properties asked for, e.g. CHILDREN_CARDINALITY.
        /// </summary>
        public List<string> Properties { get; private set; }

        /// <summary>
        /// Gets the axis number: 0 for COLUMNS, 1 for ROWS.
        /// </summary>
        public int Ordinal { get; private set; }

        #endregion
    }
}
