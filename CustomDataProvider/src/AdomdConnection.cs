/*
 * Plugs this XMLA connection into the OLAP composition container. The static constructor runs
 * once, before the type is first used, and registers a composition of AdomdCommand and
 * AdomdConnection. The composition is keyed by the AdomdConnection type and sits in the
 * XmlaCommand container.
 */
namespace CustomDataProvider
{    
    using System.ServiceModel;
    using Infragistics.Olap;    
    using Infragistics.Olap.Xmla;

    public class AdomdConnection : XmlaConnection
    {
        static AdomdConnection()
        {
            OlapComposition composition = new OlapComposition();
            composition.AddOlapPart<AdomdCommand>(typeof(XmlaConnection));
            composition.AddOlapPart<AdomdConnection>();
            OlapContainer<XmlaCommand>.Instance.Register(typeof(AdomdConnection), composition);
        }

        /// <summary>
        /// Constructor. Initializes a new instance of the <see cref="CustomDataProvider.AdomdConnection"/> class.
        /// </summary>
        /// <param name="settings"></param>
        public AdomdConnection(IConnectionSettings settings) : base(settings)
        {
        }
    }
}
