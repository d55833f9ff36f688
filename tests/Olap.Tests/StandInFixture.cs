using System;
using StandIn;
using Xunit;

namespace Olap.Tests
{
    /// <summary>
    /// Starts the stand-in server once, on a free port, for every test class of the
    /// <see cref="Name"/> collection, and stops it after them.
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
        }

        /// <summary>
        /// Gets the running stand-in server.
        /// </summary>
        public StandInServer Server { get; private set; }

        /// <summary>
        /// Stops the server.
        /// </summary>
        public void Dispose()
        {
            Server.Dispose();
        }
    }
}
