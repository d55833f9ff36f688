// Stand-in for the XMLA server: the kinds of node of a parsed MDX expression.
namespace StandIn
{
    /// <summary>
    /// The kind of an <see cref="MdxExpression"/>.
    /// </summary>
    public enum MdxExpressionKind
    {
        /// <summary>
        /// A member name such as [Product].[Product].&amp;[Bikes]; the text is the name as written.
        /// </summary>
        Name,

        /// <summary>
        /// A set literal {a, b, ...}; the arguments are the items.
        /// </summary>
        Set,

        /// <summary>
        /// A parenthesised list (a, b, ...); the arguments are the items.
        /// </summary>
        Tuple,

        /// <summary>
        /// A function call such as Hierarchize(...); the text is the function name.
        /// </summary>
        Function,

        /// <summary>
        /// A bare word used as a flag argument, such as POST or RECURSIVE.
        /// </summary>
        Keyword,
    }
}
