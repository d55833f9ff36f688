namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a hierarchy of a dimension.
    /// </summary>
    public interface IHierarchy : IOlapElement
    {
        /// <summary>
        /// Gets the dimension the hierarchy belongs to.
        /// </summary>
        IDimension ParentDimension { get; }

        /// <summary>
        /// Gets the unique name of the hierarchy's default member.
        /// </summary>
        string DefaultMember { get; }

        /// <summary>
        /// Gets the levels of the hierarchy; the level at index n has depth n.
        /// </summary>
        OlapElementCollection<ILevel> Levels { get; }
    }
}
