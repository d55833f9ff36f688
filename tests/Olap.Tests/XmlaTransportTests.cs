/*
 * Sends XMLA Discover requests to the collection fixture's server through XmlaSoapWebClient and
 * reads each outcome from its RequestCompleted event. A successful Discover's rows are read as XML
 * elements in the rowset namespace, while a request naming an unknown catalog comes back as a
 * FaultException carrying the server's code, reason and error detail. The last test sends two
 * requests on one client without waiting and tells them apart by the user state passed with each.
 */
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Xml.Linq;
using Infragistics.Olap.Xmla;
using Xunit;

namespace Olap.Tests
{
    /// <summary>
    /// XMLA Discover requests and SOAP faults through <see cref="XmlaSoapWebClient{T}"/>.
    /// </summary>
    [Collection(StandInFixture.Name)]
    public class XmlaTransportTests
    {
        /// <summary>
        /// Rowset rows and their columns are in this namespace, so element lookups must qualify
        /// names with it.
        /// </summary>
        private static readonly XNamespace Rowset = "urn:schemas-microsoft-com:xml-analysis:rowset";

        private readonly StandInFixture _standIn;

        public XmlaTransportTests(StandInFixture standIn)
        {
            _standIn = standIn;
        }

        [Fact]
        public async Task DiscoverCatalogsReturnsTheServersCatalogRows()
        {
            RequestCompletedEventArgs<DiscoverResponseResult> e = await RequestAsync(new XmlaSoapMethodDiscover("DBSCHEMA_CATALOGS"));

            // The explicit string cast reads each CATALOG_NAME element's text.
            string[] catalogs = e.Result.Return.Elements(Rowset + "row")
                .Select(row => (string)row.Element(Rowset + "CATALOG_NAME")).ToArray();
            Assert.Equal(new[] { "Sales DB", "Stock DB" }, catalogs);
        }

        [Fact]
        public async Task RequestTheServerCannotAnswerEndsWithItsSoapFault()
        {
            XmlaSoapMethodDiscover discover = new XmlaSoapMethodDiscover("MDSCHEMA_CUBES");
            // The Catalog property aims the Discover at a catalog the server does not have.
            discover.Properties.Add("Catalog", "Nowhere");

            RequestCompletedEventArgs<DiscoverResponseResult> e = await RequestAsync(discover);

            FaultException<XmlaSoapFault> fault = Assert.IsType<FaultException<XmlaSoapFault>>(e.Error);
            Assert.Equal("XMLAnalysisError.UnknownCatalog", fault.Code.Name);
            Assert.Equal("The catalog 'Nowhere' does not exist.", fault.Reason.ToString());
            Error error = Assert.Single(fault.Detail.FaultDetail.Error);
            Assert.Equal("UnknownCatalog", error.ErrorCode);
            Assert.Equal("StandInServer", error.Source);
            // Reading Result after a failed request throws a TargetInvocationException wrapping
            // the same fault instance, so callers must check Error first.
            Assert.Same(fault, Assert.Throws<TargetInvocationException>(() => e.Result).InnerException);
        }

        [Fact]
        public async Task SecondRequestOnABusyClientIsSentAndCompletes()
        {
            XmlaSoapWebClient<DiscoverResponseResult> client = new XmlaSoapWebClient<DiscoverResponseResult>(_standIn.Server.XmlaUri);
            TaskCompletionSource<bool> first = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            TaskCompletionSource<bool> second = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Each request's user state is its own TaskCompletionSource, so the handler routes by
            // reference and reports success as Error being null.
            client.RequestCompleted += (sender, e) => (e.UserState == first ? first : second).TrySetResult(e.Error == null);

            client.RequestAsync(new XmlaSoapMethodDiscover("DBSCHEMA_CATALOGS"), first);
            // Sent before the first request completes, while the client is still busy with it.
            client.RequestAsync(new XmlaSoapMethodDiscover("DBSCHEMA_CATALOGS"), second);

            Assert.True(await Wait.Within(first.Task));
            Assert.True(await Wait.Within(second.Task));
        }

        /// <summary>
        /// Sends the request and waits for RequestCompleted.
        /// </summary>
        private Task<RequestCompletedEventArgs<DiscoverResponseResult>> RequestAsync(IXmlaSoapMethod method)
        {
            TaskCompletionSource<RequestCompletedEventArgs<DiscoverResponseResult>> completed =
                new TaskCompletionSource<RequestCompletedEventArgs<DiscoverResponseResult>>(TaskCreationOptions.RunContinuationsAsynchronously);
            // A fresh client per call, so each handler sees only its own request.
            XmlaSoapWebClient<DiscoverResponseResult> client = new XmlaSoapWebClient<DiscoverResponseResult>(_standIn.Server.XmlaUri);
            client.RequestCompleted += (sender, e) => completed.TrySetResult(e);

            client.RequestAsync(method);

            return Wait.Within(completed.Task);
        }
    }
}
