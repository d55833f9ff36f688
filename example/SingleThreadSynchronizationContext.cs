using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Example
{
    /// <summary>
    /// The host's part that a window's dispatcher plays: a synchronization context with one thread of
    /// its own, which runs what is posted to it one at a time, in the order posted. WebClient,
    /// BackgroundWorker and the WCF client post their completions to the context of the thread that
    /// started them, so a data source made and driven on this thread has every completion run there
    /// too. Awaiting the context moves the awaiting method onto its thread; its later awaits continue
    /// there. The thread is a background thread and ends with the process.
    /// </summary>
    public sealed class SingleThreadSynchronizationContext : SynchronizationContext, INotifyCompletion
    {
        #region Fields

        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Thread _thread;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleThreadSynchronizationContext"/> class and
        /// starts its thread.
        /// </summary>
        public SingleThreadSynchronizationContext()
        {
            _thread = new Thread(Pump) { IsBackground = true, Name = "Host" };
            _thread.Start();
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the caller runs on the context's thread already, so an
        /// await of the context goes on at once.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return Thread.CurrentThread == _thread;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Queues a callback to run on the context's thread after those posted before it.
        /// </summary>
        /// <param name="d">The callback.</param>
        /// <param name="state">The object passed to the callback.</param>
        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        /// <summary>
        /// Returns this context: a copy would post to the same thread.
        /// </summary>
        /// <returns>This context.</returns>
        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// Gets the awaiter of an await of the context, the context itself.
        /// </summary>
        /// <returns>This context.</returns>
        public SingleThreadSynchronizationContext GetAwaiter()
        {
            return this;
        }

        /// <summary>
        /// Posts the rest of the awaiting method to the context's thread.
        /// </summary>
        /// <param name="continuation">The rest of the awaiting method.</param>
        public void OnCompleted(Action continuation)
        {
            Post(state => continuation(), null);
        }

        /// <summary>
        /// Ends an await of the context; it has no result.
        /// </summary>
        public void GetResult()
        {
        }

        private void Pump()
        {
            SetSynchronizationContext(this);
            foreach (Action callback in _queue.GetConsumingEnumerable())
            {
                callback();
            }
        }

        #endregion Methods
    }
}
