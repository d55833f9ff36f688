using System.Collections.Generic;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a member in the member tree of a filter view model, with its selection and
    /// expansion.
    /// </summary>
    public interface IFilterMember
    {
        /// <summary>
        /// Gets the member.
        /// </summary>
        IMember Member { get; }

        /// <summary>
        /// Gets or sets whether the member is selected: true or false for the member and all its
        /// loaded descendants, null when only some of its children are selected.
        /// </summary>
        bool? IsSelected { get; set; }

        /// <summary>
        /// Gets or sets whether the member shows its children; expanding loads them the first time.
        /// </summary>
        bool IsExpanded { get; set; }

        /// <summary>
        /// Gets the child members; null until they are loaded.
        /// </summary>
        IEnumerable<IFilterMember> FilterMembers { get; }

        /// <summary>
        /// Gets the filter view model the member belongs to.
        /// </summary>
        IFilterViewModel FilterViewModel { get; }
    }
}
