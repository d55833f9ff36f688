using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Xunit;

namespace Olap.Tests
{
    /// <summary>
    /// Bounded, asynchronous waits for what the tests start: whatever does not end within 20 seconds
    /// fails the test instead of hanging it. Completions continue asynchronously, so a test never runs
    /// on inside the event handler that ended its wait.
    /// </summary>
    internal static class Wait
    {
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

        /// <summary>
        /// Waits for the task, at most 20 seconds, and returns its result.
        /// </summary>
        public static async Task<T> Within<T>(Task<T> task)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(Timeout)));
            return await task;
        }

        /// <summary>
        /// Waits until the condition holds, looking every 50 ms for at most 20 seconds.
        /// </summary>
        public static async Task Until(Func<bool> condition)
        {
            DateTime end = DateTime.UtcNow + Timeout;
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "The condition was not met in time.");
                await Task.Delay(50);
            }
        }

        /// <summary>
        /// Completes when the property has been notified the given number of times.
        /// </summary>
        public static Task<bool> ForPropertyChanged(INotifyPropertyChanged source, string propertyName, int times)
        {
            TaskCompletionSource<bool> notified = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            int count = 0;
            source.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == propertyName && Interlocked.Increment(ref count) == times)
                {
                    notified.TrySetResult(true);
                }
            };
            return notified.Task;
        }

        /// <summary>
        /// Waits for the next ResultChanged that is not cancelled and, when given, whose result
        /// matches; one that ends with an error fails the wait with it.
        /// </summary>
        public static async Task<IResult> ForResult(IOlapViewModel viewModel, Func<IResult, bool> match = null)
        {
            TaskCompletionSource<IResult> completed = new TaskCompletionSource<IResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler<AsyncCompletedEventArgs> handler = (sender, e) =>
            {
                if (e.Error != null)
                {
                    completed.TrySetException(e.Error);
                }
                else if (!e.Cancelled && (match == null || match(viewModel.Result)))
                {
                    completed.TrySetResult(viewModel.Result);
                }
            };
            viewModel.ResultChanged += handler;
            try
            {
                return await Within(completed.Task);
            }
            finally
            {
                viewModel.ResultChanged -= handler;
            }
        }
    }
}
