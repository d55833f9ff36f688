using System;
using System.ComponentModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Loads the metadata of an OLAP source asynchronously: databases, cubes, dimensions with their
    /// hierarchies and levels, measures, measure groups and members. Each load reports its end
    /// through its completed event, with the error when it failed.
    /// </summary>
    public interface IDataProvider
    {
        /// <summary>
        /// Occurs when the schema, the list of databases, has been loaded.
        /// </summary>
        event EventHandler<LoadSchemaCompletedEventArgs> LoadSchemaCompleted;

        /// <summary>
        /// Occurs when the cubes of a database have been loaded.
        /// </summary>
        event EventHandler<LoadCubesCompletedEventArgs> LoadCubesCompleted;

        /// <summary>
        /// Occurs when the dimensions, hierarchies and levels of a cube have been loaded. The user
        /// state is the cube.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> LoadDimensionsCompleted;

        /// <summary>
        /// Occurs when the measures of a cube have been loaded. The user state is the cube.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> LoadMeasuresCompleted;

        /// <summary>
        /// Occurs when the measure groups of a cube have been loaded. The user state is the cube's
        /// measure groups.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupsCompleted;

        /// <summary>
        /// Occurs when the dimensions of the measure groups of a cube have been loaded. The user state
        /// is the cube's measure groups.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupDimensionsCompleted;

        /// <summary>
        /// Occurs when members have been loaded. The user state is the level, member or filter member
        /// whose members were loaded.
        /// </summary>
        event EventHandler<AsyncCompletedEventArgs> LoadMembersCompleted;

        /// <summary>
        /// Gets the settings of the connection the provider loads through.
        /// </summary>
        IConnectionSettings ConnectionSettings { get; }

        /// <summary>
        /// Loads the databases of the server.
        /// </summary>
        void LoadSchemaAsync();

        /// <summary>
        /// Loads the cubes of a database.
        /// </summary>
        /// <param name="catalogName">The name of the database.</param>
        void LoadCubesAsync(string catalogName);

        /// <summary>
        /// Loads the dimensions of a cube with their hierarchies and levels.
        /// </summary>
        /// <param name="cube">The cube.</param>
        void LoadDimensionsAsync(ICube cube);

        /// <summary>
        /// Loads the measures of a cube.
        /// </summary>
        /// <param name="cube">The cube.</param>
        void LoadMeasuresAsync(ICube cube);

        /// <summary>
        /// Loads the measure groups of a cube.
        /// </summary>
        /// <param name="cube">The cube.</param>
        void LoadMeasureGroupsAsync(ICube cube);

        /// <summary>
        /// Loads which dimensions each measure group of a cube uses.
        /// </summary>
        /// <param name="cube">The cube.</param>
        void LoadMeasureGroupDimensionsAsync(ICube cube);

        /// <summary>
        /// Loads the members of a level.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="level">The level.</param>
        void LoadMembersAsync(ICube cube, ILevel level);

        /// <summary>
        /// Loads the children of the member of a filter member.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="filterMember">The filter member.</param>
        void LoadMembersAsync(ICube cube, IFilterMember filterMember);

        /// <summary>
        /// Loads the children of a member.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="member">The member.</param>
        void LoadMembersAsync(ICube cube, IMember member);

        /// <summary>
        /// Loads the members related to a member by a tree operation and hands them to an action as a
        /// chain of members to select.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="filterViewModel">The filter view model the member belongs to.</param>
        /// <param name="memberUniqueName">The unique name of the member.</param>
        /// <param name="treeOpValue">The tree operation bits, e.g. 32 for the ancestors.</param>
        /// <param name="action">The action called with the filter view model and the chain.</param>
        void LoadMembers(ICube cube, IFilterViewModel filterViewModel, string memberUniqueName, int treeOpValue, Action<IFilterViewModel, PrefilteredMemberInfo> action);
    }
}
