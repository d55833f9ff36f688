using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Xmla;
using StandIn;

namespace Example
{
    /// <summary>
    /// Starts the stand-in server, puts [Product] on the rows, [Store] on the columns and the Amount
    /// measure into an XmlaDataSource pointed at it, expands both hierarchies, refreshes and prints
    /// the result as a grid. Like a window, it makes and drives the data source on one thread whose
    /// synchronization context runs there whatever is posted to it, so each load completes there.
    /// </summary>
    public static class Program
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        public static async Task<int> Main()
        {
            using (StandInServer server = StandInServer.Start(0))
            {
                // This await must come before the data source is made, because everything after it
                // runs on the context's thread.
                await new SingleThreadSynchronizationContext();
                XmlaDataSource dataSource = new XmlaDataSource { ServerUri = server.XmlaUri, ParentInFront = true };
                dataSource.Rows.InitialValue = "[Product].[Product]";
                dataSource.Columns.InitialValue = "[Store].[Store]";
                dataSource.Measures.InitialValue = "[Measures].[Amount]";

                // The initial layout is queried once the cube is loaded.
                if (!await WaitForResult(dataSource, dataSource.LoadSchemaAsync))
                {
                    return 1;
                }

                IFilterViewModel rows = (IFilterViewModel)dataSource.Rows[0];
                IFilterViewModel columns = (IFilterViewModel)dataSource.Columns[0];
                // No event is awaited for the filter members, so they are polled until both are
                // non-null.
                if (!await WaitUntil(() => rows.FilterMembers != null && columns.FilterMembers != null))
                {
                    return 1;
                }

                // Both hierarchies are expanded before the refresh, which waits until their
                // children exist so the grid includes them.
                rows.FilterMembers.First().IsExpanded = true;
                columns.FilterMembers.First().IsExpanded = true;
                if (!await WaitUntil(() => rows.FilterMembers.First().FilterMembers != null && columns.FilterMembers.First().FilterMembers != null)
                    || !await WaitForResult(dataSource, dataSource.RefreshGrid))
                {
                    return 1;
                }

                Print(dataSource.Result);
                return 0;
            }
        }

        /// <summary>
        /// The handler is attached before start runs, so a result raised during the call is not
        /// missed. A cancelled result is skipped and waiting goes on, and TrySetResult ignores any
        /// later result.
        /// </summary>
        private static async Task<bool> WaitForResult(XmlaDataSource dataSource, Action start)
        {
            TaskCompletionSource<AsyncCompletedEventArgs> ended = new TaskCompletionSource<AsyncCompletedEventArgs>();
            EventHandler<AsyncCompletedEventArgs> handler = (sender, e) =>
            {
                if (!e.Cancelled)
                {
                    ended.TrySetResult(e);
                }
            };
            dataSource.ResultChanged += handler;
            start();
            // If the delay finishes first, isEnded is false. The handler is removed either way.
            bool isEnded = await Task.WhenAny(ended.Task, Task.Delay(Timeout)) == ended.Task;
            dataSource.ResultChanged -= handler;
            // Result is read only after isEnded shows the task finished, so it never blocks.
            if (!isEnded || ended.Task.Result.Error != null)
            {
                Console.Error.WriteLine(isEnded ? ended.Task.Result.Error.Message : "No result from the server.");
                return false;
            }

            return true;
        }

        private static async Task<bool> WaitUntil(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow + Timeout;
            // The condition is tested before the deadline, so it gets one last check after time
            // runs out.
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                {
                    Console.Error.WriteLine("The members did not load.");
                    return false;
                }

                await Task.Delay(50);
            }

            return true;
        }

        private static void Print(IResult result)
        {
            // PadLeft and PadRight never truncate, so a caption longer than 14 characters shifts
            // the rest of its line.
            const int Width = 14;
            Console.Write(new string(' ', Width));
            foreach (ITuple column in result.ColumnAxis.Tuples)
            {
                Console.Write(column.Members[0].Caption.PadLeft(Width));
            }

            Console.WriteLine();
            for (int row = 0; row < result.RowAxis.Tuples.Count; row++)
            {
                Console.Write(result.RowAxis.Tuples[row].Members[0].Caption.PadRight(Width));
                for (int column = 0; column < result.ColumnAxis.Tuples.Count; column++)
                {
                    ICell cell = result.Cells[row, column];
                    // A null cell prints as blank padding.
                    Console.Write((cell == null ? string.Empty : cell.FormattedValue).PadLeft(Width));
                }

                Console.WriteLine();
            }
        }
    }
}
