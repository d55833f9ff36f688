using System;
using Example;
using StandIn;
using Xunit;

namespace Olap.Tests
{
    /// <summary>
    /// Starts the stand-in server once, on a free port, for every test class of the
    /// <see cref="Name"/> collection, and stops it after them; and gives them the host thread.
    /// </summary>
    [CollectionDefinition(Name)]
    public sealed class StandInFixture : ICollectionFixture<StandInFixture>, IDisposable
    {
        /// <summary>
        /// The name of the collection that shares the stand-in: [Collection(StandInFixture.Name)].
        /// </summary>
        public const string Name = "StandIn";

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInFixture"/> class and starts the server.
        /// </summary>
        public StandInFixture()
        {
            Server = StandInServer.Start(0);
            HostThread = new SingleThreadSynchronizationContext();
        }

        /// <summary>
        /// Gets the running stand-in server.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Gets the thread a test makes and drives its data source on, as a window does: after
        /// "await HostThread" the test runs there, and so does every completion of what it starts.
        /// </summary>
        public SingleThreadSynchronizationContext HostThread { get; private set; }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
