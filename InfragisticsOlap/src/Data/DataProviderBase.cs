using System;
using System.ComponentModel;
using Infragistics.Olap.Data.Base;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// The base of the OLAP data providers. A provider loads the metadata asynchronously through its
    /// Load methods, builds it with the static helpers below, and reports each load through the
    /// matching On...Completed method, which raises the completed event.
    /// </summary>
    public abstract class DataProviderBase : IDataProvider
    {
        #region Events

        /// <summary>
        /// Occurs when the schema, the list of databases, has been loaded.
        /// </summary>
        public event EventHandler<LoadSchemaCompletedEventArgs> LoadSchemaCompleted;

        /// <summary>
        /// Occurs when the cubes of a database have been loaded.
        /// </summary>
        public event EventHandler<LoadCubesCompletedEventArgs> LoadCubesCompleted;

        /// <summary>
        /// Occurs when the dimensions, hierarchies and levels of a cube have been loaded.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadDimensionsCompleted;

        /// <summary>
        /// Occurs when the measures of a cube have been loaded.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMeasuresCompleted;

        /// <summary>
        /// Occurs when the measure groups of a cube have been loaded.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupsCompleted;

        /// <summary>
        /// Occurs when the dimensions of the measure groups of a cube have been loaded.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMeasureGroupDimensionsCompleted;

        /// <summary>
        /// Occurs when members have been loaded.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> LoadMembersCompleted;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the settings of the connection the provider loads through.
        /// </summary>
        public abstract IConnectionSettings ConnectionSettings { get; }

        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Loads the databases of the server.
        /// </summary>
        public abstract void LoadSchemaAsync();

        /// <summary>
        /// Loads the cubes of a database.
        /// </summary>
        /// <param name="catalogName">The name of the database.</param>
        public abstract void LoadCubesAsync(string catalogName);

        /// <summary>
        /// Loads the measures of a cube.
        /// </summary>
        /// <param name="cube">The cube.</param>
        public abstract void LoadMeasuresAsync(ICube cube);

        /// <summary>
        /// Loads the dimensions of a cube with their hierarchies and levels.
        /// </summary>
        /// <param name="cube">The cube.</param>
        public abstract void LoadDimensionsAsync(ICube cube);

        /// <summary>
        /// Loads the measure groups of a cube.
        /// </summary>
        /// <param name="cube">The cube.</param>
        public abstract void LoadMeasureGroupsAsync(ICube cube);

        /// <summary>
        /// Loads which dimensions each measure group of a cube uses.
        /// </summary>
        /// <param name="cube">The cube.</param>
        public abstract void LoadMeasureGroupDimensionsAsync(ICube cube);

        /// <summary>
        /// Loads the members of a level.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="level">The level.</param>
        public abstract void LoadMembersAsync(ICube cube, ILevel level);

        /// <summary>
        /// Loads the children of the member of a filter member.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="filterMember">The filter member.</param>
        public abstract void LoadMembersAsync(ICube cube, IFilterMember filterMember);

        /// <summary>
        /// Loads the children of a member.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="member">The member.</param>
        public abstract void LoadMembersAsync(ICube cube, IMember member);

        /// <summary>
        /// Loads the members related to a member by a tree operation and hands them to an action as a
        /// chain of members to select.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="filterViewModel">The filter view model the member belongs to.</param>
        /// <param name="memberUniqueName">The unique name of the member.</param>
        /// <param name="treeOpValue">The tree operation bits, e.g. 32 for the ancestors.</param>
        /// <param name="action">The action called with the filter view model and the chain.</param>
        public abstract void LoadMembers(ICube cube, IFilterViewModel filterViewModel, string memberUniqueName, int treeOpValue, Action<IFilterViewModel, PrefilteredMemberInfo> action);

        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Raises the <see cref="LoadSchemaCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadSchemaCompleted(LoadSchemaCompletedEventArgs e)
        {
            this.Raise(this.LoadSchemaCompleted, e);
        }

        /// <summary>
        /// Raises the <see cref="LoadCubesCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadCubesCompleted(LoadCubesCompletedEventArgs e)
        {
            this.Raise(this.LoadCubesCompleted, e);
        }

        /// <summary>
        /// Raises the <see cref="LoadDimensionsCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadDimensionsCompleted(AsyncCompletedEventArgs e)
        {
            this.Raise(this.LoadDimensionsCompleted, e);
        }

        /// <summary>
        /// Raises the <see cref="LoadMeasuresCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadMeasuresCompleted(AsyncCompletedEventArgs e)
        {
            this.Raise(this.LoadMeasuresCompleted, e);
        }

        /// <summary>
        /// Raises the <see cref="LoadMeasureGroupsCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadMeasureGroupsCompleted(AsyncCompletedEventArgs e)
        {
            this.Raise(this.LoadMeasureGroupsCompleted, e);
        }

        /// <summary>
        /// Raises the <see cref="LoadMeasureGroupDimensionsCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadMeasureGroupDimensionsCompleted(AsyncCompletedEventArgs e)
        {
            this.Raise(this.LoadMeasureGroupDimensionsCompleted, e);
        }

        /// <summary>
        /// Raises the <see cref="LoadMembersCompleted"/> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnLoadMembersCompleted(AsyncCompletedEventArgs e)
        {
            this.Raise(this.LoadMembersCompleted, e);
        }

        /// <summary>
        /// Empties the cube list of a schema.
        /// </summary>
        protected static void ClearCubes(OlapSchema schema)
        {
            schema.ClearCubes();
        }

        /// <summary>
        /// Adds a cube to a schema.
        /// </summary>
        protected static void AddCube(OlapSchema schema, Cube cube)
        {
            schema.AddCube(cube);
        }

        /// <summary>
        /// Adds a dimension to a cube.
        /// </summary>
        protected static void AddDimension(Cube cube, Dimension dimension)
        {
            cube.AddDimension(dimension);
        }

        /// <summary>
        /// Adds a hierarchy to a dimension.
        /// </summary>
        protected static void AddHierarchy(Dimension dimension, Hierarchy hierarchy)
        {
            dimension.AddHierarchy(hierarchy);
        }

        /// <summary>
        /// Adds a level to a hierarchy; levels are added in the order of their depth.
        /// </summary>
        protected static void AddLevel(Hierarchy hierarchy, Level level)
        {
            hierarchy.AddLevel(level);
        }

        /// <summary>
        /// Adds a measure to a cube.
        /// </summary>
        protected static void AddMeasure(Cube cube, Measure measure)
        {
            cube.AddMeasure(measure);
        }

        /// <summary>
        /// Adds a measure group to a cube.
        /// </summary>
        protected static void AddMeasureGroup(Cube cube, MeasureGroup measureGroup)
        {
            cube.AddMeasureGroup(measureGroup);
        }

        /// <summary>
        /// Records that a measure group of a cube uses a dimension.
        /// </summary>
        /// <param name="cube">The cube.</param>
        /// <param name="measureGroupName">The name of the measure group.</param>
        /// <param name="dimensionUniqueName">The unique name of the dimension.</param>
        protected static void AddMeasureGroupDimensions(Cube cube, string measureGroupName, string dimensionUniqueName)
        {
            cube.AddMeasureGroupDimension(measureGroupName, dimensionUniqueName);
        }

        /// <summary>
        /// Adds a member to a level.
        /// </summary>
        protected static void AddMember(Level level, IMember member)
        {
            level.AddMember(member);
        }

        /// <summary>
        /// Adds a child member to a member.
        /// </summary>
        protected static void AddMember(Member parentMember, IMember member)
        {
            parentMember.AddMember(member);
        }

        /// <summary>
        /// Removes the members of a level, before they are loaded again.
        /// </summary>
        protected static void ClearMemberChildren(Level level)
        {
            level.ClearMembers();
        }

        /// <summary>
        /// Removes the child members of a member, before they are loaded again.
        /// </summary>
        protected static void ClearMemberChildren(Member member)
        {
            member.ClearMembers();
        }

        /// <summary>
        /// Sets whether a member stands for a total.
        /// </summary>
        protected static void SetMemberIsTotal(Member member, bool isTotal)
        {
            member.IsTotal = isTotal;
        }

        #endregion Protected Methods

        #region Private Methods

        private void Raise<T>(EventHandler<T> handler, T e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Private Methods
    }
}
