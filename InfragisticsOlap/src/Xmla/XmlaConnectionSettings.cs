/*
 * Holds the server URI for an XMLA connection. Its static constructor registers four compositions
 * keyed by this settings type, one each in the view model, data provider, filter view model and
 * measure view model containers. Each composition chains this settings type through XmlaConnection
 * and XmlaDataProvider. The filter and measure compositions add a view-model base type and the
 * SqlAnalysisServices2008 cube plus a hierarchy or measure type.
 */
using System;
using Infragistics.Olap.Data;
using System.ComponentModel;

namespace Infragistics.Olap.Xmla
{
	public class XmlaConnectionSettings : IConnectionSettings
	{
		/// <summary>
		/// Registration happens only once the type is first touched, so lookups keyed by this type
		/// find nothing before then.
		/// </summary>
		static XmlaConnectionSettings()
		{
			OlapComposition viewModelComposition = new OlapComposition();
			// Only this view model composition includes XmlaDataSource, placed ahead of the
			// provider chain.
			viewModelComposition.AddOlapPart<XmlaDataSource>(typeof(IDataProvider));
			viewModelComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			viewModelComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			viewModelComposition.AddOlapPart<XmlaConnectionSettings>();

			OlapContainer<IOlapViewModel>.Instance.Register(typeof(XmlaConnectionSettings), viewModelComposition);

			// The same chain as above without the data source part, since the provider itself is
			// the outermost part here.
			OlapComposition dataProviderComposition = new OlapComposition();
			dataProviderComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			dataProviderComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			dataProviderComposition.AddOlapPart<XmlaConnectionSettings>();

			OlapContainer<IDataProvider>.Instance.Register(typeof(XmlaConnectionSettings), dataProviderComposition);

			OlapComposition filterViewModelComposition = new OlapComposition();
			// The filter base lists four types, ending with a bool.
			filterViewModelComposition.AddOlapPart<FilterViewModelBase>(typeof(IDataProvider), typeof(ICube), typeof(IHierarchy), typeof(bool));
			filterViewModelComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			filterViewModelComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			filterViewModelComposition.AddOlapPart<XmlaConnectionSettings>();
			filterViewModelComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Cube>();
			filterViewModelComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Hierarchy>();

			OlapContainer<IFilterViewModel>.Instance.Register(typeof(XmlaConnectionSettings), filterViewModelComposition);

			OlapComposition measureViewModelComposition = new OlapComposition();
			measureViewModelComposition.AddOlapPart<BaseMeasureViewModel>(typeof(IOlapViewModel), typeof(IDataProvider), typeof(ICube), typeof(IMeasure));
			measureViewModelComposition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			measureViewModelComposition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			measureViewModelComposition.AddOlapPart<XmlaConnectionSettings>();
			measureViewModelComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Cube>();
			measureViewModelComposition.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Measure>();

			OlapContainer<IMeasureViewModel>.Instance.Register(typeof(XmlaConnectionSettings), measureViewModelComposition);
		}

		public XmlaConnectionSettings()
		{
		}

		/// <summary>
		/// The converter lets ServerUri be set from a plain string, such as one in markup or a
		/// property grid.
		/// </summary>
		[TypeConverter(typeof(UriTypeConverter))]
		public Uri ServerUri { get; set; }
	}
}
