namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a member of a level of an XMLA server, or a member on a result axis.
    /// </summary>
    public class Member : Data.Base.Member
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Member"/> class.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <param name="uniqueName">The unique name of the member.</param>
        /// <param name="caption">The caption of the member.</param>
        /// <param name="parentUniqueName">The unique name of the parent member.</param>
        /// <param name="levelName">The unique name of the member's level.</param>
        /// <param name="levelDepth">The depth of the member's level.</param>
        /// <param name="parentLevel">The level the member belongs to.</param>
        /// <param name="childCount">The number of children the member has on the server.</param>
        public Member(string name, string uniqueName, string caption, string parentUniqueName, string levelName, int levelDepth, ILevel parentLevel, int childCount)
            : base(name, uniqueName, caption, parentUniqueName, levelName, levelDepth, parentLevel, childCount, false, false, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Member"/> class.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <param name="uniqueName">The unique name of the member.</param>
        /// <param name="caption">The caption of the member.</param>
        /// <param name="parentUniqueName">The unique name of the parent member.</param>
        /// <param name="levelName">The unique name of the member's level.</param>
        /// <param name="levelDepth">The depth of the member's level.</param>
        /// <param name="parentLevel">The level the member belongs to.</param>
        /// <param name="childCount">The number of children the member has on the server.</param>
        /// <param name="drilledDown">Whether the member is drilled down on its axis.</param>
        /// <param name="parentSameAsPrevious">Whether the member has the same parent as the member before it on its axis.</param>
        /// <param name="isTotal">Whether the member stands for a total.</param>
        public Member(string name, string uniqueName, string caption, string parentUniqueName, string levelName, int levelDepth, ILevel parentLevel, int childCount, bool drilledDown, bool parentSameAsPrevious, bool isTotal)
            : base(name, uniqueName, caption, parentUniqueName, levelName, levelDepth, parentLevel, childCount, drilledDown, parentSameAsPrevious, isTotal)
        {
        }

        #endregion Ctors
    }
}
