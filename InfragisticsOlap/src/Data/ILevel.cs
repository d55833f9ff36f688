namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a level of a hierarchy.
    /// </summary>
    public interface ILevel : IOlapElement
    {
        /// <summary>
        /// Gets the hierarchy the level belongs to.
        /// </summary>
        IHierarchy ParentHierarchy { get; }

        /// <summary>
        /// Gets the depth of the level in its hierarchy; the top level has depth 0.
        /// </summary>
        int Depth { get; }

        /// <summary>
        /// Gets the members of the level, filled when they are loaded.
        /// </summary>
        OlapElementCollection<IMember> Members { get; }
    }
}
