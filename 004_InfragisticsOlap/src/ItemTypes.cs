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
        /// A level at depth 1.
        /// </summary>
        Level1,

        /// <summary>
        /// A level at depth 2.
        /// </summary>
        Level2,

        /// <summary>
        /// A level at depth 3.
        /// </summary>
        Level3,

        /// <summary>
        /// A level at depth 4.
        /// </summary>
        Level4,

        /// <summary>
        /// A level at depth 5.
        /// </summary>
        Level5
    }
}
