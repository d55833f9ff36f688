/*
 * Checks that AdomdConnectionSettings route an XmlaDataSource through CustomDataProvider's
 * AdomdDataProvider and AdomdCommand. It also checks that the schema, cube metadata, filter
 * members and a pivot query come back through the generated AdomdConnector client. Each test that
 * calls the service first moves onto the fixture's host thread. It then starts a StandInServer on
 * the port read from App.config and disposes it at the end of its using block. The last test
 * starts no server, and each of its eight calls must end with EndpointNotFoundException.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using CustomDataProvider;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Xmla;
using StandIn;
using Xunit;
using AnalysisAccess = CustomDataProvider.AnalysisAccess;
using SqlAnalysisServices2008 = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;

namespace Olap.Tests
{
    /// <summary>
    /// The service-backed provider and command of CustomDataProvider against the stand-in's AdomdConnector
    /// service, each call through the generated client. Those clients take the endpoint of the tests'
    /// App.config, so the stand-in is started on its port; and every load ends with its error when no
    /// service is there. The class runs in the stand-in's collection, one test at a time with the others,
    /// its data sources on the collection's host thread.
    /// </summary>
    [Collection(StandInFixture.Name)]
    public class AdomdProviderTests
    {
        /// <summary>
        /// These tests use only the fixture's host thread; the service they call is the server that
        /// StartConfiguredStandIn starts on the configured port.
        /// </summary>
        private readonly StandInFixture _standIn;

        public AdomdProviderTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        /// <summary>
        /// Needs no service: it only checks the types that the settings plug in, so it neither
        /// awaits the host thread nor starts a server.
        /// </summary>
        [Fact]
        public void AdomdConnectionSettingsPlugTheServiceProviderAndCommandIntoADataSource()
        {
            XmlaDataSource dataSource = new XmlaDataSource { ConnectionSettings = new AdomdConnectionSettings() };

            AdomdDataProvider provider = Assert.IsType<AdomdDataProvider>(dataSource.DataProvider);
            // The command is resolved from the container by the provider's connection, and it must
            // be the service-backed AdomdCommand.
            Assert.IsType<AdomdCommand>(OlapContainer<XmlaCommand>.Instance.Resolve(provider.Connection));
        }

        [Fact]
        public async Task SchemaCubeMetadataAndMembersLoadThroughTheService()
        {
            // The test moves onto the host thread before the data source is made.
            await _standIn.HostThread;
            // The server stops when the block ends, even after a failed assertion.
            using (StartConfiguredStandIn())
            {
                XmlaDataSource dataSource = new XmlaDataSource { ConnectionSettings = new AdomdConnectionSettings() };
                // "Cube" is notified when the cube is chosen and again once its metadata is loaded.
                Task<bool> metadataLoaded = Wait.ForPropertyChanged(dataSource, "Cube", 2);
                dataSource.LoadSchemaAsync();
                await Wait.Within(metadataLoaded);

                Assert.Equal(new[] { "Sales DB" }, dataSource.Databases.Select(d => d.Name));
                ICube cube = dataSource.Cube;
                Assert.Equal("Sales", cube.Name);
                Assert.Equal(new[] { "[Product]", "[Store]" }, cube.Dimensions.Select(d => d.UniqueName));
                IHierarchy product = Assert.Single(cube.Dimensions["[Product]"].Hierarchies);
                Assert.Equal(new[] { "(All)", "Category", "Subcategory" }, product.Levels.Select(l => l.Name));
                Assert.Equal(new[] { "[Measures].[Amount]", "[Measures].[Quantity]" }, cube.Measures.Select(m => m.UniqueName));
                // The measure groups list the built-in AllMeasureGroup first, then the cube's own
                // Sales group, whose dimensions are both of the cube's.
                Assert.Equal(new[] { MeasureGroup.AllMeasureGroup.Name, "Sales" }, cube.MeasureGroups.Select(g => g.Name));
                Assert.Equal(new[] { "[Product]", "[Store]" }, cube.MeasureGroups["Sales"].Dimensions);

                // Filter members load lazily: FilterMembers stays null until the root arrives, and
                // the root's children load only after IsExpanded is set on it.
                IFilterViewModel filter = dataSource.CreateFilterViewModel(product);
                await Wait.Until(() => filter.FilterMembers != null);
                IFilterMember all = Assert.Single(filter.FilterMembers);
                all.IsExpanded = true;
                await Wait.Until(() => all.FilterMembers != null);
                Assert.Equal(new[] { "Bikes", "Clothing" }, all.FilterMembers.Select(m => m.Member.Caption));
            }
        }

        [Fact]
        public async Task PivotQueryRunsThroughAdomdCommandAndGivesTheCubesSums()
        {
            await _standIn.HostThread;
            using (StartConfiguredStandIn())
            {
                XmlaDataSource dataSource = new XmlaDataSource { ConnectionSettings = new AdomdConnectionSettings() };
                dataSource.Rows.InitialValue = "[Product].[Product]";
                dataSource.Columns.InitialValue = "[Store].[Store]";
                dataSource.Measures.InitialValue = "[Measures].[Amount],[Measures].[Quantity]";
                // The wait is subscribed before LoadSchemaAsync, so the first result of the
                // initial layout cannot be missed.
                Task<IResult> loading = Wait.ForResult(dataSource);
                dataSource.LoadSchemaAsync();
                IResult collapsed = await loading;
                IFilterViewModel product = (IFilterViewModel)dataSource.Rows[0];
                // SwitchAxisMember is called only once the row hierarchy's filter members have
                // loaded.
                await Wait.Until(() => product.FilterMembers != null);

                Task<IResult> expanding = Wait.ForResult(dataSource);
                dataSource.SwitchAxisMember(collapsed.RowAxis.Tuples[0].Members[0]);
                IResult result = await expanding;

                // The expanded parent comes after its children.
                Assert.Equal(new[] { "Bikes", "Clothing", "All Products" }, result.RowAxis.Tuples.Select(t => t.Members[0].Caption));
                Assert.Equal(new[] { "All Stores|Amount", "All Stores|Quantity" },
                    result.ColumnAxis.Tuples.Select(t => string.Join("|", t.Members.Select(m => m.Caption))));
                // Cells enumerate row by row, two measures per row: Bikes 450 and 5, Clothing 40
                // and 8, and All Products their sums, 450 + 40 = 490 and 5 + 8 = 13.
                Assert.Equal(new object[] { 450d, 5d, 40d, 8d, 490d, 13d }, result.Cells.Cast<ICell>().Select(c => c.Value));
            }
        }

        [Fact]
        public async Task EveryLoadEndsWithItsErrorWhenNoServiceIsThere()
        {
            // Nothing listens on the configured port and the host thread is not used; the cube and
            // level are built by hand because no schema can load.
            AdomdConnectionSettings settings = new AdomdConnectionSettings();
            IDataProvider provider = OlapContainer<IDataProvider>.Instance.Resolve(settings);
            AdomdCommand command = new AdomdCommand(new AdomdConnection(settings));
            SqlAnalysisServices2008.Cube cube = new SqlAnalysisServices2008.Cube(
                "Sales", "Sales", null, SqlAnalysisServices2008.CubeType.Cube, "Sales DB", DateTime.MinValue, DateTime.MinValue);
            ILevel level = new SqlAnalysisServices2008.Level("Category", "Category", "[Product].[Product].[Category]", null, 1, null);
            // Completions may arrive on other threads, so the list is locked on each add and on
            // each check of its count.
            List<Exception> errors = new List<Exception>();
            Action<AsyncCompletedEventArgs> ended = e =>
            {
                lock (errors)
                {
                    errors.Add(e.Error);
                }
            };
            provider.LoadSchemaCompleted += (sender, e) => ended(e);
            provider.LoadCubesCompleted += (sender, e) => ended(e);
            provider.LoadDimensionsCompleted += (sender, e) => ended(e);
            provider.LoadMeasuresCompleted += (sender, e) => ended(e);
            provider.LoadMeasureGroupsCompleted += (sender, e) => ended(e);
            provider.LoadMeasureGroupDimensionsCompleted += (sender, e) => ended(e);
            provider.LoadMembersCompleted += (sender, e) => ended(e);
            command.ExecuteCommandCompleted += (sender, e) => ended(e);

            // Seven calls go to the provider and one to the command, so eight completions are
            // expected.
            provider.LoadSchemaAsync();
            provider.LoadCubesAsync("Sales DB");
            provider.LoadDimensionsAsync(cube);
            provider.LoadMeasuresAsync(cube);
            provider.LoadMeasureGroupsAsync(cube);
            provider.LoadMeasureGroupDimensionsAsync(cube);
            provider.LoadMembersAsync(cube, level);
            command.ExecuteCommandAsync(new SqlAnalysisServices2008.Query(null, null, null, cube));

            await Wait.Until(() =>
            {
                lock (errors)
                {
                    return errors.Count == 8;
                }
            });
            // Each failure is carried in the completion's Error rather than thrown, as the
            // client's EndpointNotFoundException.
            Assert.All(errors, error => Assert.IsType<EndpointNotFoundException>(error));
        }

        /// <summary>
        /// Starts the stand-in on the port of the endpoint that the provider's clients read from App.config.
        /// </summary>
        private static StandInServer StartConfiguredStandIn()
        {
            // A client is made only to read the port of its configured endpoint.
            return StandInServer.Start(new AnalysisAccess.AdomdConnectorClient().Endpoint.Address.Uri.Port);
        }
    }
}
