// Stand-in for the XMLA server: a node of a parsed MDX expression.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A node of a parsed MDX set expression.
    /// </summary>
    public sealed class MdxExpression
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxExpression"/> class.
        /// </summary>
        /// <param name="kind">The kind of node.</param>
        /// <param name="text">The name, function name or keyword; null for sets and tuples.</param>
        /// <param name="position">The position of the node in the statement, from 1.</param>
        public MdxExpression(MdxExpressionKind kind, string text, int position)
        {
            Kind = kind;
            Text = text;
            Position = position;
            Arguments = new List<MdxExpression>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the kind of node.
        /// </summary>
        public MdxExpressionKind Kind { get; private set; }

        /// <summary>
        /// Gets the name, function name or keyword.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the position of the node in the statement, from 1.
        /// </summary>
        public int Position { get; private set; }

        /// <summary>
        /// Gets the items of a set or tuple, or the arguments of a function.
        /// </summary>
        public List<MdxExpression> Arguments { get; private set; }

        #endregion
    }
}
