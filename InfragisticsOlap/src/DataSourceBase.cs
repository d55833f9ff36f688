using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Infragistics.Olap.Data;
using SqlAnalysisServices2008 = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;

namespace Infragistics.Olap
{
    /// <summary>
    /// The base of the pivot view models: it loads the schema, cubes and cube metadata through its data
    /// provider, holds the rows, columns, filters and measures areas, and builds the result of their
    /// query on a background worker. The rows of a result are sorted here, by the values of columns,
    /// since the query itself carries no sort.
    /// </summary>
    public abstract class DataSourceBase : IOlapViewModel, ISortableOlapDatasource
    {
        /// <summary>
        /// One unique name, "[A].[B]", in an initial measures string.
        /// </summary>
        private const string UniqueNamePattern = @"(\[.+?\][\.]?)+";

        #region Fields

        private readonly AreaItemsCollection _rows = new AreaItemsCollection();
        private readonly AreaItemsCollection _columns = new AreaItemsCollection();
        private readonly AreaItemsCollection _filters = new AreaItemsCollection();
        private readonly AreaItemsCollection _measures = new AreaItemsCollection();
        private readonly MeasureListViewModel _measureList;
        private readonly SortDescriptorCollection _sortDescriptors = new SortDescriptorCollection();

        private IConnectionSettings _connectionSettings;
        private IDataProvider _dataProvider;
        private OlapElementCollection<ICube> _cubes;
        private ICube _cube;
        private IList<HierarchicalItem> _metadataTree;
        private int _pendingCubeLoads;
        private bool _initialValuesApplied;

        private bool _parentInFront;
        private bool _changesSuppressed;
        private bool _deferredLayoutUpdate;
        private bool _isLayoutDirty;
        private int _layoutUpdateSuspendCount;

        private IResult _result;
        private IResult _builtResult;

