// Stand-in for the XMLA server: a parsed MDX SELECT statement.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A parsed statement: [WITH MEMBER name AS expression ...] SELECT axes FROM [cube] [WHERE slicer].
    /// </summary>
    public sealed class MdxQuery
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxQuery"/> class.
        /// </summary>
        public MdxQuery()
        {
            CalculatedMembers = new List<KeyValuePair<string, MdxExpression>>();
            Axes = new List<MdxAxis>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the calculated members of the WITH clause: unique name and defining expression.
        /// </summary>
        public List<KeyValuePair<string, MdxExpression>> CalculatedMembers { get; private set; }

        /// <summary>
        /// Gets the axes, in the order written.
        /// </summary>
        public List<MdxAxis> Axes { get; private set; }

        /// <summary>
        /// Gets or sets the cube name of the FROM clause.
        /// </summary>
        public string CubeName { get; set; }

        /// <summary>
        /// Gets or sets the WHERE clause, or null.
        /// </summary>
        public MdxExpression Slicer { get; set; }

        #endregion
    }
}
