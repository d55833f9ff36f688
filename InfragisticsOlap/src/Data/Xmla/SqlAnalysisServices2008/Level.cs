namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a level of a hierarchy of an XMLA server.
    /// </summary>
    public class Level : Data.Base.Level
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Level"/> class.
        /// </summary>
        /// <param name="name">The name of the level.</param>
        /// <param name="caption">The caption of the level.</param>
        /// <param name="uniqueName">The unique name of the level.</param>
        /// <param name="description">The description of the level.</param>
        /// <param name="depth">The depth of the level in its hierarchy, its LEVEL_NUMBER.</param>
        /// <param name="parentHierarchy">The hierarchy the level belongs to.</param>
        public Level(string name, string caption, string uniqueName, string description, int depth, IHierarchy parentHierarchy)
            : base(name, uniqueName, caption, description, depth, parentHierarchy)
        {
        }

        #endregion Ctors
    }
}
