using System;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using System.Collections;
using System.Net;
using Infragistics.Olap.Data;
using System.Text.RegularExpressions;
using Infragistics.Olap.Data.Xmla;
using SqlAnalysisServices2008 = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Represents a data source for Xmla Connection.
    /// </summary>
    public class XmlaDataSource : DataSourceBase
    {
        /// <summary>
        /// A group is an optional brace-wrapped list, matched lazily so each group stops at its
        /// first closing brace.
        /// </summary>
        private const string PreFilteredMemberGroupsPattern = @"(\{.+?\})?";
        private const string PreFilteredMemberGroupPattern = @"(\{.+?\})";
        /// <summary>
        /// One or more bracketed name parts, each optionally followed by a dot, so "[A].[B]"
        /// matches as one unique name.
        /// </summary>
        private const string PreLoadedMembersPattern = @"(\[.+?\][\.]?)+";

        #region Fields

        private bool _buildDataWorking;
        private DoWorkEventArgs _buildDataEventArgs;
        private Exception _buildDataException;

        private IDatabase _database;
        private OlapElementCollection<IDatabase> _databases;
        private IDatabase _initialDatabaseValue;
        private bool _databasesLoaded;

        private XmlaNetworkCredential _credentials;

        private bool _isDatabasesChanging;
        private bool _isDatabaseDirty;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the XmlaDataSource class.
        /// </summary>
        public XmlaDataSource()
        {
        }

        /// <summary>
        /// Initializes a new instance of the XmlaDataSource class.
        /// </summary>
        /// <param name="provider">The connection provider.</param>
        public XmlaDataSource(IDataProvider provider) : base(provider)
        {
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets or sets the network credentials that are sent to the Internet resource.	
        /// </summary>
        /// <remarks>If no credentials are specified, default ones will be used.</remarks>
        public XmlaNetworkCredential Credentials
        {
            get
            {
                return _credentials;
            }
            set
            {
                _credentials = value;
                SetProviderConnectionCredentials();
            }
        }

        /// <summary>
        /// Gets or sets the server uri.
        /// </summary>
        [TypeConverter(typeof(UriTypeConverter))]
        public Uri ServerUri
        {
            get
            {
                XmlaConnectionSettings settings = ConnectionSettings as XmlaConnectionSettings;
                if (settings == null)
                {
                    return null;
                }
                return settings.ServerUri;
            }
            set
            {
                ConnectionSettings = new XmlaConnectionSettings { ServerUri = value };
            }
        }

        /// <summary>
        /// Gets the collection of the available OLAP databases. 
        /// Supported operations: read.
        /// </summary>
        public OlapElementCollection<IDatabase> Databases
        {
            get
            {
                return _databases;
            }
            private set
            {
                if (_databases != value)
                {
                    _databases = value;
                    // While the flag is set, a "Database" notification raised from handlers of
                    // this change is deferred; it is raised once below, after the new collection
                    // is in place.
                    _isDatabasesChanging = true;
                    OnPropertyChanged("Databases");
                    _isDatabasesChanging = false;

                    if (_isDatabaseDirty)
                    {
                        _isDatabaseDirty = false;
                        OnPropertyChanged("Database");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the OLAP database for which the data source is supposed to run MDX queries. 
        /// Supported operations: read/write.
        /// </summary>
        [TypeConverter(typeof(StringToDatabaseConverter))]
        public IDatabase Database
        {
            get
            {
                return this._database;
            }
            set
            {
                // A suppressed change is dropped, not queued.
                if (ChangesSuppressed)
                {
                    return;
                }

                // A StringDatabase only carries a name set before the schema is known; it is kept
                // aside and resolved against the loaded list in OnSchemaLoaded.
                if (value is StringDatabase)
                {
                    _initialDatabaseValue = value;
                    return;
                }

                // for stored values and do not refresh 
                if (_database != value && _databasesLoaded)
                {
                    _database = value;
                    this.OnPropertyChanged("Database");

                    // reload the cubes on changing the database
                    if (_database != null)
                    {
                        LoadCubesAsync(_database.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the server data source to use for the queries.
        /// </summary>
        /// <value>The data source information</value>
        public string DataSourceInfo
        {
            get
            {
                if (DataProvider != null)
                {
                    return ((XmlaDataProvider)DataProvider).DataSourceInfo;
                }
                return null;
            }
            set
            {
                if (DataProvider != null)
                {
                    ((XmlaDataProvider)DataProvider).DataSourceInfo = value;
                }
            }
        }

        /// <summary>
        /// Gets the current MDX query that the data source has created for the current data layout.
        /// </summary>
        protected IQuery CurrentQuery { get; private set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates a view model for a filter.
        /// </summary>
        /// <param name="hierarchy">A hierarchy to create view model for.</param>
        /// <returns>The filter view model for the requested hierarchy.</returns>
        public override IFilterViewModel CreateFilterViewModel(IHierarchy hierarchy)
        {
            if (hierarchy == null
                || Cube == null
                || hierarchy.ParentDimension == null
                || Cube.Dimensions[hierarchy.ParentDimension.UniqueName] == null)
            {
                return null;
            }

            // Filter view models come from the container, so the concrete type is whatever is
            // registered for IFilterViewModel.
            IFilterViewModel filterViewModel = OlapContainer<IFilterViewModel>.Instance.Resolve(DataProvider.ConnectionSettings, ((XmlaDataProvider)DataProvider).Connection, Cube, hierarchy, ParentInFront);
            filterViewModel.LoadFilterMembersAsync();
            return filterViewModel;
        }

        /// <summary>
        /// Generates an initial database instance.
        /// </summary>
        /// <param name="databaseName">Name of the database that is set by the user.</param>
        /// <returns>An instance of a database to be reslove to an existing one.</returns>
        public static IDatabase GenerateInitialDatabase(string databaseName)
        {
            StringToDatabaseConverter databaseConverter = new StringToDatabaseConverter();
            if (databaseConverter.CanConvertFrom(null, typeof(string)))
            {
                return (IDatabase)databaseConverter.ConvertFrom(null,
                    System.Globalization.CultureInfo.CurrentCulture, databaseName);
            }

            return null;
        }

        /// <summary>
        /// Switches the visibility level of the requested member.
        /// </summary>
        /// <param name="axisMember">A member to switch visibility for.</param>
        public override void SwitchAxisMember(IMember axisMember)
        {
            // Rows are searched before columns; the first member with a matching unique name wins.
            var filterMember = FindParentMember(Rows, axisMember) ?? FindParentMember(Columns, axisMember);

            if (filterMember == null)
            {
                return;
            }

            var resolveFilterMemberFurther = false;

            EventHandler<AsyncCompletedEventArgs> loadMembersCompleted = null;
            // When the member's children are not loaded yet, expanding it starts a load, and the
            // query is rebuilt only once that load completes for this same member.
            if (filterMember.FilterMembers == null)
            {
                resolveFilterMemberFurther = true;
                // The handler removes itself once the load for this member has completed.
                loadMembersCompleted = (sender, args) =>
                    {
                        if (filterMember.Equals(args.UserState))
                        {
                            filterMember.FilterViewModel.LoadFilterMembersCompleted -= loadMembersCompleted;
                            this.CurrentQuery = XmlaDataProvider.CreateQuery(this.Filters.ToList(), this.Rows.ToList(), this.Columns.ToList(), this.Measures.ToList(), this.Cube);
                            this.BuildDataAsync();
                        }
                    };
                filterMember.FilterViewModel.LoadFilterMembersCompleted += loadMembersCompleted;
            }

            // Toggling happens after the handler is attached so a load that completes quickly is
            // not missed.
            filterMember.IsExpanded = !filterMember.IsExpanded;

            if (!resolveFilterMemberFurther)
            {
                this.CurrentQuery = XmlaDataProvider.CreateQuery(this.Filters.ToList(), this.Rows.ToList(), this.Columns.ToList(), this.Measures.ToList(), this.Cube);
                this.BuildDataAsync();
            }
        }

        /// <summary>
        /// Pivots the data grid.
        /// </summary>
        public override void PivotGrid()
        {
            // we need to clean the query and to generate a new one, otherwise axis and memebers are not drilled up correctly
            base.PivotGrid();
            if (this.CurrentQuery != null)
            {
                // The row and column axes are passed swapped, so the rebuilt query matches the
                // pivoted layout.
                this.CurrentQuery = new SqlAnalysisServices2008.Query
                    (this.CurrentQuery.ColumnAxis, this.CurrentQuery.RowAxis, this.CurrentQuery.SlicerAxis, this.CurrentQuery.Cube);
            }
        }

        /// <summary>
        /// Loads the metadata for the connected OLAP server.
        /// </summary>
        public override void LoadSchemaAsync()
        {
            if (IsSchemaDirty)
            {
                // Cleared so Database assignments are ignored until OnSchemaLoaded sees the new
                // list.
                _databasesLoaded = false;
                base.LoadSchemaAsync();
            }
        }

        /// <summary>
        /// Handles the event that occurs when the data provider has changed.
        /// </summary>
        protected override void OnDataProviderChanged()
        {
            SetProviderConnectionCredentials();
        }

        /// <summary>
        /// Processes the actual refresh of the view model.
        /// </summary>
        /// <param name="backgroundWorker">Worker thread to run the build process asynchronously.</param>
        /// <param name="e">Event arguments passed from the caller.</param>
        protected override void BuildDataInternal(BackgroundWorker backgroundWorker, DoWorkEventArgs e)
        {
            _buildDataException = null;
            _buildDataEventArgs = e;
            // The flag is cleared by XmlaCommandExecuteCommandCompleted; this worker thread polls
            // it because the command completes through an event.
            _buildDataWorking = true;
            var command = OlapContainer<XmlaCommand>.Instance.Resolve(((XmlaDataProvider)DataProvider).Connection);
            command.ParentInFront = this.ParentInFront;
            command.ExecuteCommandCompleted += XmlaCommandExecuteCommandCompleted;
            command.ExecuteCommandAsync(this.CurrentQuery);

            while (_buildDataWorking)
            {
                // Check if we need to cancel
                if (backgroundWorker.CancellationPending)
                {
                    _buildDataWorking = false;
                    command.ExecuteCommandCancelAsync();
                    // The cancelled command still reports its reply; detached, it cannot end the
                    // next build in its place.
                    command.ExecuteCommandCompleted -= XmlaCommandExecuteCommandCompleted;
                    return;
                }

                // Polling every 300 ms, so a cancellation can take up to that long to be noticed.
                Thread.Sleep(300);
            }
            if (_buildDataException != null)
            {
                // A server error is rethrown on the worker thread so the BackgroundWorker reports
                // it as the operation's error.
                throw _buildDataException;
            }
        }

        /// <summary>
        /// Generates an MDX query from the current data layout.
        /// </summary>
        protected override void InitializeQuery()
        {
            var query = XmlaDataProvider.CreateQuery(Filters.ToList(), Rows.ToList(), Columns.ToList(), Measures.ToList(), Cube);
            // Once a query exists, a fresh Query is built from the new axes rather than reusing
            // the object returned by CreateQuery.
            if (this.CurrentQuery != null)
            {
                var rows = query.RowAxis;
                var cols = query.ColumnAxis;
                var slicers = query.SlicerAxis;
                this.CurrentQuery =
                    new SqlAnalysisServices2008.Query(rows, cols, slicers, this.Cube);
            }
            else
            {
                this.CurrentQuery = query;
            }
        }

        /// <summary>
        /// Processes the results of the XmlaCommand execution.
        /// </summary>
        /// <param name="sender">Caller.</param>
        /// <param name="e">Event arguments passed from the caller.</param>
        protected void XmlaCommandExecuteCommandCompleted(object sender, ExecuteCommandCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // On error only the cancel flag is copied; no result is stored.
                _buildDataEventArgs.Cancel = e.Cancelled;
                _buildDataException = e.Error;
            }
            else
            {
                _buildDataEventArgs.Result = e.Result;
                _buildDataEventArgs.Cancel = e.Cancelled;
            }
            // Must be the last step: the polling loop reads the result and exception as soon as
            // this turns false.
            _buildDataWorking = false;
        }

        /// <summary>
        /// Handles the event that occurs when the current cube has changed.
        /// </summary>
        protected override void OnCubeChanged()
        {
            base.OnCubeChanged();
            // Sort descriptors refer to the old layout, so every layout change clears them; the
            // same applies to the axis handlers below.
            this.SortDescriptors.Clear();
        }

        /// <summary>
        /// Processes the metadata of the Olap schema.
        /// </summary>
        /// <param name="e">Event arguments passed by the caller containing the Xml metadata.</param>
        protected override void OnSchemaLoaded(LoadSchemaCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled && e.Result != null)
            {
                var databases = new ObservableCollection<IDatabase>();
                // The cast assumes an SqlAnalysisServices2008 schema; any other result type gives
                // null and the loop throws.
                var schema = e.Result as SqlAnalysisServices2008.OlapSchema;
                foreach (IDatabase db in schema.Database)
                {
                    databases.Add(db);
                }

                // With no databases the previous list and selection stay as they were.
                if (databases.Count > 0)
                {
                    _databasesLoaded = true;
                    Databases = new OlapElementCollection<IDatabase>(databases);
                    // resolve the initial database if exists; without one, or when no database
                    // has its name, the first database is taken
                    IDatabase initialDatabase = _initialDatabaseValue != null ? Databases[_initialDatabaseValue.Name] : null;
                    Database = initialDatabase ?? Databases[0];
                }
            }
        }

        /// <summary>
        /// Handles the event that occurs when the columns collection has changed.
        /// </summary>
        /// <param name="args">A NotifyCollectionChanged instance.</param>
        protected override void OnColumnsChanged(NotifyCollectionChangedEventArgs args)
        {
            this.SortDescriptors.Clear();
            base.OnColumnsChanged(args);
        }

        /// <summary>
        /// Handles the event that occurs when the rows collection has changed.
        /// </summary>
        /// <param name="args">A NotifyCollectionChanged instance.</param>
        protected override void OnRowsChanged(NotifyCollectionChangedEventArgs args)
        {
            this.SortDescriptors.Clear();
            base.OnRowsChanged(args);
        }

        /// <summary>
        /// Handles the event that occurs when the filters items collection has changed.
        /// </summary>
        /// <param name="args">A NotifyCollectionChanged instance.</param>
        protected override void OnFiltersChanged(NotifyCollectionChangedEventArgs args)
        {
            this.SortDescriptors.Clear();
            base.OnFiltersChanged(args);
        }

        /// <summary>
        /// Handles the event that occurs when the measures items collection has changed.
        /// </summary>
        /// <param name="args">A NotifyCollectionChanged instance.</param>
        protected override void OnMeasuresChanged(NotifyCollectionChangedEventArgs args)
        {
            this.SortDescriptors.Clear();
            base.OnMeasuresChanged(args);
        }

        /// <summary>
        /// Updates the columns and row collections with the members that are set as initial value.
        /// </summary>
        /// <param name="hierarchiesCollection">Filter, Rows or Columns collection.</param>
        protected override void UpdateHierarchiesCollection(AreaItemsCollection hierarchiesCollection)
        {
            var initValue = hierarchiesCollection.InitialValue;
            if (initValue != null)
            {
                // Find all members that are represented as [dim_name]manual_added_member_name and the members that are parsed from MDX query as {[dim_name]pre_filter_mem_member_name}. Important part is the brackets "{}", lik {}in front of the pattern or "(" and ")".
                var record = Regex.Matches(initValue, PreLoadedMembersPattern + PreFilteredMemberGroupsPattern);
                foreach (Match memberCombinationMatch in record)
                {
                    string memberCombination = memberCombinationMatch.Value;

                    // 1) Matches only the manual added members
                    System.Text.RegularExpressions.Match memberMatch = System.Text.RegularExpressions.Regex.Match(memberCombination, PreLoadedMembersPattern);

                    // Only a hierarchy whose unique name equals the whole leading name is used;
                    // other matches are skipped.
                    var hierarchy =
                        Cube.Dimensions.SelectMany(d => d.Hierarchies, (d, h) => new { d, h })
                        .Where(c => c.h.UniqueName == memberMatch.Value)
                        .Select(c => c.h)
                        .FirstOrDefault();
                    if (hierarchy != null)
                    {
                        // 2) Matches  only the pre-filtered members ...{[filter_mem1][filter_mem2], [filter_mem3][filter_mem3_child]}...  
                        // NOTE: >Currently each member is resolved locally and then loaded one by one<
                        System.Text.RegularExpressions.Match preFilteredMembersMatch = System.Text.RegularExpressions.Regex.Match(memberCombination, PreFilteredMemberGroupPattern);
                        var filterViewModel = OlapContainer<IFilterViewModel>.Instance.Resolve(DataProvider.ConnectionSettings, ((XmlaDataProvider)DataProvider).Connection, Cube, hierarchy, ParentInFront);

                        HasInitializationData = true;
                        if (!string.IsNullOrEmpty(preFilteredMembersMatch.Value))
                        {
                            hierarchiesCollection.Add(filterViewModel);
                            // Members inside a group are split per name chain, where parts may be
                            // joined by "." or "&".
                            MatchCollection memberGroupRecords = Regex.Matches(preFilteredMembersMatch.Value, @"(\[.+?\][\.]?[&]?)+");
                            foreach (Match memberGroup in memberGroupRecords)
                            {
                                // Members are loaded one chain at a time, each reporting back
                                // through ResolveMembersChain.
                                DataProvider.LoadMembers(this.Cube, filterViewModel, memberGroup.Value, (int)SqlAnalysisServices2008.TreeOpValue.TreeOpAncestors, ResolveMembersChain);
                            }
                        }
                        else
                        {
                            // Without preselected members the filter loads its own members and is
                            // added as is.
                            filterViewModel.LoadFilterMembersAsync();
                            hierarchiesCollection.Add(filterViewModel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles the event that occurs when a property has changed.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected override void OnPropertyChanged(string propertyName)
        {
            //// special filter here for OnPropertyChanged, otherwise poping lookup properties are not binded to itemssource
            //// reason is that model is not created yet (dynamic type) for such column item, could solved elsewhere if column items are inizialized in ctor and loaded in schema complited
            if (propertyName == "Database" && _isDatabasesChanging)
            {
                //// postspond the invoke 
                _isDatabaseDirty = true;
                return;
            }

            base.OnPropertyChanged(propertyName);
        }

        #endregion Methods

        #region Implementation Details

        private IFilterMember FindParentMember(IEnumerable<IAreaItemViewModel> queryAxis, IMember requestedMember)
        {
            foreach (var queryAxisType in queryAxis)
            {
                var filterViewModel = queryAxisType as IFilterViewModel;

                // check if it is just a dimensions
                if (filterViewModel != null && filterViewModel.FilterMembers != null)
                {
                    foreach (var filterMember in filterViewModel.FilterMembers)
                    {
                        // direct compare performance
                        if (filterMember.Member.UniqueName == requestedMember.UniqueName)
                        {
                            return filterMember;
                        }
                        // Child members are searched depth first, so the first match in document
                        // order wins.
                        var childResult = FindParentMember(filterMember.FilterMembers, requestedMember);
                        if (childResult != null)
                        {
                            return childResult;
                        }
                    }
                }
            }
            return null;
        }

        private IFilterMember FindParentMember(IEnumerable<IFilterMember> members, IMember requestedMember)
        {
            if (members != null)
            {
                foreach (IFilterMember filterMember in members)
                {
                    // direct compare performance
                    if (filterMember.Member.UniqueName == requestedMember.UniqueName)
                    {
                        return filterMember;
                    }

                    IFilterMember result = FindParentMember(filterMember.FilterMembers, requestedMember);
                    if (result != null)
                    {
                        return result;
                    }
                }
            }

            return null;
        }

        // members that haven't been loaded by the data provider but are represented by an Unique Name
        private readonly Dictionary<IFilterViewModel, List<PrefilteredMemberInfo>> _filterViewModelPreFilteredMembers =
            new Dictionary<IFilterViewModel, List<PrefilteredMemberInfo>>();

        private void ResolveMembersChain(IFilterViewModel filterViewModel, PrefilteredMemberInfo rootMember)
        {
            List<PrefilteredMemberInfo> membersList;
            // Every chain waits in the list until it is resolved, so a chain that drills down to
            // members still to be loaded goes on once they are. The first chain for a filter starts
            // the member load, unless the members are loaded already (the filter's other chains came
            // back first and resolved); then it drills straight away, as later chains do.
            if (!_filterViewModelPreFilteredMembers.TryGetValue(filterViewModel, out membersList))
            {
                membersList = new List<PrefilteredMemberInfo>();
                _filterViewModelPreFilteredMembers.Add(filterViewModel, membersList);
                membersList.Add(rootMember);

                if (filterViewModel.FilterMembers == null)
                {
                    filterViewModel.LoadFilterMembersCompleted += FilterViewModelLoadFilterMembersCompleted;
                    filterViewModel.LoadFilterMembersAsync();
                }
                else
                {
                    filterViewModel.DataProvider.LoadMembersCompleted += FilterViewModelLoadMembersCompleted;
                    DrillFilterMember(rootMember, filterViewModel, null);
                }
            }
            else
            {
                membersList.Add(rootMember);
                if (filterViewModel.FilterMembers != null)
                {
                    DrillFilterMember(rootMember, filterViewModel, null);
                }
            }
        }

        private void SetProviderConnectionCredentials()
        {
            if (DataProvider != null)
            {
                var provider = DataProvider as XmlaDataProvider;
                if (provider != null && provider.Connection != null)
                {
                    provider.Connection.Credentials = Credentials;
                }
            }
        }

        private void FilterViewModelLoadFilterMembersCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var filterViewModel = sender as IFilterViewModel;
            if (filterViewModel != null)
            {
                // After the top-level members load, further child loads are tracked through the
                // provider's LoadMembersCompleted, which stays attached until the list for this
                // filter empties.
                filterViewModel.DataProvider.LoadMembersCompleted += FilterViewModelLoadMembersCompleted;
                filterViewModel.LoadFilterMembersCompleted -= FilterViewModelLoadFilterMembersCompleted;

                List<PrefilteredMemberInfo> members;
                if (_filterViewModelPreFilteredMembers.TryGetValue(filterViewModel, out members))
                {
                    // Iterated backwards because DrillFilterMember can remove the current entry
                    // from the list.
                    for (int i = members.Count - 1; i >= 0; i--)
                    {
                        var member = members[i];
                        DrillFilterMember(member, filterViewModel, null);
                    }
                }
            }
        }

        private void FilterViewModelLoadMembersCompleted(object sender, AsyncCompletedEventArgs e)
        {
            var parentFilterMember = e.UserState as IFilterMember;
            if (parentFilterMember != null)
            {
                var filterViewModel = parentFilterMember.FilterViewModel;
                List<PrefilteredMemberInfo> members;
                if (filterViewModel != null && _filterViewModelPreFilteredMembers.TryGetValue(filterViewModel, out members))
                {
                    for (int i = members.Count - 1; i >= 0; i--)
                    {
                        var member = members[i];
                        DrillFilterMember(member, filterViewModel, null);
                    }
                }
            }
        }

        /// <summary>
        /// Drills the filter member until the equal resolved member is found and sets the IsSelected property to true
        /// </summary>
        /// <param name="rootMember">The prefiltered member.</param>
        /// <param name="filterViewModel">The filter view model.</param>
        /// <param name="parentFilterMember">The parent filter member.</param>
        private void DrillFilterMember(PrefilteredMemberInfo rootMember, IFilterViewModel filterViewModel, IFilterMember parentFilterMember)
        {
            var filterMembers = parentFilterMember == null ? filterViewModel.FilterMembers : parentFilterMember.FilterMembers;
            if (filterMembers != null)
            {
                bool resolved = false;
                foreach (var filterMember in filterMembers)
                {
                    if (filterMember.Member.UniqueName == rootMember.UniqueName)
                    {
                        // An unselected chain reaching a member with unloaded children expands it,
                        // which loads those children and continues the drill on completion.
                        if (filterMember.FilterMembers == null && !rootMember.IsSelected)
                        {
                            filterMember.IsSelected = false;
                            filterMember.IsExpanded = true;
                        }
                        else if (rootMember.IsSelected)
                        {
                            filterMember.IsSelected = true;
                            UnsubscribeLoadMembersNotifications(filterViewModel, rootMember);
                        }
                        else
                        {
                            // Moves one level down the chain to the child member.
                            DrillFilterMember(rootMember.Child, filterViewModel, filterMember);
                        }
                        resolved = true;
                    }
                }

                if (!resolved)
                {
                    if (parentFilterMember != null)
                    {
                        var isSelected = parentFilterMember.IsSelected;
                        // True only when IsSelected is explicitly false, not when it is null.
                        if (!isSelected.GetValueOrDefault() && isSelected.HasValue)
                        {
                            // The chain's target was not found under this parent, so the parent
                            // itself is selected and collapsed.
                            parentFilterMember.IsSelected = true;
                            parentFilterMember.IsExpanded = false;
                        }
                    }

                    UnsubscribeLoadMembersNotifications(filterViewModel, rootMember);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from LoadFilterMembersCompleted and LoadMembersCompleted events to prevent memory leaks.
        /// </summary>
        /// <param name="filterViewModel">The filter view model.</param>
        /// <param name="rootMember">The root member.</param>
        private void UnsubscribeLoadMembersNotifications(IFilterViewModel filterViewModel, PrefilteredMemberInfo rootMember)
        {
            List<PrefilteredMemberInfo> members;
            if (_filterViewModelPreFilteredMembers.TryGetValue(filterViewModel, out members))
            {
                // The list stores chain roots, so the chain is walked to its root before removal.
                while (rootMember.Parent != null)
                {
                    rootMember = rootMember.Parent;
                }
                members.Remove(rootMember);

                if (members.Count == 0)
                {
                    filterViewModel.DataProvider.LoadMembersCompleted -= FilterViewModelLoadMembersCompleted;
                    _filterViewModelPreFilteredMembers.Remove(filterViewModel);
                    // The grid refreshes once, after every filter has resolved all its preselected
                    // chains.
                    if (_filterViewModelPreFilteredMembers.Count == 0)
                    {
                        RefreshGrid();
                    }
                }
            }
        }
        #endregion Implementation Details
    }

    /// <summary>
    /// XmlaResources is used to wrap and access the string resource information.
    /// </summary>
    public static class XmlaResources
    {
        /// <summary>
        /// Unable to set CookieContainer because this is not a SOAP request string
        /// </summary>
        public const string UnableToSetCookieContainerStringConstant = "UnableToSetCookieContainer";

        /// <summary>
        /// Unable to complete operation - element is null string
        /// </summary>
        public const string NullElementExceptionStringConstant = "NullElementException";

        /// <summary>
        /// Unable to complete operation - element {0} is null string
        /// </summary>
        public const string NullElementExceptionWithTagStringConstant = "NullElementExceptionWithTag";

        /// <summary>
        /// Gets the string with the specified name from the string resources. Extension of the common resource access.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        public static string GetString(string resourceName)
        {
            return SR.GetString(resourceName);
        }
    }
}

internal static class SR
{
    static System.Resources.ResourceManager[] _ResourceManagers;
    static System.Resources.ResourceManager[] ResourceManagers
    {
        get { return _ResourceManagers; }
        set { _ResourceManagers = value; }
    }
    static SR()
    {
        // Without the assembly attribute the static constructor throws, and every later SR access
        // fails with a type initialization error.
        object[] att = typeof(SR).Assembly.GetCustomAttributes(typeof(Infragistics.StringResourceLocationAttribute), true);
        if (null == att || att.Length == 0)
            throw new InvalidOperationException(@"Assembly is missing the StringResourceLocation attribute.");

        Infragistics.StringResourceLocationAttribute stringResourceLocationAttribute = att[0] as Infragistics.StringResourceLocationAttribute;
        if (null == stringResourceLocationAttribute)
            throw new InvalidOperationException("Error retrieving the StringResourceLocation attribute.");

        // Locations are separated by ";"; empty entries are skipped, e.g. "A;;B" gives two
        // managers.
        string[] resourceLocations = stringResourceLocationAttribute.Location.Split(new char[] { ';' });
        int length = 0;
        foreach (string s in resourceLocations)
        {
            if (s != null && s.Length > 0)
                length++;
        }

        ResourceManagers = new System.Resources.ResourceManager[length];

        System.Reflection.Assembly currentAssembly = typeof(SR).Assembly;

        int j = 0;
        foreach (string s in resourceLocations)
        {
            if (s != null && s.Length > 0)
                ResourceManagers[j++] = new System.Resources.ResourceManager(s, currentAssembly);
        }
    }

    internal static string GetString(string resourceName)
    {
        // Managers are tried in listed order; the first non-null string wins, and null is returned
        // when none has it.
        foreach (System.Resources.ResourceManager resMgr in ResourceManagers)
        {
            string result = resMgr.GetString(resourceName);
            if (null != result)
            {
                return result;
            }
        }

        return null;
    }

    internal static string GetString(string resourceName, params object[] args)
    {
        string resource = SR.GetString(resourceName);

        if (resource != null && args != null && args.Length > 0)
        {
            // Only trying to format the resource string if there are arguments to be placed into it.

            // Minimum length is 3
            // {, 0, } -- format place holder
            if (resource.Length > 2)
            {
                try
                {
                    resource = String.Format(System.Globalization.CultureInfo.CurrentCulture, resource, args);
                }
                catch (FormatException)
                {
                    // squash the error
                }
            }
        }

        return resource;
    }
}
