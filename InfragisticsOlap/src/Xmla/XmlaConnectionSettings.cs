using System;
using Infragistics.Olap.Data;
using System.ComponentModel;

namespace Infragistics.Olap.Xmla
{
	public class XmlaConnectionSettings : IConnectionSettings
	{
		/// <summary>
		/// Registers once, keyed by this settings type, which parts compose each container's
		/// product: view model, data provider, filter view model and measure view model.
		/// </summary>
		static XmlaConnectionSettings()
		{
			OlapComposition composition = new OlapComposition();
			composition.AddOlapPart<XmlaDataSource>(typeof(IDataProvider));
			composition.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			composition.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			composition.AddOlapPart<XmlaConnectionSettings>();

			OlapContainer<IOlapViewModel>.Instance.Register(typeof(XmlaConnectionSettings), composition);

			OlapComposition composition2 = new OlapComposition();
			composition2.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			composition2.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			composition2.AddOlapPart<XmlaConnectionSettings>();

			OlapContainer<IDataProvider>.Instance.Register(typeof(XmlaConnectionSettings), composition2);

			OlapComposition composition3 = new OlapComposition();
			// The filter view model is listed with the constructor argument types it takes:
			// provider, cube, hierarchy and a flag.
			composition3.AddOlapPart<FilterViewModelBase>(typeof(IDataProvider), typeof(ICube), typeof(IHierarchy), typeof(bool));
			composition3.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			composition3.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			composition3.AddOlapPart<XmlaConnectionSettings>();
			composition3.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Cube>();
			composition3.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Hierarchy>();

			OlapContainer<IFilterViewModel>.Instance.Register(typeof(XmlaConnectionSettings), composition3);

			OlapComposition composition4 = new OlapComposition();
			// The measure view model likewise needs a parent view model, provider, cube and
			// measure.
			composition4.AddOlapPart<BaseMeasureViewModel>(typeof(IOlapViewModel), typeof(IDataProvider), typeof(ICube), typeof(IMeasure));
			composition4.AddOlapPart<XmlaDataProvider>(typeof(IOlapConnection));
			composition4.AddOlapPart<XmlaConnection>(typeof(IConnectionSettings));
			composition4.AddOlapPart<XmlaConnectionSettings>();
			composition4.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Cube>();
			composition4.AddOlapPart<Data.Xmla.SqlAnalysisServices2008.Measure>();

			OlapContainer<IMeasureViewModel>.Instance.Register(typeof(XmlaConnectionSettings), composition4);
		}

		public XmlaConnectionSettings()
		{
		}

		[TypeConverter(typeof(UriTypeConverter))]
		public Uri ServerUri { get; set; }
	}
}
