namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// The origin of a hierarchy, as the numeric HIERARCHY_ORIGIN code the server reports.
    /// </summary>
    public enum HierarchyOrigin
    {
        /// <summary>
        /// A hierarchy defined by the user from several levels.
        /// </summary>
        User = 1,

        /// <summary>
        /// A hierarchy made by the server from one attribute.
        /// </summary>
        AttributeHierarchy = 2,
    }
}
