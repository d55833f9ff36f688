using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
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
    /// J11-J14: the service-backed provider and command of 003 against the stand-in's AdomdConnector
    /// service. Their clients take the endpoint of the tests' App.config, so the stand-in is started on
    /// its port; and every load ends with its error when no service is there.
    /// </summary>
    [Collection(StandInFixture.Name)]
    public class AdomdProviderTests
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        private readonly StandInFixture _standIn;

        public AdomdProviderTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public void AdomdConnectionSettingsPlugTheServiceProviderAndCommandIntoADataSource()
        {
            XmlaDataSource dataSource = new XmlaDataSource { ConnectionSettings = new AdomdConnectionSettings() };

            AdomdDataProvider provider = Assert.IsType<AdomdDataProvider>(dataSource.DataProvider);
            Assert.IsType<AdomdCommand>(OlapContainer<XmlaCommand>.Instance.Resolve(provider.Connection));
        }

        [Fact]
        public async Task SchemaCubeMetadataAndMembersLoadThroughTheService()
        {
            using (StartConfiguredStandIn())
            {
                XmlaDataSource dataSource = new XmlaDataSource { ConnectionSettings = new AdomdConnectionSettings() };
                Task<bool> metadataLoaded = WhenCubeMetadataLoaded(dataSource);
                dataSource.LoadSchemaAsync();
                await Within(metadataLoaded);

                Assert.Equal(new[] { "Sales DB" }, dataSource.Databases.Select(d => d.Name));
                ICube cube = dataSource.Cube;
                Assert.Equal("Sales", cube.Name);
                Assert.Equal(new[] { "[Product]", "[Store]" }, cube.Dimensions.Select(d => d.UniqueName));
                IHierarchy product = Assert.Single(cube.Dimensions["[Product]"].Hierarchies);
                Assert.Equal(new[] { "(All)", "Category", "Subcategory" }, product.Levels.Select(l => l.Name));
                Assert.Equal(new[] { "[Measures].[Amount]", "[Measures].[Quantity]" }, cube.Measures.Select(m => m.UniqueName));
                Assert.Equal(new[] { MeasureGroup.AllMeasureGroup.Name, "Sales" }, cube.MeasureGroups.Select(g => g.Name));
                Assert.Equal(new[] { "[Product]", "[Store]" }, cube.MeasureGroups["Sales"].Dimensions);

                IFilterViewModel filter = dataSource.CreateFilterViewModel(product);
                await WaitUntil(() => filter.FilterMembers != null);
                IFilterMember all = Assert.Single(filter.FilterMembers);
                all.IsExpanded = true;
                await WaitUntil(() => all.FilterMembers != null);
                Assert.Equal(new[] { "Bikes", "Clothing" }, all.FilterMembers.Select(m => m.Member.Caption));
            }
        }

        [Fact]
        public async Task PivotQueryRunsThroughAdomdCommandAndGivesTheCubesSums()
        {
            using (StartConfiguredStandIn())
            {
                XmlaDataSource dataSource = new XmlaDataSource { ConnectionSettings = new AdomdConnectionSettings() };
                dataSource.Rows.InitialValue = "[Product].[Product]";
                dataSource.Columns.InitialValue = "[Store].[Store]";
                dataSource.Measures.InitialValue = "[Measures].[Amount],[Measures].[Quantity]";
                Task<IResult> loading = NextResult(dataSource);
                dataSource.LoadSchemaAsync();
                IResult collapsed = await loading;
                IFilterViewModel product = (IFilterViewModel)dataSource.Rows[0];
                await WaitUntil(() => product.FilterMembers != null);

                Task<IResult> expanding = NextResult(dataSource);
                dataSource.SwitchAxisMember(collapsed.RowAxis.Tuples[0].Members[0]);
                IResult result = await expanding;

                Assert.Equal(new[] { "Bikes", "Clothing", "All Products" }, result.RowAxis.Tuples.Select(t => t.Members[0].Caption));
                Assert.Equal(new[] { "All Stores|Amount", "All Stores|Quantity" },
                    result.ColumnAxis.Tuples.Select(t => string.Join("|", t.Members.Select(m => m.Caption))));
                Assert.Equal(new object[] { 450d, 5d, 40d, 8d, 490d, 13d }, result.Cells.Cast<ICell>().Select(c => c.Value));
            }
        }

        [Fact]
        public async Task GeneratedClientCallsCompleteAgainstTheService()
        {
            AnalysisAccess.AdomdConnectorClient client = new AnalysisAccess.AdomdConnectorClient(new BasicHttpBinding(), new EndpointAddress(_standIn.AdomdUri));
            TaskCompletionSource<AnalysisAccess.ExecuteCommandCompletedEventArgs> completed = new TaskCompletionSource<AnalysisAccess.ExecuteCommandCompletedEventArgs>();
            client.ExecuteCommandCompleted += (sender, e) => completed.TrySetResult(e);

            client.ExecuteCommandAsync(null, "SELECT (AddCalculatedMembers({[Store].[Store].&[North],[Store].[Store].&[South]})) ON COLUMNS , "
                + "(AddCalculatedMembers({[Product].[Product].&[Road]})) ON ROWS  FROM [Sales] WHERE ((({[Measures].[Amount]})))");
            AnalysisAccess.GridData grid = (await Within(completed.Task)).Result;

            Assert.Equal(new[] { "North", "South" }, grid.Axes[0].Positions.Select(p => Assert.Single(p.Members).Caption));
            Assert.Equal("[Product].[Product].&[Road]", Assert.Single(Assert.Single(grid.Axes[1].Positions).Members).UniqueName);
            // Road was sold in the North only: the South cell is empty.
            Assert.Equal(new object[] { 200d, null }, grid.Cells.Select(c => c.Value));
        }

        [Fact]
        public async Task EveryLoadEndsWithItsErrorWhenNoServiceIsThere()
        {
            AdomdConnectionSettings settings = new AdomdConnectionSettings();
            IDataProvider provider = OlapContainer<IDataProvider>.Instance.Resolve(settings);
            AdomdCommand command = new AdomdCommand(new AdomdConnection(settings));
            SqlAnalysisServices2008.Cube cube = new SqlAnalysisServices2008.Cube(
                "Sales", "Sales", null, SqlAnalysisServices2008.CubeType.Cube, "Sales DB", DateTime.MinValue, DateTime.MinValue);
            ILevel level = new SqlAnalysisServices2008.Level("Category", "Category", "[Product].[Product].[Category]", null, 1, null);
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

            provider.LoadSchemaAsync();
            provider.LoadCubesAsync("Sales DB");
            provider.LoadDimensionsAsync(cube);
            provider.LoadMeasuresAsync(cube);
            provider.LoadMeasureGroupsAsync(cube);
            provider.LoadMeasureGroupDimensionsAsync(cube);
            provider.LoadMembersAsync(cube, level);
            command.ExecuteCommandAsync(new SqlAnalysisServices2008.Query(null, null, null, cube));

            await WaitUntil(() =>
            {
                lock (errors)
                {
                    return errors.Count == 8;
                }
            });
            Assert.All(errors, error => Assert.IsType<EndpointNotFoundException>(error));
        }

        /// <summary>
        /// Starts the stand-in on the port of the endpoint that the provider's clients read from App.config.
        /// </summary>
        private static StandInServer StartConfiguredStandIn()
        {
            return StandInServer.Start(new AnalysisAccess.AdomdConnectorClient().Endpoint.Address.Uri.Port);
        }

        /// <summary>
        /// Ends when "Cube" is notified the second time: the cube is chosen, then its metadata is loaded.
        /// </summary>
        private static Task<bool> WhenCubeMetadataLoaded(XmlaDataSource dataSource)
        {
            TaskCompletionSource<bool> loaded = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            int notified = 0;
            dataSource.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Cube" && Interlocked.Increment(ref notified) == 2)
                {
                    loaded.TrySetResult(true);
                }
            };
            return loaded.Task;
        }

        /// <summary>
        /// Waits for the next ResultChanged that is not cancelled.
        /// </summary>
        private static async Task<IResult> NextResult(XmlaDataSource dataSource)
        {
            TaskCompletionSource<IResult> completed = new TaskCompletionSource<IResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler<AsyncCompletedEventArgs> handler = (sender, e) =>
            {
                if (e.Error != null)
                {
                    completed.TrySetException(e.Error);
                }
                else if (!e.Cancelled)
                {
                    completed.TrySetResult(dataSource.Result);
                }
            };
            dataSource.ResultChanged += handler;
            try
            {
                return await Within(completed.Task);
            }
            finally
            {
                dataSource.ResultChanged -= handler;
            }
        }

        private static async Task WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "The condition was not met in time.");
                await Task.Delay(50);
            }
        }

        private static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(Timeout)));
            return await task;
        }
    }
}
