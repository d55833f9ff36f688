namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a member of a level, as loaded from the metadata or returned on a result axis.
    /// </summary>
    public interface IMember : IOlapElement
    {
        /// <summary>
        /// Gets the unique name of the parent member.
        /// </summary>
        string ParentUniqueName { get; }

        /// <summary>
        /// Gets the unique name of the member's level.
        /// </summary>
        string LevelName { get; }

        /// <summary>
        /// Gets the depth of the member's level; the top level has depth 0.
        /// </summary>
        int LevelDepth { get; }

        /// <summary>
        /// Gets the level the member belongs to.
        /// </summary>
        ILevel ParentLevel { get; }

        /// <summary>
        /// Gets the number of children the member has on the server.
        /// </summary>
        int ChildCount { get; }

        /// <summary>
        /// Gets a value indicating whether the member is drilled down on its axis.
        /// </summary>
        bool DrilledDown { get; }

        /// <summary>
        /// Gets a value indicating whether the member has the same parent as the member before it on
        /// its axis.
        /// </summary>
        bool ParentSameAsPrevious { get; }

        /// <summary>
        /// Gets a value indicating whether the member stands for a total of members shown with it.
        /// </summary>
        bool IsTotal { get; }

        /// <summary>
        /// Gets the child members loaded or attached under the member.
        /// </summary>
        OlapElementCollection<IMember> Members { get; }
    }
}
