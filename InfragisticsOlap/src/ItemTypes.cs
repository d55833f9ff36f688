namespace Infragistics.Olap
{
    /// <summary>
    /// Specifies the kind of element a <see cref="HierarchicalItem"/> stands for in the metadata tree.
    /// </summary>
    public enum ItemTypes
    {
        /// <summary>
        /// A cube.
        /// </summary>
        Cube,

        /// <summary>
        /// A measure.
        /// </summary>
        Measure,

        /// <summary>
        /// A dimension.
        /// </summary>
        Dimension,

        /// <summary>
        /// A group of items, such as a measure group or a display folder.
        /// </summary>
        Group,

        /// <summary>
        /// A hierarchy defined by the cube designer.
        /// </summary>
        UserDefinedHierarchy,

        /// <summary>
        /// A hierarchy built by the server from an attribute.
        /// </summary>
        SystemEnabledHierarchy,

        /// <summary>
        /// A parent-child hierarchy.
        /// </summary>
        ParentChildHierarchy,

        /// <summary>
        /// The first level of a hierarchy.
        /// </summary>
        Level1,

        /// <summary>
        /// The second level of a hierarchy.
        /// </summary>
        Level2,

        /// <summary>
        /// The third level of a hierarchy.
        /// </summary>
        Level3,

        /// <summary>
        /// The fourth level of a hierarchy.
        /// </summary>
        Level4,

        /// <summary>
        /// The fifth level of a hierarchy, or a level below it.
        /// </summary>
        Level5
    }
}
