/*
 * Drives an XmlaDataSource against the collection fixture's XMLA server and checks what each load
 * leaves behind: the database list and chosen database, a cube's dimensions, hierarchies, levels,
 * measures and measure groups, the metadata tree, and member, child and ancestor loads. Every test
 * first awaits the fixture's HostThread so the rest of it runs there. Loads are started and then
 * awaited through TaskCompletionSources hooked to the provider's Completed events or through the
 * Wait helpers, each wrapped in Wait.Within. Error tests use a catalog named Nowhere or a closed
 * port, and check that the error reaches the completed event while the source stays without
 * databases, cubes or metadata.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Xmla;
using Xunit;
using Cube = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Cube;
using CubeType = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.CubeType;
using Database = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Database;
using Measure = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Measure;
using MeasureAggregator = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.MeasureAggregator;
using TreeOpValue = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.TreeOpValue;

namespace Olap.Tests
{
    /// <summary>
    /// An <see cref="XmlaDataSource"/> pointed at the stand-in loads its databases, cubes, cube
    /// metadata and members, on the host thread; and the loads end with the error when the server fails.
    /// </summary>
    [Collection(StandInFixture.Name)]
    public class XmlaSchemaTests
    {
        /// <summary>
        /// Shared through the xunit collection, so every test in the class talks to the same server
        /// instance.
        /// </summary>
        private readonly StandInFixture _standIn;

        public XmlaSchemaTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public async Task LoadSchemaFillsDatabasesAndChoosesTheFirst()
        {
            await _standIn.HostThread;
            // Passing null leaves the database unnamed, so the first database is chosen and
            // LoadAsync returns once that database's first cube has its metadata.
            XmlaDataSource dataSource = await LoadAsync(null);

            Assert.Equal(new[] { "Sales DB", "Stock DB" }, dataSource.Databases.Select(d => d.Name));
            // Databases is indexed by name; Same shows the chosen database is the very instance
            // held in the list.
            Assert.Same(dataSource.Databases["Sales DB"], dataSource.Database);
        }

        [Fact]
        public async Task DatabaseNamedBeforeTheSchemaLoadsIsChosenAndItsCubesLoad()
        {
            await _standIn.HostThread;
            // Naming Stock DB before the schema loads makes the load choose it over Sales DB,
            // which comes first in the list.
            XmlaDataSource dataSource = await LoadAsync("Stock DB");

            Database database = Assert.IsType<Database>(dataSource.Database);
            Assert.Same(dataSource.Databases["Stock DB"], database);
            Cube cube = Assert.IsType<Cube>(Assert.Single(dataSource.Cubes));
            Assert.Same(cube, dataSource.Cube);
            Assert.Equal("Stock", cube.Name);
            Assert.Equal("Stock DB", cube.CatalogName);
            Assert.Equal(CubeType.Cube, cube.CubeType);
            Assert.Equal(new DateTime(2024, 2, 3, 4, 5, 6), cube.LastDataUpdate);

            // Its query runs in that database, where its cube is.
            dataSource.DeferredLayoutUpdate = true;
            // With DeferredLayoutUpdate set, the row and measure are only queued; RefreshGrid
            // below is the call whose result is awaited.
            dataSource.Rows.Add(dataSource.CreateFilterViewModel(cube.Dimensions["[Warehouse]"].Hierarchies[0]));
            dataSource.Measures.Add(dataSource.CreateMeasureViewModel(cube.Measures["[Measures].[Units]"]));
            // The result task is taken before RefreshGrid, so a result raised during that call is
            // not missed.
            Task<IResult> refreshed = Wait.ForResult(dataSource);
            dataSource.RefreshGrid();
            IResult result = await refreshed;
            // One row tuple, the Warehouse all member, and 12 in the single cell show that the
            // query ran against Stock DB rather than Sales DB.
            Assert.Equal("All Warehouses", Assert.Single(result.RowAxis.Tuples).Members[0].Caption);
            Assert.Equal(12d, result.Cells[0, 0].Value);
        }

        [Fact]
        public async Task DatabaseTheServerDoesNotHaveEndsItsLoadWithTheErrorAndNoCube()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = await LoadAsync(null);
            // RunContinuationsAsynchronously keeps the awaiting test from resuming inside the
            // provider's event handler while the event is still being raised.
            TaskCompletionSource<LoadCubesCompletedEventArgs> completed = new TaskCompletionSource<LoadCubesCompletedEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Subscribed before Database is set, because setting it starts the cube load.
            dataSource.DataProvider.LoadCubesCompleted += (sender, e) => completed.TrySetResult(e);

            // Built by hand rather than taken from Databases, so the server answers the cube
            // request with an unknown-catalog fault.
            dataSource.Database = new Database("Nowhere", "Nowhere", "Nowhere", null);

            FaultException<XmlaSoapFault> fault = Assert.IsType<FaultException<XmlaSoapFault>>((await Wait.Within(completed.Task)).Error);
            Assert.Equal("The catalog 'Nowhere' does not exist.", fault.Reason.ToString());
            // The chosen database stays as set after the fault, but no cube list and no cube are
            // filled in.
            Assert.Equal("Nowhere", dataSource.Database.Name);
            Assert.Null(dataSource.Cubes);
            Assert.Null(dataSource.Cube);
        }

        [Fact]
        public async Task ChosenCubeLoadsItsDimensionsMeasuresAndMeasureGroups()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = await LoadAsync(null);

            ICube cube = dataSource.Cube;
            // Dimensions and measures come back in server order; their indexers take unique names,
            // while MeasureGroups is indexed by group name.
            Assert.Equal(new[] { "[Product]", "[Store]" }, cube.Dimensions.Select(d => d.UniqueName));
            IHierarchy product = Assert.Single(cube.Dimensions["[Product]"].Hierarchies);
            Assert.Same(cube.Dimensions["[Product]"], product.ParentDimension);
            Assert.Equal("[Product].[Product].[All]", product.DefaultMember);
            Assert.Equal(new[] { "(All)", "Category", "Subcategory" }, product.Levels.Select(l => l.Name));
            // Depth counts from 0 at the (All) level, so Subcategory sits at 2.
            Assert.Equal(new[] { 0, 1, 2 }, product.Levels.Select(l => l.Depth));
            Assert.Same(product, product.Levels[2].ParentHierarchy);
            Assert.Equal(new[] { "[Measures].[Amount]", "[Measures].[Quantity]" }, cube.Measures.Select(m => m.UniqueName));
            Measure amount = Assert.IsType<Measure>(cube.Measures[0]);
            Assert.Equal(MeasureAggregator.Sum, amount.Aggregator);
            Assert.Equal("Sales", amount.MeasureGroupName);
            // The list starts with the built-in all-measures group, ahead of the server's Sales
            // group.
            Assert.Equal(new[] { MeasureGroup.AllMeasureGroup.Name, "Sales" }, cube.MeasureGroups.Select(g => g.Name));
            // A measure group's Dimensions holds unique-name strings, not dimension objects.
            Assert.Equal(new[] { "[Product]", "[Store]" }, cube.MeasureGroups["Sales"].Dimensions);
        }

        [Fact]
        public async Task LoadedCubeGivesItsMetadataTree()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = await LoadAsync(null);

            // The tree has a single root for the loaded cube, whose children are its two
            // dimensions followed by one measures node.
            HierarchicalItem cube = Assert.Single(dataSource.MetadataTree);
            Assert.Equal(ItemTypes.Cube, cube.ItemType);
            Assert.Same(dataSource.Cube, cube.DataObject);
            // Arrays on both sides: under Mono, xunit reads the items of an enum array as Int32.
            Assert.Equal(new[] { ItemTypes.Dimension, ItemTypes.Dimension, ItemTypes.Measure }, cube.Items.Select(i => i.ItemType).ToArray());
            HierarchicalItem product = Assert.Single(cube.Items[0].Items);
            // Product has a user-defined hierarchy and Store a system-enabled one; each level
            // node's type follows its depth, Level1 for (All), then Level2 and Level3.
            Assert.Equal(ItemTypes.UserDefinedHierarchy, product.ItemType);
            Assert.Same(dataSource.Cube.Dimensions["[Product]"].Hierarchies[0], product.DataObject);
            Assert.Equal(new[] { ItemTypes.Level1, ItemTypes.Level2, ItemTypes.Level3 }, product.Items.Select(i => i.ItemType).ToArray());
            Assert.Equal(new[] { "(All)", "Category", "Subcategory" }, product.Items.Select(i => ((ILevel)i.DataObject).Name));
            HierarchicalItem store = Assert.Single(cube.Items[1].Items);
            Assert.Equal(ItemTypes.SystemEnabledHierarchy, store.ItemType);
            Assert.Equal(new[] { ItemTypes.Level1, ItemTypes.Level2 }, store.Items.Select(i => i.ItemType).ToArray());
            Assert.Equal(new[] { ItemTypes.Measure, ItemTypes.Measure }, cube.Items[2].Items.Select(i => i.ItemType).ToArray());
            Assert.Equal(new[] { "[Measures].[Amount]", "[Measures].[Quantity]" }, cube.Items[2].Items.Select(i => ((IMeasure)i.DataObject).UniqueName));
        }

        [Fact]
        public async Task MembersOfALevelChildrenOfAMemberAndAncestorsOfAMemberLoad()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = await LoadAsync(null);
            IDataProvider provider = dataSource.DataProvider;
            // Levels[0] is the (All) level of Product's only hierarchy.
            ILevel top = dataSource.Cube.Dimensions["[Product]"].Hierarchies[0].Levels[0];

            // The level object itself is the user state the completion is matched against.
            await Wait.Within(WhenMembersLoaded(provider, top, () => provider.LoadMembersAsync(dataSource.Cube, top)));
            IMember all = Assert.Single(top.Members);
            Assert.Equal("[Product].[Product].[All]", all.UniqueName);
            // ChildCount is already known from the level load, before any children are loaded:
            // Bikes and Clothing.
            Assert.Equal(2, all.ChildCount);

            // Loading a member fills its Members with its children, one level down.
            await Wait.Within(WhenMembersLoaded(provider, all, () => provider.LoadMembersAsync(dataSource.Cube, all)));
            Assert.Equal(new[] { "Bikes", "Clothing" }, all.Members.Select(m => m.Caption));
            Assert.Equal("Category", all.Members[0].ParentLevel.Name);

            TaskCompletionSource<PrefilteredMemberInfo> ancestors = new TaskCompletionSource<PrefilteredMemberInfo>(TaskCreationOptions.RunContinuationsAsynchronously);
            // With TreeOpAncestors the callback receives a chain from the top down, All, then
            // Bikes, then Mountain, each linked as the Child of the one above; the enum is cast
            // because the parameter is an int.
            provider.LoadMembers(dataSource.Cube, null, "[Product].[Product].&[Mountain]", (int)TreeOpValue.TreeOpAncestors, (filterViewModel, chain) => ancestors.TrySetResult(chain));
            PrefilteredMemberInfo chainTop = await Wait.Within(ancestors.Task);
            Assert.Equal("[Product].[Product].[All]", chainTop.UniqueName);
            Assert.Equal("[Product].[Product].&[Bikes]", chainTop.Child.UniqueName);
            Assert.Equal("[Product].[Product].&[Mountain]", chainTop.Child.Child.UniqueName);
            // The searched member at the end of the chain is the one marked selected.
            Assert.True(chainTop.Child.Child.IsSelected);

            // A search the server fails gives the searched member alone, as one that finds no ancestors.
            Cube nowhere = new Cube("Sales", "Sales", null, CubeType.Cube, "Nowhere", DateTime.MinValue, DateTime.MinValue);
            TaskCompletionSource<PrefilteredMemberInfo> failed = new TaskCompletionSource<PrefilteredMemberInfo>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The hand-built cube sends the search to catalog Nowhere.
            provider.LoadMembers(nowhere, null, "[Product].[Product].&[Mountain]", (int)TreeOpValue.TreeOpAncestors, (filterViewModel, chain) => failed.TrySetResult(chain));
            PrefilteredMemberInfo searched = await Wait.Within(failed.Task);
            Assert.Equal("[Product].[Product].&[Mountain]", searched.UniqueName);
            Assert.Null(searched.Child);
        }

        [Fact]
        public async Task LoadSchemaFromAServerThatIsNotThereEndsWithItsError()
        {
            await _standIn.HostThread;
            // Port 0 lets the OS pick a free port; stopping the listener right away leaves that
            // port closed, so the connection attempt is refused.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            XmlaDataSource dataSource = new XmlaDataSource { ServerUri = new Uri("http://127.0.0.1:" + closedPort + "/xmla") };
            TaskCompletionSource<LoadSchemaCompletedEventArgs> completed = new TaskCompletionSource<LoadSchemaCompletedEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Subscribed before LoadSchemaAsync so the completion cannot be missed.
            dataSource.DataProvider.LoadSchemaCompleted += (sender, e) => completed.TrySetResult(e);

            dataSource.LoadSchemaAsync();

            // The transport error arrives as a WebException; Databases stays null and
            // IsSchemaDirty stays true, so the schema still counts as not loaded.
            Assert.IsType<WebException>((await Wait.Within(completed.Task)).Error);
            Assert.Null(dataSource.Databases);
            Assert.True(dataSource.IsSchemaDirty);
        }

        [Fact]
        public async Task FaultWhileLoadingDimensionsEndsTheLoadWithIt()
        {
            await _standIn.HostThread;
            // No schema load here: LoadDimensionsAsync is called straight on the provider for a
            // hand-built cube.
            XmlaDataSource dataSource = new XmlaDataSource { ServerUri = _standIn.Server.XmlaUri };
            Cube cube = new Cube("Sales", "Sales", null, CubeType.Cube, "Nowhere", DateTime.MinValue, DateTime.MinValue);
            TaskCompletionSource<AsyncCompletedEventArgs> completed = new TaskCompletionSource<AsyncCompletedEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            dataSource.DataProvider.LoadDimensionsCompleted += (sender, e) => completed.TrySetResult(e);

            dataSource.DataProvider.LoadDimensionsAsync(cube);

            AsyncCompletedEventArgs end = await Wait.Within(completed.Task);
            FaultException<XmlaSoapFault> fault = Assert.IsType<FaultException<XmlaSoapFault>>(end.Error);
            Assert.Equal("The catalog 'Nowhere' does not exist.", fault.Reason.ToString());
            // UserState carries the cube the load was for, and its Dimensions is left empty rather
            // than null.
            Assert.Same(cube, end.UserState);
            Assert.Empty(cube.Dimensions);
        }

        [Fact]
        public async Task CubeWhoseMetadataLoadsFailStillEndsItsLoad()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = new XmlaDataSource { ServerUri = _standIn.Server.XmlaUri };
            Cube cube = new Cube("Sales", "Sales", null, CubeType.Cube, "Nowhere", DateTime.MinValue, DateTime.MinValue);
            // "Cube" is notified when the cube is chosen and again once its four metadata loads have ended.
            Task<bool> loadsEnded = Wait.ForPropertyChanged(dataSource, "Cube", 2);

            // Setting Cube directly starts its metadata loads without any schema load.
            dataSource.Cube = cube;

            await Wait.Within(loadsEnded);
            // MeasureGroups ends empty, not null, after the failed loads.
            Assert.Empty(cube.MeasureGroups);
        }

        /// <summary>
        /// Builds a data source on the stand-in as a user does, optionally names its database as XAML does
        /// (through the property's type converter), loads the schema and waits until the chain it starts has
        /// ended: databases, then the database's cubes, then the first cube's metadata.
        /// </summary>
        private async Task<XmlaDataSource> LoadAsync(string databaseName)
        {
            XmlaDataSource dataSource = new XmlaDataSource { ServerUri = _standIn.Server.XmlaUri };
            if (databaseName != null)
            {
                // ConvertFromInvariantString parses without culture; the converted Database is set
                // before the schema loads, and the load then picks the matching entry from
                // Databases, as the Assert.Same in the second test shows.
                PropertyDescriptor databaseProperty = TypeDescriptor.GetProperties(dataSource)["Database"];
                databaseProperty.SetValue(dataSource, databaseProperty.Converter.ConvertFromInvariantString(databaseName));
            }

            // "Cube" is notified when the first cube is chosen and again once its metadata is loaded.
            Task<bool> metadataLoaded = Wait.ForPropertyChanged(dataSource, "Cube", 2);
            // The wait is created before LoadSchemaAsync so neither Cube notification can be
            // missed.
            dataSource.LoadSchemaAsync();
            await Wait.Within(metadataLoaded);
            return dataSource;
        }

        /// <summary>
        /// Starts a members load and completes when the provider reports it for the given level or member.
        /// </summary>
        private static Task<bool> WhenMembersLoaded(IDataProvider provider, object loaded, Action load)
        {
            TaskCompletionSource<bool> completed = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // The handler stays subscribed and ignores events for other user states; the TrySet
            // calls make a later event for the same state a no-op.
            provider.LoadMembersCompleted += (sender, e) =>
            {
                // UserState is matched by reference; an error fails the task with that error, so
                // awaiting it throws.
                if (e.UserState == loaded && e.Error != null)
                {
                    completed.TrySetException(e.Error);
                }
                else if (e.UserState == loaded)
                {
                    completed.TrySetResult(true);
                }
            };
            // The load runs only after the handler is attached, so a completion raised during the
            // call is still caught.
            load();
            return completed.Task;
        }
    }
}