        private readonly object _buildDataLock = new object();
        private BackgroundWorker _buildDataWorker;
        private bool _isBuildDataPending;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceBase"/> class. The data provider is
        /// built when <see cref="ConnectionSettings"/> is set.
        /// </summary>
        protected DataSourceBase()
        {
            _measureList = new MeasureListViewModel(_measures);
            _rows.CollectionChanged += (sender, e) => OnRowsChanged(e);
            _columns.CollectionChanged += (sender, e) => OnColumnsChanged(e);
            _filters.CollectionChanged += (sender, e) => OnFiltersChanged(e);
            _measures.CollectionChanged += (sender, e) => OnMeasuresChanged(e);
            IsSchemaDirty = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataSourceBase"/> class.
        /// </summary>
        /// <param name="provider">The data provider.</param>
        protected DataSourceBase(IDataProvider provider)
            : this()
        {
            _connectionSettings = provider == null ? null : provider.ConnectionSettings;
            DataProvider = provider;
        }

        #endregion Ctors

        #region Events

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Occurs when a result build has ended: with the new <see cref="Result"/>, with the error
        /// that stopped it, or cancelled.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> ResultChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets the settings of the connection; setting them builds the matching data
        /// provider.
        /// </summary>
        public IConnectionSettings ConnectionSettings
        {
            get
            {
                return _connectionSettings;
            }
            set
            {
                if (_connectionSettings != value)
                {
                    _connectionSettings = value;
                    DataProvider = value == null ? null : OlapContainer<IDataProvider>.Instance.Resolve(value);
                    OnPropertyChanged("ConnectionSettings");
                }
            }
        }

        /// <summary>
        /// Gets the provider that loads the metadata.
        /// </summary>
        public IDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
            private set
            {
                if (_dataProvider == value)
                {
                    return;
                }

                if (_dataProvider != null)
                {
                    _dataProvider.LoadSchemaCompleted -= DataProviderLoadSchemaCompleted;
                    _dataProvider.LoadCubesCompleted -= DataProviderLoadCubesCompleted;
                    _dataProvider.LoadDimensionsCompleted -= DataProviderLoadCubeMetadataCompleted;
                    _dataProvider.LoadMeasuresCompleted -= DataProviderLoadCubeMetadataCompleted;
                    _dataProvider.LoadMeasureGroupsCompleted -= DataProviderLoadCubeMetadataCompleted;
                    _dataProvider.LoadMeasureGroupDimensionsCompleted -= DataProviderLoadCubeMetadataCompleted;
                }

                _dataProvider = value;

                if (_dataProvider != null)
                {
                    _dataProvider.LoadSchemaCompleted += DataProviderLoadSchemaCompleted;
                    _dataProvider.LoadCubesCompleted += DataProviderLoadCubesCompleted;
                    _dataProvider.LoadDimensionsCompleted += DataProviderLoadCubeMetadataCompleted;
                    _dataProvider.LoadMeasuresCompleted += DataProviderLoadCubeMetadataCompleted;
                    _dataProvider.LoadMeasureGroupsCompleted += DataProviderLoadCubeMetadataCompleted;
                    _dataProvider.LoadMeasureGroupDimensionsCompleted += DataProviderLoadCubeMetadataCompleted;
                }

                // Another provider is another server: its schema is still to be loaded and the cubes
                // of the old one no longer apply.
                IsSchemaDirty = true;
                Cubes = null;
                SetCube(null);
                OnDataProviderChanged();
                OnPropertyChanged("DataProvider");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the schema is still to be loaded from the current provider.
        /// </summary>
        public bool IsSchemaDirty { get; private set; }

        /// <summary>
        /// Gets the cubes of the current database.
        /// </summary>
        public OlapElementCollection<ICube> Cubes
        {
            get
            {
                return _cubes;
            }
            private set
            {
                if (_cubes != value)
                {
                    _cubes = value;
                    OnPropertyChanged("Cubes");
                }
            }
        }

        /// <summary>
        /// Gets or sets the cube the layout is built on. A new cube empties the areas and loads the
        /// cube's dimensions, measures and measure groups; "Cube" is notified again once they are
        /// loaded. A suppressed change is dropped.
        /// </summary>
        public ICube Cube
        {
            get
            {
                return _cube;
            }
            set
            {
                if (ChangesSuppressed)
                {
                    return;
                }

                SetCube(value);
            }
        }

        /// <summary>
        /// Gets the metadata tree of the <see cref="Cube"/>: its one root item stands for the cube, and
        /// holds the cube's dimensions, with their hierarchies and levels, and the measures. It is null
        /// until the cube's metadata has loaded.
        /// </summary>
        public IList<HierarchicalItem> MetadataTree
        {
            get
            {
                return _metadataTree;
            }
            private set
            {
                if (_metadataTree != value)
                {
                    _metadataTree = value;
                    OnPropertyChanged("MetadataTree");
                }
            }
        }

        /// <summary>
        /// Gets the items on the rows.
        /// </summary>
        public AreaItemsCollection Rows
        {
            get
            {
                return _rows;
            }
        }

        /// <summary>
        /// Gets the items on the columns.
        /// </summary>
        public AreaItemsCollection Columns
        {
            get
            {
                return _columns;
            }
        }

        /// <summary>
        /// Gets the items that filter the result.
        /// </summary>
        public AreaItemsCollection Filters
        {
            get
            {
                return _filters;
            }
        }

        /// <summary>
        /// Gets the measures.
        /// </summary>
        public AreaItemsCollection Measures
        {
            get
            {
                return _measures;
            }
        }

        /// <summary>
        /// Gets the axis that holds the measures while two or more are in the layout.
        /// </summary>
        public MeasureListLocation MeasureListLocation
        {
            get
            {
                return _rows.Contains(_measureList) ? MeasureListLocation.OnRows : MeasureListLocation.OnColumns;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether parent members come before their children. The
        /// filter view models in the layout follow it, and the layout is queried again.
        /// </summary>
        public bool ParentInFront
        {
            get
            {
                return _parentInFront;
            }
            set
            {
                if (_parentInFront == value)
                {
                    return;
                }

                _parentInFront = value;
                foreach (var filterViewModel in _rows.Concat(_columns).Concat(_filters).OfType<FilterViewModelBase>())
                {
                    filterViewModel.ParentInFront = value;
                }

                OnPropertyChanged("ParentInFront");
                OnLayoutChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether changes pushed into the view model are ignored: a
        /// cube or database assignment is dropped and a layout change does not query.
        /// </summary>
        public bool ChangesSuppressed
        {
            get
            {
                return _changesSuppressed;
            }
            set
            {
                if (_changesSuppressed != value)
                {
                    _changesSuppressed = value;
                    OnPropertyChanged("ChangesSuppressed");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether layout changes wait. While it is true a change only
        /// marks the layout; setting it back to false queries a marked layout once.
        /// </summary>
        public bool DeferredLayoutUpdate
        {
            get
            {
                return _deferredLayoutUpdate;
            }
            set
            {
                if (_deferredLayoutUpdate == value)
                {
                    return;
                }

                _deferredLayoutUpdate = value;
                OnPropertyChanged("DeferredLayoutUpdate");
                if (!_deferredLayoutUpdate && _isLayoutDirty)
                {
                    RefreshGrid();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the initial area strings put items into the layout.
        /// </summary>
        public bool HasInitializationData { get; protected set; }

        /// <summary>
        /// Gets the result of the last query, with its rows in the order of <see cref="SortDescriptors"/>.
        /// </summary>
        public IResult Result
        {
            get
            {
                return _result;
            }
        }

        /// <summary>
        /// Gets the sort of the rows, by column tuple.
        /// </summary>
        public SortDescriptorCollection SortDescriptors
        {
            get
            {
                return _sortDescriptors;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Creates the view model that puts a hierarchy into an area.
        /// </summary>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <returns>The filter view model.</returns>
        public abstract IFilterViewModel CreateFilterViewModel(IHierarchy hierarchy);

        /// <summary>
        /// Expands or collapses a member shown on the rows or columns.
        /// </summary>
        /// <param name="axisMember">The member.</param>
        public abstract void SwitchAxisMember(IMember axisMember);

        /// <summary>
        /// Creates the view model that puts a measure of the cube into the measures area.
        /// </summary>
        /// <param name="measure">The measure.</param>
        /// <returns>The measure view model, or null without a measure or provider.</returns>
        public virtual IMeasureViewModel CreateMeasureViewModel(IMeasure measure)
        {
            if (measure == null || DataProvider == null)
            {
                return null;
            }

            return OlapContainer<IMeasureViewModel>.Instance.Resolve(DataProvider.ConnectionSettings, this, DataProvider, Cube, measure);
        }

        /// <summary>
        /// Loads the databases of the server; <see cref="OnSchemaLoaded"/> receives them.
        /// </summary>
        public virtual void LoadSchemaAsync()
        {
            if (DataProvider == null)
            {
                return;
            }

            IsSchemaDirty = false;
            DataProvider.LoadSchemaAsync();
        }

        /// <summary>
        /// Loads the cubes of a database; the first of them becomes the <see cref="Cube"/>. A failed
        /// load leaves no cubes and no cube.
        /// </summary>
        /// <param name="databaseName">The name of the database.</param>
        public void LoadCubesAsync(string databaseName)
        {
            if (DataProvider != null)
            {
                DataProvider.LoadCubesAsync(databaseName);
            }
        }

        /// <summary>
        /// Queries the current layout; the result arrives through <see cref="ResultChanged"/>.
        /// </summary>
        public void RefreshGrid()
        {
            _isLayoutDirty = false;
            if (Cube == null || DataProvider == null)
            {
                return;
            }

            InitializeQuery();
            BuildDataAsync();
        }

        /// <summary>
        /// Swaps the rows and the columns. The result of the swapped layout is the current one
        /// transposed, so it is not queried again unless a query is still running.
        /// </summary>
        public virtual void PivotGrid()
        {
            var rows = _rows.ToList();
            var columns = _columns.ToList();
            ChangeAreas(() =>
            {
                _rows.Clear();
                _columns.Clear();
                _rows.AddRange(columns);
                _columns.AddRange(rows);
            });

            bool isBuilding;
            lock (_buildDataLock)
            {
                isBuilding = _buildDataWorker != null;
            }

            if (isBuilding)
            {
                // The running query is for the old layout; the next one starts when it has ended.
                BuildDataAsync();
            }
            else if (_builtResult != null && _builtResult.RowAxis != null && _builtResult.ColumnAxis != null)
            {
                _builtResult = Transpose(_builtResult);
                SetResult(SortResult(_builtResult), null);
            }
        }

        /// <summary>
        /// Sorts the rows by the values of a column. The layout is queried again and its result comes
        /// with the rows sorted.
        /// </summary>
        /// <param name="tuple">The tuple of the column.</param>
        /// <param name="direction">The direction of the sort.</param>
        /// <param name="clearExisting">True to replace the existing sort, false to add this column to it.</param>
        public void Sort(ITuple tuple, SortDirection direction, bool clearExisting)
        {
            if (clearExisting)
            {
                _sortDescriptors.Clear();
            }
            else if (_sortDescriptors.Contains(tuple))
            {
                _sortDescriptors.Remove(tuple);
            }

            _sortDescriptors.Add(new KeyValuePair<ITuple, SortDirection>(tuple, direction));
            RefreshGrid();
        }

        /// <summary>
        /// Handles the event that occurs when the data provider has changed.
        /// </summary>
        protected abstract void OnDataProviderChanged();

        /// <summary>
        /// Processes the loaded schema.
        /// </summary>
        /// <param name="e">The completion data of the schema load.</param>
        protected abstract void OnSchemaLoaded(LoadSchemaCompletedEventArgs e);

        /// <summary>
        /// Turns the initial value of an area into its items.
        /// </summary>
        /// <param name="hierarchiesCollection">The rows, columns or filters area.</param>
        protected abstract void UpdateHierarchiesCollection(AreaItemsCollection hierarchiesCollection);

        /// <summary>
        /// Builds the query of the current layout.
        /// </summary>
        protected abstract void InitializeQuery();

        /// <summary>
        /// Builds the result of the current query. It runs on the worker thread, puts the result into
        /// <paramref name="e"/> and returns when it is there, when the worker is cancelled, or by
        /// throwing the error that stopped it.
        /// </summary>
        /// <param name="backgroundWorker">The worker running the build.</param>
        /// <param name="e">The work data.</param>
        protected abstract void BuildDataInternal(BackgroundWorker backgroundWorker, DoWorkEventArgs e);

        /// <summary>
        /// Builds the result of the current query on a background worker. A build already running is
        /// cancelled and this one starts when it has ended.
        /// </summary>
        protected void BuildDataAsync()
        {
            lock (_buildDataLock)
            {
                if (_buildDataWorker != null)
                {
                    _isBuildDataPending = true;
                    _buildDataWorker.CancelAsync();
                    return;
                }

                StartBuildData();
            }
        }

        /// <summary>
        /// Handles the event that occurs when the cube has changed: the areas are emptied, a running
        /// build is cancelled and the cube's metadata is loaded.
        /// </summary>
        protected virtual void OnCubeChanged()
        {
            lock (_buildDataLock)
            {
                _isBuildDataPending = false;
                if (_buildDataWorker != null)
                {
                    _buildDataWorker.CancelAsync();
                }
            }

            ChangeAreas(() =>
            {
                _rows.Clear();
                _columns.Clear();
                _filters.Clear();
                _measures.Clear();
            });

            _isLayoutDirty = false;
            _builtResult = null;
            if (_result != null)
            {
                SetResult(Data.Base.Result.Empty, null);
            }

            var cube = _cube;
            if (cube == null || DataProvider == null)
            {
                return;
            }

            if (cube.Dimensions.Count > 0)
            {
                // Chosen before: its metadata is loaded already.
                OnCubeMetadataLoaded();
                return;
            }

            _pendingCubeLoads = 4;
            DataProvider.LoadDimensionsAsync(cube);
            DataProvider.LoadMeasuresAsync(cube);
            DataProvider.LoadMeasureGroupsAsync(cube);
            DataProvider.LoadMeasureGroupDimensionsAsync(cube);
        }

        /// <summary>
        /// Handles the event that occurs when the rows have changed.
        /// </summary>
        /// <param name="args">The change.</param>
        protected virtual void OnRowsChanged(NotifyCollectionChangedEventArgs args)
        {
            OnLayoutChanged();
        }

        /// <summary>
        /// Handles the event that occurs when the columns have changed.
        /// </summary>
        /// <param name="args">The change.</param>
        protected virtual void OnColumnsChanged(NotifyCollectionChangedEventArgs args)
        {
            OnLayoutChanged();
        }

        /// <summary>
        /// Handles the event that occurs when the filters have changed.
        /// </summary>
        /// <param name="args">The change.</param>
        protected virtual void OnFiltersChanged(NotifyCollectionChangedEventArgs args)
        {
            OnLayoutChanged();
        }

        /// <summary>
        /// Handles the event that occurs when the measures have changed. With two or more measures the
        /// measure list stands on the columns, or on the rows once moved there.
        /// </summary>
        /// <param name="args">The change.</param>
        protected virtual void OnMeasuresChanged(NotifyCollectionChangedEventArgs args)
        {
            bool isListed = _rows.Contains(_measureList) || _columns.Contains(_measureList);
            ChangeAreas(() =>
            {
                if (_measures.Count > 1 && !isListed)
                {
                    _columns.Add(_measureList);
                }
                else if (_measures.Count < 2 && isListed)
                {
                    _rows.Remove(_measureList);
                    _columns.Remove(_measureList);
                }
            });

            OnLayoutChanged();
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the <see cref="ResultChanged"/> event.
        /// </summary>
        /// <param name="e">The completion data of the build.</param>
        protected virtual void OnResultChanged(AsyncCompletedEventArgs e)
        {
            var handler = ResultChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion Methods

        #region Implementation Details

        private void SetCube(ICube cube)
        {
            if (_cube != cube)
            {
                _cube = cube;
                MetadataTree = null;
                OnCubeChanged();
                OnPropertyChanged("Cube");
            }
        }

        /// <summary>
        /// Sets the result and reports the build that ended with it.
        /// </summary>
        private void SetResult(IResult result, Exception error)
        {
            _result = result;
            OnPropertyChanged("Result");
            OnResultChanged(new AsyncCompletedEventArgs(error, false, null));
        }

        /// <summary>
        /// Makes a change to the areas that does not query the layout by itself.
        /// </summary>
        private void ChangeAreas(Action change)
        {
            _layoutUpdateSuspendCount++;
            try
            {
                change();
            }
            finally
            {
                _layoutUpdateSuspendCount--;
            }
        }

        private void OnLayoutChanged()
        {
            if (_layoutUpdateSuspendCount > 0 || ChangesSuppressed)
            {
                return;
            }

            if (DeferredLayoutUpdate)
            {
                _isLayoutDirty = true;
                return;
            }

            RefreshGrid();
        }

        private void DataProviderLoadSchemaCompleted(object sender, LoadSchemaCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled)
            {
                // Not loaded: a later LoadSchemaAsync tries again.
                IsSchemaDirty = true;
            }

            OnSchemaLoaded(e);
        }

        private void DataProviderLoadCubesCompleted(object sender, LoadCubesCompletedEventArgs e)
        {
            if (e.Error != null || e.Cancelled || e.Result == null)
            {
                // Not loaded: the cubes of the database before are not this database's.
                Cubes = null;
                SetCube(null);
                return;
            }

            Cubes = new OlapElementCollection<ICube>(e.Result.Cubes.ToList());
            SetCube(Cubes.Count > 0 ? Cubes[0] : null);
        }

        private void DataProviderLoadCubeMetadataCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The dimension and measure loads report the cube, the measure group loads its measure
            // groups; loads of a cube no longer current are not counted. A failed measure group
            // load may report no state at all: it is counted for the current cube, so the cube's
            // load ends, as after any other failed load, instead of waiting for it.
            var cube = _cube;
            bool isFailedWithoutState = e.UserState == null && (e.Error != null || e.Cancelled);
            if (cube == null || (e.UserState != cube && e.UserState != cube.MeasureGroups && !isFailedWithoutState))
            {
                return;
            }

            if (Interlocked.Decrement(ref _pendingCubeLoads) == 0)
            {
                OnCubeMetadataLoaded();
            }
        }

        private void OnCubeMetadataLoaded()
        {
            MetadataTree = new List<HierarchicalItem> { CreateCubeItem(Cube) };
            OnPropertyChanged("Cube");
            if (_initialValuesApplied)
            {
                return;
            }

            // The initial strings describe the first layout only.
            _initialValuesApplied = true;
            HasInitializationData = false;
            ChangeAreas(() =>
            {
                UpdateHierarchiesCollection(_rows);
                UpdateHierarchiesCollection(_columns);
                UpdateHierarchiesCollection(_filters);
                UpdateMeasuresCollection();
            });

            if (HasInitializationData)
            {
                RefreshGrid();
            }
        }

        /// <summary>
        /// Builds the item of a cube: an item for each dimension, holding an item for each of its
        /// hierarchies with an item for each of their levels; then the measures item, which stands
        /// for all the measures of the cube and holds an item for each measure.
        /// </summary>
        private static HierarchicalItem CreateCubeItem(ICube cube)
        {
            var cubeItem = new HierarchicalItem(ItemTypes.Cube, cube);
            foreach (var dimension in cube.Dimensions)
            {
                var dimensionItem = new HierarchicalItem(ItemTypes.Dimension, dimension);
                foreach (var hierarchy in dimension.Hierarchies)
                {
                    // A hierarchy the server built from an attribute is system enabled; any other is
                    // taken as user defined.
                    var xmlaHierarchy = hierarchy as SqlAnalysisServices2008.Hierarchy;
                    var hierarchyItemType = xmlaHierarchy != null && xmlaHierarchy.Origin == SqlAnalysisServices2008.HierarchyOrigin.AttributeHierarchy
                        ? ItemTypes.SystemEnabledHierarchy
                        : ItemTypes.UserDefinedHierarchy;
                    var hierarchyItem = new HierarchicalItem(hierarchyItemType, hierarchy);
                    for (int i = 0; i < hierarchy.Levels.Count; i++)
                    {
                        // The first level is Level1; the fifth level and those below it are Level5.
                        hierarchyItem.Items.Add(new HierarchicalItem(ItemTypes.Level1 + Math.Min(i, 4), hierarchy.Levels[i]));
                    }

                    dimensionItem.Items.Add(hierarchyItem);
                }

                cubeItem.Items.Add(dimensionItem);
            }

            // The measures item is itself a measure item, which stands for its first measure when it
            // is dragged.
            var measuresItem = new HierarchicalItem(ItemTypes.Measure, Data.Base.MeasureGroup.AllMeasureGroup);
            foreach (var measure in cube.Measures)
            {
                measuresItem.Items.Add(new HierarchicalItem(ItemTypes.Measure, measure));
            }

            cubeItem.Items.Add(measuresItem);
            return cubeItem;
        }

        private void UpdateMeasuresCollection()
        {
            if (string.IsNullOrEmpty(_measures.InitialValue))
            {
                return;
            }

            foreach (Match match in Regex.Matches(_measures.InitialValue, UniqueNamePattern))
            {
                var measure = Cube.Measures[match.Value];
                if (measure != null)
                {
                    _measures.Add(CreateMeasureViewModel(measure));
                    HasInitializationData = true;
                }
            }
        }

        private void StartBuildData()
        {
            var worker = new BackgroundWorker { WorkerSupportsCancellation = true };
            worker.DoWork += BuildDataWorkerDoWork;
            worker.RunWorkerCompleted += BuildDataWorkerRunWorkerCompleted;
            _buildDataWorker = worker;
            worker.RunWorkerAsync();
        }

        private void BuildDataWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            BuildDataInternal(worker, e);
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void BuildDataWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            lock (_buildDataLock)
            {
                _buildDataWorker = null;
                if (_isBuildDataPending)
                {
                    _isBuildDataPending = false;
                    StartBuildData();
                }
            }

            if (e.Cancelled)
            {
                OnResultChanged(new AsyncCompletedEventArgs(null, true, null));
                return;
            }

            if (e.Error != null)
            {
                _builtResult = null;
                SetResult(Data.Base.Result.Empty, e.Error);
                return;
            }

            _builtResult = e.Result as IResult;
            SetResult(SortResult(_builtResult), null);
        }

        private static IResult Transpose(IResult result)
        {
            var cells = result.Cells;
            var transposed = new ICell[cells.GetLength(1), cells.GetLength(0)];
            for (int row = 0; row < cells.GetLength(0); row++)
            {
                for (int column = 0; column < cells.GetLength(1); column++)
                {
                    transposed[column, row] = cells[row, column];
                }
            }

            return new Data.Base.Result(result.ColumnAxis, result.RowAxis, transposed);
        }

        /// <summary>
        /// Orders the rows of a result by the sort descriptors. The order keeps the hierarchy: a row
        /// moves together with the rows below it, and only rows under the same parent row are sorted
        /// among themselves.
        /// </summary>
        private IResult SortResult(IResult result)
        {
            if (result == null || result.RowAxis == null || result.ColumnAxis == null || _sortDescriptors.Count == 0)
            {
                return result;
            }

            var columnTuples = result.ColumnAxis.Tuples;
            var keys = new List<KeyValuePair<int, SortDirection>>();
            foreach (var descriptor in _sortDescriptors)
            {
                for (int column = 0; column < columnTuples.Count; column++)
                {
                    if (_sortDescriptors.Comparer.Equals(columnTuples[column], descriptor.Key))
                    {
                        keys.Add(new KeyValuePair<int, SortDirection>(column, descriptor.Value));
                        break;
                    }
                }
            }

            if (keys.Count == 0)
            {
                return result;
            }

            var cells = result.Cells;
            Comparison<int> compareRows = (a, b) =>
            {
                foreach (var key in keys)
                {
                    int compared = CompareCells(cells[a, key.Key], cells[b, key.Key]);
                    if (compared != 0)
                    {
                        return key.Value == SortDirection.Ascending ? compared : -compared;
                    }
                }

                // Equal rows keep their order.
                return a.CompareTo(b);
            };

            var rowTuples = result.RowAxis.Tuples;
            var order = OrderRows(rowTuples, compareRows);
            var sortedCells = new ICell[cells.GetLength(0), cells.GetLength(1)];
            for (int row = 0; row < order.Count; row++)
            {
                for (int column = 0; column < cells.GetLength(1); column++)
                {
                    sortedCells[row, column] = cells[order[row], column];
                }
            }

            var rowAxis = new SqlAnalysisServices2008.ResultAxis(
                new ReadOnlyCollection<ITuple>(order.Select(row => rowTuples[row]).ToList()),
                result.RowAxis.MaxDepthAxis);
            return new Data.Base.Result(rowAxis, result.ColumnAxis, sortedCells);
        }

        /// <summary>
        /// Gives the row order: the parent of a row is the row equal to it except that one member is
        /// replaced by that member's parent (the innermost such member wins); rows under one parent are
        /// sorted per member position, and a parent stays before or after its rows as it stood.
        /// </summary>
        private static List<int> OrderRows(ReadOnlyCollection<ITuple> tuples, Comparison<int> compareRows)
        {
            int count = tuples.Count;
            var rowByKey = new Dictionary<string, int>();
            for (int row = 0; row < count; row++)
            {
                string key = TupleKey(tuples[row], -1, null);
                if (!rowByKey.ContainsKey(key))
                {
                    rowByKey.Add(key, row);
                }
            }

            var positions = new int[count];
            var children = new List<int>[count + 1];
            for (int row = 0; row < count; row++)
            {
                int parent = count;
                positions[row] = -1;
                var members = tuples[row].Members;
                for (int position = members.Count - 1; position >= 0; position--)
                {
                    string parentName = members[position].ParentUniqueName;
                    int parentRow;
                    if (!string.IsNullOrEmpty(parentName)
                        && rowByKey.TryGetValue(TupleKey(tuples[row], position, parentName), out parentRow)
                        && parentRow != row)
                    {
                        parent = parentRow;
                        positions[row] = position;
                        break;
                    }
                }

                if (children[parent] == null)
                {
                    children[parent] = new List<int>();
                }

                children[parent].Add(row);
            }

            var order = new List<int>(count);
            AppendRows(count, count, children, positions, compareRows, order);
            return order;
        }

        private static void AppendRows(int row, int count, List<int>[] children, int[] positions, Comparison<int> compareRows, List<int> order)
        {
            var rowChildren = children[row];
            bool isParentFirst = row < count && (rowChildren == null || row < rowChildren[0]);
            if (isParentFirst)
            {
                order.Add(row);
            }

            if (rowChildren != null)
            {
                foreach (var group in rowChildren.GroupBy(child => positions[child]))
                {
                    var sorted = group.ToList();
                    sorted.Sort(compareRows);
                    foreach (int child in sorted)
                    {
                        AppendRows(child, count, children, positions, compareRows, order);
                    }
                }
            }

            if (row < count && !isParentFirst)
            {
                order.Add(row);
            }
        }

        private static string TupleKey(ITuple tuple, int replacedPosition, string replacement)
        {
            var names = tuple.Members.Select(member => member.UniqueName).ToArray();
            if (replacedPosition >= 0)
            {
                names[replacedPosition] = replacement;
            }

            return string.Join("\n", names);
        }

        private static int CompareCells(ICell x, ICell y)
        {
            object xValue = x == null ? null : x.Value;
            object yValue = y == null ? null : y.Value;
            if (xValue == null || yValue == null)
            {
                // Empty cells come first.
                return (xValue == null ? 0 : 1) - (yValue == null ? 0 : 1);
            }

            double xNumber;
            double yNumber;
            if (double.TryParse(Convert.ToString(xValue, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out xNumber)
                && double.TryParse(Convert.ToString(yValue, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out yNumber))
            {
                return xNumber.CompareTo(yNumber);
            }

            return string.CompareOrdinal(xValue.ToString(), yValue.ToString());
        }

        #endregion Implementation Details
    }
}
