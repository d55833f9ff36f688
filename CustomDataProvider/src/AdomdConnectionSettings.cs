/*
 * Holds the server address, catalog name and connection string for an XMLA connection, and
 * registers the compositions that tie this settings type to its provider, connection and view
 * models. The static constructor fills four OlapContainer registries, each keyed by
 * typeof(AdomdConnectionSettings), once the type is first used. Instances only carry three plain
 * properties with no validation.
 */
namespace CustomDataProvider
{
    using System.ComponentModel;
    using System;
    using Infragistics.Olap;
    using Infragistics.Olap.Data;
    using Infragistics.Olap.Data.Base;
    using Infragistics.Olap.Xmla;
    using AnalysisAccessService = CustomDataProvider.AnalysisAccess;

    /// <summary>
    /// Represents the connection settings entered by the user to initiate a connection to an external database.
    /// </summary>
    public class AdomdConnectionSettings : IConnectionSettings
    {
        /// <summary>
        /// Runs once, before the first instance or static access. Each block builds its own
        /// composition object, so a part added to one is not present in the others.
        /// </summary>
        static AdomdConnectionSettings()
        {
            OlapComposition viewModelComposition = new OlapComposition();
            // Parts are added with interface types listed beside them, giving the chain
            // XmlaDataSource, AdomdDataProvider, AdomdConnection, AdomdConnectionSettings.
            viewModelComposition.AddOlapPart<XmlaDataSource>(typeof(IDataProvider));
            viewModelComposition.AddOlapPart<AdomdDataProvider>(typeof(IOlapConnection));
            viewModelComposition.AddOlapPart<AdomdConnection>(typeof(IConnectionSettings));
            viewModelComposition.AddOlapPart<AdomdConnectionSettings>();
            OlapContainer<IOlapViewModel>.Instance.Register(typeof(AdomdConnectionSettings), viewModelComposition);

            // This is the same chain without XmlaDataSource, registered in the IDataProvider
            // container.
            OlapComposition dataProviderComposition = new OlapComposition();
            dataProviderComposition.AddOlapPart<AdomdDataProvider>(typeof(IOlapConnection));
            dataProviderComposition.AddOlapPart<AdomdConnection>(typeof(IConnectionSettings));
            dataProviderComposition.AddOlapPart<AdomdConnectionSettings>();
            OlapContainer<IDataProvider>.Instance.Register(typeof(AdomdConnectionSettings), dataProviderComposition);

            OlapComposition filterViewModelComposition = new OlapComposition();
            // FilterViewModelBase lists four types, the last a bool. Cube and Hierarchy join the
            // shared provider chain as parts.
            filterViewModelComposition.AddOlapPart<FilterViewModelBase>(typeof(IDataProvider), typeof(ICube), typeof(IHierarchy), typeof(bool));
            filterViewModelComposition.AddOlapPart<AdomdDataProvider>(typeof(IOlapConnection));
            filterViewModelComposition.AddOlapPart<AdomdConnection>(typeof(IConnectionSettings));
            filterViewModelComposition.AddOlapPart<AdomdConnectionSettings>();
            filterViewModelComposition.AddOlapPart<Cube>();
            filterViewModelComposition.AddOlapPart<Hierarchy>();
            OlapContainer<IFilterViewModel>.Instance.Register(typeof(AdomdConnectionSettings), filterViewModelComposition);

            OlapComposition measureViewModelComposition = new OlapComposition();
            // BaseMeasureViewModel lists IOlapViewModel first, then the provider, cube and measure
            // types. Cube and Measure are added beside the chain.
            measureViewModelComposition.AddOlapPart<BaseMeasureViewModel>(typeof(IOlapViewModel), typeof(IDataProvider), typeof(ICube), typeof(IMeasure));
            measureViewModelComposition.AddOlapPart<AdomdDataProvider>(typeof(IOlapConnection));
            measureViewModelComposition.AddOlapPart<AdomdConnection>(typeof(IConnectionSettings));
            measureViewModelComposition.AddOlapPart<AdomdConnectionSettings>();
            measureViewModelComposition.AddOlapPart<Cube>();
            measureViewModelComposition.AddOlapPart<Measure>();
            OlapContainer<IMeasureViewModel>.Instance.Register(typeof(AdomdConnectionSettings), measureViewModelComposition);
        }

        /// <summary>
        /// The fields start null, and none is derived from another.
        /// </summary>
        Uri serverUrl;
        string catalogName;
        string connectionString;

        /// <summary>
        /// Constructor. Initializes a instance of the <see cref="AdomdConnectionSettings"/> class.
        /// </summary>
        public AdomdConnectionSettings()
        {

        }

        /// <summary>
        /// Gets the XMLA server.
        /// </summary>
        [TypeConverter(typeof(System.UriTypeConverter))]
        public Uri ServerUrl
        {
            // The UriTypeConverter attribute lets this be set from a string, for example in XAML.
            // The setter stores the value unchecked.
            get { return serverUrl; }
            set { serverUrl = value; }
        }
        /// <summary>
        /// Gets the database name.
        /// </summary>
        public string CatalogName
        {
            get { return catalogName; }
            set { catalogName = value; }
        }
        /// <summary>
        /// Stored as given, independently of ServerUrl and CatalogName. Null and empty values pass
        /// through.
        /// </summary>
        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }
    }
}
