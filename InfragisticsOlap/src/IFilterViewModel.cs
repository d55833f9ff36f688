using System;
using System.Collections.Generic;
using System.ComponentModel;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a hierarchy placed in the rows, columns or filters area, with the tree of its
    /// members and their selection.
    /// </summary>
    public interface IFilterViewModel : IAreaItemViewModel
    {
        /// <summary>
        /// Occurs when members have been loaded: the top-level members (user state null) or the
        /// children of a filter member (user state that filter member).
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> LoadFilterMembersCompleted;

        /// <summary>
        /// Gets the hierarchy.
        /// </summary>
        IHierarchy Hierarchy { get; }

        /// <summary>
        /// Gets the members of the top level; null until they are loaded.
        /// </summary>
        IEnumerable<IFilterMember> FilterMembers { get; }

        /// <summary>
        /// Gets a value indicating whether parent members come before their children.
        /// </summary>
        bool ParentInFront { get; }

        /// <summary>
        /// Gets the provider that loads the members.
        /// </summary>
        IDataProvider DataProvider { get; }

        /// <summary>
        /// Loads the members of the top level.
        /// </summary>
        void LoadFilterMembersAsync();
    }
}
