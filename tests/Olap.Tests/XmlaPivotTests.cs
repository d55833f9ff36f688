/*
 * Drives XmlaDataSource against the fixture's server at its XmlaUri and checks the pivot's axes
 * and cell sums. The cases are a layout restored from initial strings with pre-selected members,
 * refresh, a refresh cancelled by the next one, expanding and collapsing an axis member, swapping
 * the axes, a deselected filter member, and sorting. Two more tests run XmlaCommand alone: one for
 * a server fault and one for a cancel with nothing running. Each data source is made on the host
 * thread with DeferredLayoutUpdate set, and each wait subscribes to ResultChanged before the call
 * that raises it. Row, Column and Value read Cells as [row, column].
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Xmla;
using Xunit;
using SqlAnalysisServices2008 = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;

namespace Olap.Tests
{
    /// <summary>
    /// The pivot view model, with its sorting, over the stand-in's "Sales" cube, built through
    /// XmlaDataSource as a host builds it, on its thread (ServerUri, the initial area strings, LoadSchemaAsync).
    /// </summary>
    [Collection(StandInFixture.Name)]
    public class XmlaPivotTests
    {
        /// <summary>
        /// Gives each test the server's XmlaUri and the host thread.
        /// </summary>
        private readonly StandInFixture _standIn;

        public XmlaPivotTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public async Task InitialStringsRestoreTheLayoutWithItsPreSelectedMembers()
        {
            await _standIn.HostThread;
            // Rows hold the Store hierarchy with South pre-selected, columns hold the Product
            // hierarchy with Mountain and Socks, and the one measure is Amount.
            XmlaDataSource dataSource = CreateDataSource(
                "[Store].[Store]{[Store].[Store].&[South]}",
                "[Product].[Product]{[Product].[Product].&[Mountain],[Product].[Product].&[Socks]}",
                "[Measures].[Amount]");

            // Queries run before the pre-selected members are resolved; the layout ends with them.
            IResult result = await LoadAsync(dataSource, r => r.RowAxis.Tuples.Count == 2 && r.ColumnAxis.Tuples.Count == 5);

            IFilterViewModel store = Assert.IsAssignableFrom<IFilterViewModel>(Assert.Single(dataSource.Rows));
            // Under the single All Stores root, the second child, South, is the only one selected.
            Assert.Equal(new bool?[] { false, true }, store.FilterMembers.Single().FilterMembers.Select(m => m.IsSelected).ToArray());
            IFilterViewModel product = Assert.IsAssignableFrom<IFilterViewModel>(Assert.Single(dataSource.Columns));
            // Of the four leaves under the root's two children, only the first and the last,
            // Mountain and Socks, are selected.
            Assert.Equal(new bool?[] { true, false, false, true },
                product.FilterMembers.Single().FilterMembers.SelectMany(m => m.FilterMembers).Select(m => m.IsSelected).ToArray());
            Assert.Equal(new[] { "South", "All Stores" }, Captions(result.RowAxis));
            // Each parent follows the selected child under it: Mountain then Bikes, Socks then
            // Clothing.
            Assert.Equal(new[] { "Mountain", "Bikes", "Socks", "Clothing", "All Products" }, Captions(result.ColumnAxis));
            // With only South selected, All Stores equals South; Bikes holds only Mountain's 150
            // and Clothing only Socks's 10, so All Products is 150 + 10 = 160.
            Assert.Equal(new double?[] { 150d, 150, 10, 10, 160 }, Row(result, 0));
            Assert.Equal(new double?[] { 150d, 150, 10, 10, 160 }, Row(result, 1));
        }

        [Fact]
        public async Task RefreshGivesTheFactSumsOfRowsColumnsAndTwoMeasures()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = CreateDataSource("[Product].[Product]", "[Store].[Store]", "[Measures].[Amount],[Measures].[Quantity]");
            // Any first result will do here, because the members are expanded after it.
            await LoadAsync(dataSource, r => true);
            IFilterViewModel product = (IFilterViewModel)dataSource.Rows[0];
            IFilterViewModel store = (IFilterViewModel)dataSource.Columns[0];
            // Both roots are expanded once their members have loaded, and their children must load
            // before the refresh so that it shows them.
            await Wait.Until(() => product.FilterMembers != null && store.FilterMembers != null);
            product.FilterMembers.Single().IsExpanded = true;
            store.FilterMembers.Single().IsExpanded = true;
            await Wait.Until(() => product.FilterMembers.Single().FilterMembers != null && store.FilterMembers.Single().FilterMembers != null);

            IResult result = await RefreshAsync(dataSource);

            // Parents follow their children unless ParentInFront is set.
            Assert.Equal(new[] { "Bikes", "Clothing", "All Products" }, Captions(result.RowAxis));
            Assert.Equal(
                new[] { "North|Amount", "North|Quantity", "South|Amount", "South|Quantity", "All Stores|Amount", "All Stores|Quantity" },
                Captions(result.ColumnAxis));
            // Columns are store by measure: Bikes has Amount 300 in North and 150 in South, 450 in
            // all; Clothing has 30 and 10, 40 in all; All Products sums the rows, 330, 160 and 490
            // for Amount and 6, 7 and 13 for Quantity.
            Assert.Equal(new double?[] { 300d, 3, 150, 2, 450, 5 }, Row(result, 0));
            Assert.Equal(new double?[] { 30d, 3, 10, 5, 40, 8 }, Row(result, 1));
            Assert.Equal(new double?[] { 330d, 6, 160, 7, 490, 13 }, Row(result, 2));
        }

        [Fact]
        public async Task RefreshSupersededByAnotherEndsAsCancelled()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = CreateDataSource("[Store].[Store]", null, "[Measures].[Amount]");
            // A filter of two members slices by a calculated member that aggregates them; it is
            // resolved after the first query, and the last query of the load has it.
            dataSource.Filters.InitialValue = "[Product].[Product]{[Product].[Product].&[Mountain],[Product].[Product].&[Socks]}";
            // Earlier results of the load, made without the filter's slice, do not match; the one
            // cell reaches 260 only with it.
            await LoadAsync(dataSource, r => Value(r, 0, 0) == 260);
            List<AsyncCompletedEventArgs> ends = new List<AsyncCompletedEventArgs>();
            TaskCompletionSource<bool> second = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Records every end of a result change; the second one completes the wait.
            dataSource.ResultChanged += (sender, e) =>
            {
                lock (ends)
                {
                    ends.Add(e);
                    if (ends.Count == 2)
                    {
                        second.TrySetResult(true);
                    }
                }
            };

            // The second RefreshGrid starts before the first has answered, so the first ends
            // Cancelled and only the second gives a result.
            dataSource.RefreshGrid();
            dataSource.RefreshGrid();
            await Wait.Within(second.Task);

            Assert.True(ends[0].Cancelled);
            Assert.False(ends[1].Cancelled);
            Assert.Null(ends[1].Error);
            // The surviving refresh gives the same sliced sum as the load.
            Assert.Equal(new double?[] { 260d }, Column(dataSource.Result, 0));
        }

        [Fact]
        public async Task SwitchAxisMemberExpandsAndCollapsesAndPivotGridSwapsTheAxes()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = CreateDataSource("[Product].[Product]", "[Store].[Store]", "[Measures].[Amount]");
            IResult collapsed = await LoadAsync(dataSource, r => true);
            IFilterViewModel product = (IFilterViewModel)dataSource.Rows[0];
            await Wait.Until(() => product.FilterMembers != null);
            // The member is taken from the first result and passed to both switches, so the same
            // member expands and then collapses.
            IMember all = collapsed.RowAxis.Tuples[0].Members[0];

            Task<IResult> expanding = Wait.ForResult(dataSource);
            dataSource.SwitchAxisMember(all);
            IResult expanded = await expanding;
            Assert.Equal(new[] { "Bikes", "Clothing", "All Products" }, Captions(expanded.RowAxis));

            Task<IResult> collapsing = Wait.ForResult(dataSource);
            dataSource.SwitchAxisMember(all);
            Assert.Equal(new[] { "All Products" }, Captions((await collapsing).RowAxis));

            // No wait follows PivotGrid: the swap shows in Result at once, with Product in Columns
            // and Store on the rows, and the one cell keeps the Amount total of 490.
            dataSource.PivotGrid();
            Assert.Same(product, Assert.Single(dataSource.Columns));
            Assert.Equal(new[] { "All Stores" }, Captions(dataSource.Result.RowAxis));
            Assert.Equal(new[] { "All Products" }, Captions(dataSource.Result.ColumnAxis));
            Assert.Equal(490d, dataSource.Result.Cells[0, 0].Value);
        }

        [Fact]
        public async Task UnselectedMemberOfAFilterViewModelIsGoneAfterRefresh()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = CreateDataSource(null, null, "[Measures].[Amount]");
            await LoadAsync(dataSource, r => true);
            // The Product hierarchy is found by unique names on the loaded cube rather than
            // through an initial string.
            IHierarchy hierarchy = dataSource.Cube.Dimensions["[Product]"].Hierarchies["[Product].[Product]"];

            IFilterViewModel product = dataSource.CreateFilterViewModel(hierarchy);
            await Wait.Until(() => product.FilterMembers != null);
            IFilterMember all = Assert.Single(product.FilterMembers);
            all.IsExpanded = true;
            await Wait.Until(() => all.FilterMembers != null);
            // Clothing is deselected before the model is added to Rows.
            all.FilterMembers.Single(m => m.Member.Caption == "Clothing").IsSelected = false;
            dataSource.Rows.Add(product);
            IResult result = await RefreshAsync(dataSource);

            // All Products then totals only the selected Bikes, 450 rather than 450 + 40 = 490.
            Assert.Equal(new[] { "Bikes", "All Products" }, Captions(result.RowAxis));
            Assert.Equal(new double?[] { 450d, 450d }, Column(result, 0));
        }

        [Fact]
        public async Task SortOnAColumnOrdersTheRowsUnderTheirParent()
        {
            await _standIn.HostThread;
            XmlaDataSource dataSource = CreateDataSource("[Product].[Product]", "[Store].[Store]", "[Measures].[Amount]");
            await LoadAsync(dataSource, r => true);
            IFilterViewModel product = (IFilterViewModel)dataSource.Rows[0];
            await Wait.Until(() => product.FilterMembers != null);
            product.FilterMembers.Single().IsExpanded = true;
            await Wait.Until(() => product.FilterMembers.Single().FilterMembers != null);
            IResult unsorted = await RefreshAsync(dataSource);
            Assert.Equal(new[] { "Bikes", "Clothing", "All Products" }, Captions(unsorted.RowAxis));

            Task<IResult> sorting = Wait.ForResult(dataSource);
            // Sorts ascending by the values of the first column.
            dataSource.Sort(unsorted.ColumnAxis.Tuples[0], SortDirection.Ascending, true);
            IResult sorted = await sorting;

            // Clothing (40) moves before Bikes (450), while All Products (490) stays after its
            // children.
            Assert.Equal(new[] { "Clothing", "Bikes", "All Products" }, Captions(sorted.RowAxis));
            Assert.Equal(new double?[] { 40d, 450, 490 }, Column(sorted, 0));
            // The sort is kept in SortDescriptors, where the matching tuple of the new result
            // finds it.
            Assert.True(dataSource.SortDescriptors.Contains(sorted.ColumnAxis.Tuples[0]));
        }

        [Fact]
        public async Task FaultFromExecuteReachesExecuteCommandCompletedAsItsError()
        {
            // No data source and no host thread: the command runs on its own connection to the
            // server's XmlaUri.
            XmlaCommand command = new XmlaCommand(new XmlaConnection(new XmlaConnectionSettings { ServerUri = _standIn.Server.XmlaUri }));
            // Querying the cube Nowhere makes the server answer with a fault.
            SqlAnalysisServices2008.Cube cube = new SqlAnalysisServices2008.Cube(
                "Nowhere", "Nowhere", null, SqlAnalysisServices2008.CubeType.Cube, "Sales DB", DateTime.MinValue, DateTime.MinValue);
            TaskCompletionSource<ExecuteCommandCompletedEventArgs> completed = new TaskCompletionSource<ExecuteCommandCompletedEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            command.ExecuteCommandCompleted += (sender, e) => completed.TrySetResult(e);

            command.ExecuteCommandAsync(new SqlAnalysisServices2008.Query(null, null, null, cube));
            ExecuteCommandCompletedEventArgs args = await Wait.Within(completed.Task);

            // The fault arrives as the completion's Error; Result is still given, but it has no
            // row axis.
            Assert.IsType<FaultException<XmlaSoapFault>>(args.Error);
            Assert.Null(args.Result.RowAxis);
        }

        [Fact]
        public async Task CommandCancelledOnceRunsItsNextQuery()
        {
            XmlaCommand command = new XmlaCommand(new XmlaConnection(new XmlaConnectionSettings { ServerUri = _standIn.Server.XmlaUri }));
            SqlAnalysisServices2008.Cube cube = new SqlAnalysisServices2008.Cube(
                "Sales", "Sales", null, SqlAnalysisServices2008.CubeType.Cube, "Sales DB", DateTime.MinValue, DateTime.MinValue);
            TaskCompletionSource<ExecuteCommandCompletedEventArgs> completed = new TaskCompletionSource<ExecuteCommandCompletedEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            command.ExecuteCommandCompleted += (sender, e) => completed.TrySetResult(e);

            // The cancel comes while nothing is running, and it does not carry over to the query
            // started next.
            command.ExecuteCommandCancelAsync();
            command.ExecuteCommandAsync(new SqlAnalysisServices2008.Query(null, null, null, cube));
            ExecuteCommandCompletedEventArgs args = await Wait.Within(completed.Task);

            Assert.False(args.Cancelled);
            Assert.Null(args.Error);
            // Its first cell holds 490, the same Amount total that the pivot tests get.
            Assert.Equal(490d, args.Result.Cells[0, 0].Value);
        }

        private XmlaDataSource CreateDataSource(string rows, string columns, string measures)
        {
            // A null string leaves that area empty.
            XmlaDataSource dataSource = new XmlaDataSource { ServerUri = _standIn.Server.XmlaUri };
            dataSource.Rows.InitialValue = rows;
            dataSource.Columns.InitialValue = columns;
            dataSource.Measures.InitialValue = measures;
            // Items added by a test wait for its RefreshGrid.
            dataSource.DeferredLayoutUpdate = true;
            return dataSource;
        }

        /// <summary>
        /// Loads the schema and waits for the first result of the initial layout that matches.
        /// </summary>
        private static Task<IResult> LoadAsync(XmlaDataSource dataSource, Func<IResult, bool> match)
        {
            // Subscribing before LoadSchemaAsync keeps a fast first result from being missed;
            // RefreshAsync does the same before RefreshGrid.
            Task<IResult> result = Wait.ForResult(dataSource, match);
            dataSource.LoadSchemaAsync();
            return result;
        }

        private static Task<IResult> RefreshAsync(XmlaDataSource dataSource)
        {
            Task<IResult> result = Wait.ForResult(dataSource);
            dataSource.RefreshGrid();
            return result;
        }

        private static string[] Captions(IResultAxis axis)
        {
            // Joins each tuple's captions with "|", giving for example "North|Amount".
            return axis.Tuples.Select(t => string.Join("|", t.Members.Select(m => m.Caption))).ToArray();
        }

        private static double?[] Column(IResult result, int column)
        {
            // GetLength(0) counts the rows of Cells and GetLength(1) its columns.
            return Enumerable.Range(0, result.Cells.GetLength(0)).Select(row => Value(result, row, column)).ToArray();
        }

        private static double?[] Row(IResult result, int row)
        {
            return Enumerable.Range(0, result.Cells.GetLength(1)).Select(column => Value(result, row, column)).ToArray();
        }

        private static double? Value(IResult result, int row, int column)
        {
            ICell cell = result.Cells[row, column];
            // An empty cell reads as null; otherwise the cast unboxes, so it works only where
            // Value is a boxed double.
            return cell == null ? (double?)null : (double)cell.Value;
        }
    }
}
