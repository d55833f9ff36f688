using System;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// The TREE_OP bits of a members request: which members related to the named member the server
    /// returns. The bits can be combined.
    /// </summary>
    [Flags]
    public enum TreeOpValue
    {
        /// <summary>
        /// The children of the member.
        /// </summary>
        TreeOpChildren = 1,

        /// <summary>
        /// The siblings of the member.
        /// </summary>
        TreeOpSiblings = 2,

        /// <summary>
        /// The parent of the member.
        /// </summary>
        TreeOpParent = 4,

        /// <summary>
        /// The member itself.
        /// </summary>
        TreeOpSelf = 8,

        /// <summary>
        /// All the descendants of the member.
        /// </summary>
        TreeOpDescendants = 16,

        /// <summary>
        /// All the ancestors of the member, nearest first.
        /// </summary>
        TreeOpAncestors = 32,
    }
}
