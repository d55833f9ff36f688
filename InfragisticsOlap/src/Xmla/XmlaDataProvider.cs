/*
 * Loads metadata and members from an XMLA server through asynchronous SOAP Discover requests, and
 * turns report layout choices into MDX query objects. Each Load method gets a web client from the
 * connection, subscribes a completion handler, adds the catalog (and optional DataSourceInfo)
 * property plus catalog and cube restrictions, and sends the request with the object to be filled
 * as user state. The handler reads each "row" element of the rowset, builds model objects, adds
 * them through the static helpers of DataProviderBase, and raises the matching completed event.
 * Dimensions load as a chain in which hierarchies need their dimensions and levels need their
 * hierarchies. The static query builders walk filter view models recursively to collect selected
 * and excluded members for each axis.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;
using MeasureGroup = Infragistics.Olap.Data.Base.MeasureGroup;
using Tuple = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Tuple;

namespace Infragistics.Olap.Xmla
{
	/// <summary>
	/// Provides mechanisms to work with Xmla data source
	/// </summary>
	/// <remarks>
	/// For information how to load required data for building the report
	/// see <see cref="DataProviderBase"/>
	/// </remarks>
	public class XmlaDataProvider : DataProviderBase
	{
		#region Const

		/// <summary>
		/// XMLA Discover request types, restriction and property names, and rowset column names;
		/// the column names are read from every response row, so they must match the server's
		/// rowset schema exactly.
		/// </summary>
		private const string SchemaCatalogsStringConstant = "DBSCHEMA_CATALOGS";
		private const string SchemaCubesStringConstant = "MDSCHEMA_CUBES";
		private const string RestrictionListStringConstant = "RestrictionList";
		private const string PropertyListStringConstant = "PropertyList";
		private const string CatalogNameStringConstant = "CATALOG_NAME";
		private const string CatalogPropertyNameStringConstant = "Catalog";
		private const string SchemaNameStringConstant = "SCHEMA_NAME";
		private const string RowStringConstant = "row";
		private const string CubeNameStringConstant = "CUBE_NAME";
		private const string CubeCaptionStringConstant = "CUBE_CAPTION";
		private const string DescriptionStringConstant = "DESCRIPTION";
		private const string CubeTypeStringConstant = "CUBE_TYPE";
		private const string LastDataUpdateStringConstant = "LAST_DATA_UPDATE";
		private const string LastSchemaUpdateStringConstant = "LAST_SCHEMA_UPDATE";
		private const string CubeStringConstant = "CUBE";
		private const string DimensionStringConstant = "DIMENSION";
		private const string SchemaDimensionsStringConstant = "MDSCHEMA_DIMENSIONS";
		private const string SchemaMeasureGroupsStringConstant = "MDSCHEMA_MEASUREGROUPS";
		private const string MeasureGroupNameStringConstant = "MEASUREGROUP_NAME";
		private const string MeasureGroupCaptionStringConstant = "MEASUREGROUP_CAPTION";
		private const string SchemaMeasureGroupDimensionsStringConstant = "MDSCHEMA_MEASUREGROUP_DIMENSIONS";
		private const string DimensionNameStringConstant = "DIMENSION_NAME";
		private const string DimensionUniqueNameStringConstant = "DIMENSION_UNIQUE_NAME";
		private const string DimensionCaptionStringConstant = "DIMENSION_CAPTION";
		private const string SchemaMeasuresStringConstant = "MDSCHEMA_MEASURES";
		private const string MeasureNameStringConstant = "MEASURE_NAME";
		private const string MeasureUniqueNameStringConstant = "MEASURE_UNIQUE_NAME";
		private const string MeasureCaptionStringConstant = "MEASURE_CAPTION";
		private const string MeasureAggregatorStringConstant = "MEASURE_AGGREGATOR";
		private const string DimensionTypeStringConstant = "DIMENSION_TYPE";
		private const string SchemaHierarchiesStringConstant = "MDSCHEMA_HIERARCHIES";
		private const string HierarchyNameStringConstant = "HIERARCHY_NAME";
		private const string HierarchyUniqueNameStringConstant = "HIERARCHY_UNIQUE_NAME";
		private const string HierarchyCaptionStringConstant = "HIERARCHY_CAPTION";
		private const string HierarchyOriginStringConstant = "HIERARCHY_ORIGIN";
		private const string DefaultMemberStringConstant = "DEFAULT_MEMBER";
		private const string AllMemberStringConstant = "ALL_MEMBER";
		private const string LevelNameStringConstant = "LEVEL_NAME";
		private const string LevelCaptionStringConstant = "LEVEL_CAPTION";
		private const string LevelUniqueNameStringConstant = "LEVEL_UNIQUE_NAME";
		private const string LevelNumberStringConstant = "LEVEL_NUMBER";
		private const string SchemaLevelsStringConstant = "MDSCHEMA_LEVELS";
		private const string SchemaMembersStringConstant = "MDSCHEMA_MEMBERS";
		private const string TreeOpStringConstant = "TREE_OP";
		private const string MemberNameStringConstant = "MEMBER_NAME";
		private const string MemberUniqueNameStringConstant = "MEMBER_UNIQUE_NAME";
		private const string MemberCaptionStringConstant = "MEMBER_CAPTION";
		private const string ParentUniqueNameStringConstant = "PARENT_UNIQUE_NAME";
		private const string ChildrenCardinalityStringConstant = "CHILDREN_CARDINALITY";
		private const string DefaultFormatStringConstant = "DEFAULT_FORMAT_STRING";
		private const string HierarchyDisplayFolderStringConstant = "HIERARCHY_DISPLAY_FOLDER";
		/// <summary>
		/// Every row and column lookup below uses XName.Get with this namespace, so elements in any
		/// other namespace are not matched and a response in one is read as having no rows.
		/// </summary>
		private const string RowsetNamespaceStringConstant = "urn:schemas-microsoft-com:xml-analysis:rowset";

		#endregion // Const

		#region Private Members

		/// <summary>
		/// Shared by every Load method to create its SOAP web client; it is null when the
		/// constructor is given a connection that is not an XmlaConnection, and each member that
		/// uses it then throws a NullReferenceException.
		/// </summary>
		private readonly XmlaConnection _xmlaConnection;

		#endregion // Private Members

		#region Constructor

		/// <summary>
		/// Initializes new instance of <see cref="XmlaDataProvider"/>
		/// </summary>
		/// <param name="connection">
		/// An object that represents connection with XMLA service
		/// </param>
		public XmlaDataProvider(IOlapConnection connection)
		{
			// The "as" cast never throws: any other IOlapConnection leaves the field null instead
			// of failing here.
			this._xmlaConnection = connection as XmlaConnection;
		}

		#endregion // Constructor

		#region Public Properties

		/// <summary>
		/// Gets object representing connection settings
		/// </summary>
		public override IConnectionSettings ConnectionSettings
		{
			get
			{
				return this._xmlaConnection.ConnectionSettings;
			}
		}

		/// <summary>
		/// Gets object representing connection 
		/// </summary>
		public XmlaConnection Connection
		{
			get
			{
				return this._xmlaConnection;
			}
		}

		/// <summary>
		/// Gets or sets DataSourceInfo string required to connect to service where the cubes are located.
		/// Specification of the property is useful to populate data from XML for Analysis version 1.1 services only.
		/// Common structure of the string is:
		/// [&lt;providername&gt;'='&lt;providerconnectionstring&gt;';']+Provider='MSOLAP'[';'&lt;providername&gt;'='&lt;providerconnectionstring&gt;]*
		/// For example: Data Source=local;Provider=MSOLAP;SSPI=NTLM
		/// </summary>
		public string DataSourceInfo { get; set; }

		#endregion // Public Properties

		#region Public Methods

		/// <summary>
		/// Loads available server database catalogs asynchronously
		/// </summary>
		public override void LoadSchemaAsync()
		{
			// The completion handler fills a new OlapSchema passed as user state, and raises the
			// load-schema event whether or not the request failed.
			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			webClient.RequestCompleted += XmlaServiceDiscoverSchemaCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaCatalogsStringConstant);
			// DataSourceInfo is sent as a Discover property only when it is non-empty, so a null
			// or empty value leaves the request without it; every Discover request in this class
			// follows the same rule.
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			webClient.RequestAsync(methodDiscover, new OlapSchema());
		}

		/// <summary>
		/// Loads available server cubes asynchronously
		/// </summary>
		/// <param name="catalogName">Catalog name from which the cube list is loaded</param>
		public override void LoadCubesAsync(string catalogName)
		{
			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			// The catalog is given twice: as the Catalog property that selects the database, and
			// as the CATALOG_NAME restriction that filters the cube rowset.
			webClient.RequestCompleted += XmlaServiceDiscoverCubesCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaCubesStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, catalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, catalogName);
			// The handler adds the cubes to this new OlapSchema, not to a schema loaded earlier,
			// and hands it back in the completed event.
			webClient.RequestAsync(methodDiscover, new OlapSchema());
		}

		/// <summary>
		/// Loads available measures in given cube
		/// </summary>
		/// <param name="cube">The cube from wich available measures are to be loaded</param>
		public override void LoadMeasuresAsync(ICube cube)
		{
			// A cube that is not the XMLA Cube type makes the method return at once: no request is
			// sent and no completed event is raised.
			Cube ssasCube = cube as Cube;
			if (ssasCube == null)
			{
				return;
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			webClient.RequestCompleted += XmlaServiceDiscoverMeasuresCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaMeasuresStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, ssasCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, ssasCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, cube.Name);
			// Passing the cube as user state is how the handler knows which cube to add the
			// measures to.
			webClient.RequestAsync(methodDiscover, ssasCube);
		}

		/// <summary>
		/// Loads available cube dimensions
		/// </summary>
		/// <param name="cube">The cube from which the dimension list is to be loaded</param>
		public override void LoadDimensionsAsync(ICube cube)
		{
			Cube ssasCube = cube as Cube;
			if (ssasCube == null)
			{
				return;
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			// The dimensions handler continues with hierarchies and then levels, so this single
			// call triggers three requests before the completed event fires.
			webClient.RequestCompleted += XmlaServiceDiscoverDimensionsCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaDimensionsStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, ssasCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, ssasCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, cube.Name);
			webClient.RequestAsync(methodDiscover, ssasCube);
		}

		/// <summary>
		/// Loads available cube dimensions in measure groups
		/// </summary>
		/// <param name="cube">The cube from which the dimension list is to be loaded</param>
		public override void LoadMeasureGroupDimensionsAsync(ICube cube)
		{
			Cube ssasCube = cube as Cube;
			if (ssasCube == null)
			{
				return;
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			// Each result row pairs a measure group name with a dimension unique name; the handler
			// records these pairs on the cube.
			webClient.RequestCompleted += XmlaServiceDiscoverMeasureGroupDimensionsCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaMeasureGroupDimensionsStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, ssasCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, ssasCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, cube.Name);
			webClient.RequestAsync(methodDiscover, ssasCube);
		}

		/// <summary>
		/// Loads available cube measure groups
		/// </summary>
		/// <param name="cube">The cube from which the measure group list is to be loaded</param>
		public override void LoadMeasureGroupsAsync(ICube cube)
		{
			Cube ssasCube = cube as Cube;
			if (ssasCube == null)
			{
				return;
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			// The handler adds the cube's measure groups and reports cube.MeasureGroups, not the
			// cube, as the completed event's user state.
			webClient.RequestCompleted += XmlaServiceDiscoverMeasureGroupsCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaMeasureGroupsStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, ssasCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, ssasCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, cube.Name);
			webClient.RequestAsync(methodDiscover, ssasCube);
		}

		/// <summary>
		/// Loads cube level members
		/// </summary>
		/// <param name="cube">The cube in which the members are to be loaded</param>
		/// <param name="level">The cube level from which the members are to be loaded</param>
		public override void LoadMembersAsync(ICube cube, ILevel level)
		{
			// A level that is not the XMLA Level type is ignored without a request; the level
			// object is the user state, so returned members are added under it.
			Level ssasLevel = level as Level;
			if (ssasLevel == null)
			{
				return;
			}

			Dictionary<string, object> restrictions = new Dictionary<string, object>();
			restrictions.Add(XmlaDataProvider.LevelUniqueNameStringConstant, level.UniqueName);
			LoadMembersAsyncImpl(cube, ssasLevel, restrictions);
		}

		/// <summary>
		/// Loads member children
		/// </summary>
		/// <param name="cube">The cube in which the members are to be loaded</param>
		/// <param name="filterMember"> Filter member which the members are to be loaded</param>
		public override void LoadMembersAsync(ICube cube, IFilterMember filterMember)
		{
			// filterMember.Member is read before the null check, so a null filterMember throws
			// here instead of returning.
			Member ssasMember = filterMember.Member as Member;
			int treeOp = (int)TreeOpValue.TreeOpChildren;
			if (ssasMember == null)
			{
				return;
			}

			Dictionary<string, object> restrictions = new Dictionary<string, object>();
			restrictions.Add(XmlaDataProvider.TreeOpStringConstant, treeOp);
			restrictions.Add(XmlaDataProvider.MemberUniqueNameStringConstant, ssasMember.UniqueName);
			// The filter member itself, not its inner Member, is the user state; the members
			// handler then resolves it through its IFilterMember branch.
			LoadMembersAsyncImpl(cube, filterMember, restrictions);
		}

		/// <summary>
		/// Loads member children
		/// </summary>
		/// <param name="cube">The cube in which the members are to be loaded</param>
		/// <param name="member"> Member which the members are to be loaded</param>
		public override void LoadMembersAsync(ICube cube, IMember member)
		{
			Member ssasMember = member as Member;
			if (ssasMember == null)
			{
				return;
			}

			Dictionary<string, object> restrictions = new Dictionary<string, object>();
			// TREE_OP set to children asks the server for the direct children of the member named
			// in the MEMBER_UNIQUE_NAME restriction.
			restrictions.Add(XmlaDataProvider.TreeOpStringConstant, (int)TreeOpValue.TreeOpChildren);
			restrictions.Add(XmlaDataProvider.MemberUniqueNameStringConstant, ssasMember.UniqueName);
			LoadMembersAsyncImpl(cube, ssasMember, restrictions);
		}

		/// <summary>
		/// Loads filter member search list asynchronously.
		/// </summary>
		/// <param name="cube">The cube in which the members are to be loaded</param>
		/// <param name="filterViewModel"> The view model of the filter that has member that is being searched.</param>
		/// <param name="memberUniqueName"> The search string.</param>
		/// <param name="treeOpValue"> This is a bit value that specifies which members are included in the rowset that is returned. 
		/// You can supply multiple values by using the OR operator. 
		/// For example, you can supply MDTREEOP_CHILDREN | MDTREEOP_SIBLINGS to get together the children and siblings.
		/// If no value is specified, the default is MDTREEOP_SELF.
		/// </param>
		/// <param name="action"> The method to call after the search results are loaded.</param>
		public override void LoadMembers(ICube cube, IFilterViewModel filterViewModel, string memberUniqueName, int treeOpValue, Action<IFilterViewModel, PrefilteredMemberInfo> action)
		{
			// Unlike the other loaders, this one reports its result through the action callback
			// instead of a DataProviderBase event.
			Cube ssasCube = cube as Cube;
			if (ssasCube == null)
			{
				return;
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			// The handler is a closure, so it reads memberUniqueName and action from this call,
			// while the filter view model comes back through the user state.
			webClient.RequestCompleted += (sender, args) =>
				{
					var userState = args.UserState as IFilterViewModel;
					// A failed search has no result and is taken as one that returned no rows.
					var rows = args.Error != null ? Enumerable.Empty<string>() :
						from c in args.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant)) select
						StringOrNull(c.Element(XName.Get(MemberUniqueNameStringConstant, RowsetNamespaceStringConstant)));

					// The searched member is the root of a chain that the loop extends upward:
					// each returned row becomes the Parent of the previous node.
					var prefilteredMemberInfo = new PrefilteredMemberInfo() { UniqueName = memberUniqueName, IsSelected = true, Parent = null };
					PrefilteredMemberInfo child;
					// For rows A then B, A gets Child = root and root.Parent = A, then B gets
					// Child = A and A.Parent = B; the chain ends at B, and B.Parent stays null.
					foreach (string r in rows)
					{
						child = new PrefilteredMemberInfo() { UniqueName = r, IsSelected = false, Child = prefilteredMemberInfo };
						child.Parent = null;
						prefilteredMemberInfo.Parent = child;
						prefilteredMemberInfo = child;
					}

					// The action receives the last row's node, or the root alone when the request
					// failed or returned no rows, and can walk Child links down to the searched
					// member.
					action(userState, prefilteredMemberInfo);

				};
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaMembersStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, ssasCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, ssasCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, cube.Name);
			// The caller's treeOpValue goes to the server unchanged, so a combined bit value
			// returns several member relationships in one rowset.
			methodDiscover.Restrictions.Add(XmlaDataProvider.TreeOpStringConstant, treeOpValue);
			methodDiscover.Restrictions.Add(XmlaDataProvider.MemberUniqueNameStringConstant, memberUniqueName);
			webClient.RequestAsync(methodDiscover, filterViewModel);
		}
		#endregion // Public Methods

		#region Internal Methods

		/// <summary>
		/// Creates cube query based on specified report layout items.
		/// </summary>
		/// <param name="filterItems">The item list choosed for filtering.</param>
		/// <param name="rowItems">The item list choosed for displaying in rows</param>
		/// <param name="columnItems">The item list choosed for displaying in columns</param>
		/// <param name="measures">The measure list choosed for displaying in values</param>
		/// <param name="cube">The cube from wich the query together with values will be submitted.</param>
		/// <returns>An object representing the query</returns>
		internal static IQuery CreateQuery(
			List<IAreaItemViewModel> filterItems,
			List<IAreaItemViewModel> rowItems,
			List<IAreaItemViewModel> columnItems,
			List<IAreaItemViewModel> measures,
			ICube cube)
		{
			// Rows take the row area items and columns the column area items; each call gets the
			// measures so that a list of several measures can become a set on its axis, while a
			// single measure goes to the slicer. Any axis with no query sets is null.
			return new Query(
				GetQueryAxis(rowItems, measures),
				GetQueryAxis(columnItems, measures),
				GetSlicerAxis(measures, filterItems),
				cube);
		}

		/// <summary>
		/// Exposes the protected static base method to other types in the assembly and to the
		/// member handler below.
		/// </summary>
		internal static void AddMember(Member parentMember, IMember member)
		{
			DataProviderBase.AddMember(parentMember, member);
		}

		/// <summary>
		/// Exposes the protected static base setter for the total flag to other types in the
		/// assembly.
		/// </summary>
		internal static void SetMemberTotal(Member member, bool isTotal)
		{
			DataProviderBase.SetMemberIsTotal(member, isTotal);
		}

		#endregion // Internal Methods

		#region Protected Methods

		/// <summary>
		/// Adds the indicator straight to the cube's collection without checking it for null or for
		/// duplicates.
		/// </summary>
		protected static void AddKeyPerformanceIndicator(Cube cube, KeyPerformanceIndicator keyPerformanceIndicator)
		{
			cube.KeyPerformanceIndicatorsCollection.Add(keyPerformanceIndicator);
		}

		/// <summary>
		/// Adds the database straight to the schema's collection; the schema handler calls it once
		/// for each catalog row.
		/// </summary>
		protected static void AddDatabase(OlapSchema schema, Infragistics.Olap.Data.Xmla.IDatabase database)
		{
			schema.DatabasesCollection.Add(database);
		}

		#endregion // Protected Methods

		#region Private Methods

		/// <summary>
		/// A missing column gives null, not an exception, which matters because the explicit string
		/// conversion is only applied to an element that exists.
		/// </summary>
		private static string StringOrNull(XElement element)
		{
			return element != null ? (string)element : null;
		}

		/// <summary>
		/// A missing column gives the default; a present one is parsed by the XElement DateTime
		/// conversion, which throws on text that is not an XML date.
		/// </summary>
		private static DateTime DateTimeOrDeafult(XElement element, DateTime defaultDateTime)
		{
			return element != null ? (DateTime)element : defaultDateTime;
		}

		/// <summary>
		/// A missing column gives 0; a present one with text that is not an integer makes the
		/// conversion throw.
		/// </summary>
		private static int IntValue(XElement element)
		{
			return element != null ? (int)element : 0;
		}

		/// <summary>
		/// A missing column gives the decimal text of the default, such as "5" for 5, so Enum.Parse
		/// can read either a name or a number.
		/// </summary>
		private static string EnumValue(XElement element, int enumDefault)
		{
			return element != null ? (string)element : enumDefault.ToString();
		}

		/// <summary>
		/// Builds top-level members for a row or column axis: a member is added when it is selected
		/// or partly selected (IsSelected null); an unselected top-level node and its whole subtree
		/// are left out.
		/// </summary>
		private static void FillMembers(ICollection<IMember> exceptMembers, ICollection<IMember> members, IEnumerable<IFilterMember> filterMembers)
		{
			foreach (var filterMember in filterMembers)
			{
				Member member;
				// A null IsSelected marks a partly selected node, so it is included and its
				// children are always examined.
				if (filterMember.IsSelected == true
				    ||
				    !filterMember.IsSelected.HasValue)
				{
					member = new Member(
						filterMember.Member.Name,
						filterMember.Member.UniqueName,
						filterMember.Member.Caption,
						filterMember.Member.ParentUniqueName,
						filterMember.Member.LevelName,
						filterMember.Member.LevelDepth,
						filterMember.Member.ParentLevel,
						filterMember.Member.ChildCount,
						filterMember.Member.DrilledDown,
						filterMember.Member.ParentSameAsPrevious,
						filterMember.Member.IsTotal
						);
					members.Add(member);
					// A fully selected node that is not expanded stands for itself and all its
					// descendants, so its children are not walked.
					if (filterMember.IsExpanded == false && filterMember.IsSelected.HasValue)
					{
						continue;
					}
					if (filterMember.FilterMembers != null)
					{
						// Calls the overload that takes a parent Member, which links the children
						// under this member and collects unselected ones as exceptions.
						FillMembers(exceptMembers, member, filterMember.FilterMembers);
					}
				}
			}
		}

		/// <summary>
		/// Flattens every explicitly selected member of the tree into one list for the slicer;
		/// partly selected and unselected nodes are not added, but their children are still
		/// examined.
		/// </summary>
		private static void FillMembersSelected(ICollection<IMember> members, IEnumerable<IFilterMember> filterMembers)
		{
			foreach (var filterMember in filterMembers)
			{
				Member member;
				// The three checks together amount to IsSelected == true, since HasValue is
				// already true once the value is not null.
				if (null != filterMember.IsSelected
				    &&
				    ((bool)filterMember.IsSelected
				     &&
				     filterMember.IsSelected.HasValue))
				{
					member = new Member(
						filterMember.Member.Name,
						filterMember.Member.UniqueName,
						filterMember.Member.Caption,
						filterMember.Member.ParentUniqueName,
						filterMember.Member.LevelName,
						filterMember.Member.LevelDepth,
						filterMember.Member.ParentLevel,
						filterMember.Member.ChildCount,
						filterMember.Member.DrilledDown,
						filterMember.Member.ParentSameAsPrevious,
						filterMember.Member.IsTotal
						);
					members.Add(member);
				}
				// Recursion happens whatever the node's own state, so a selected descendant under
				// an unselected parent is still included.
				if (filterMember.FilterMembers != null)
				{
					FillMembersSelected(members, filterMember.FilterMembers);
				}
			}
		}

		/// <summary>
		/// Walks the children of an included member: included children are linked under
		/// parentMember, and unselected ones go to exceptMembers so the query can exclude them.
		/// </summary>
		private static void FillMembers(ICollection<IMember> exceptMembers, Member parentMember, IEnumerable<IFilterMember> filterMembers)
		{
			Member member;
			foreach (var filterMember in filterMembers)
			{
				// A copy is built for every child, whatever its state, because it is needed either
				// as a child of parentMember or as an exception.
				member = new Member(
					filterMember.Member.Name,
					filterMember.Member.UniqueName,
					filterMember.Member.Caption,
					filterMember.Member.ParentUniqueName,
					filterMember.Member.LevelName,
					filterMember.Member.LevelDepth,
					filterMember.Member.ParentLevel,
					filterMember.Member.ChildCount,
					filterMember.Member.DrilledDown,
					filterMember.Member.ParentSameAsPrevious,
					filterMember.Member.IsTotal
					);
				if (filterMember.IsSelected == true
				    ||
				    !filterMember.IsSelected.HasValue)
				{
					// A selected child is walked only when it is expanded; a partly selected child
					// is always walked, since some of its descendants are selected and others are
					// not.
					if (filterMember.FilterMembers != null && (filterMember.IsExpanded || !filterMember.IsSelected.HasValue))
					{
						FillMembers(exceptMembers, member, filterMember.FilterMembers);
					}
					// The child is linked after its own subtree is built, so its children are
					// already attached when it joins parentMember.
					AddMember(parentMember, member);
				}
				else
				{
					// An explicitly unselected child is not linked; collected here, it becomes
					// part of the except set of this axis's query set.
					exceptMembers.Add(member);
				}
			}
		}

		/// <summary>
		/// Gets axis that conatains tuple for filtering purpose
		/// </summary>
		/// <param name="measures">The measures that are choosed for displaying.</param>
		/// <param name="filterItems">The filter items that are choosed to form filter condition.</param>
		/// <returns>The axis for filtering purpose</returns>
		private static IQueryAxis GetSlicerAxis(ICollection<IAreaItemViewModel> measures, ICollection<IAreaItemViewModel> filterItems)
		{
			// Builds the slicer axis from filter items and from the measure when exactly one is
			// chosen; it returns null when neither gives a query set, for example no filter has a
			// selected member and there are zero or several measures.
			if (measures.Count > 0 || filterItems.Count > 0)
			{
				var querySets = new List<IQuerySet>();
				if (filterItems.Count() > 0)
				{
					// The foreach casts each item to IFilterViewModel, so a filter item of any
					// other type throws an InvalidCastException.
					foreach (IFilterViewModel filterItem in filterItems)
					{
						var tuples = new List<ITuple>();

						var members = new List<IMember>();
						if (filterItem.FilterMembers != null)
						{
							// A filter with no FilterMembers contributes nothing and so leaves its
							// hierarchy unrestricted in the slicer.
							FillMembersSelected(members, filterItem.FilterMembers);
						}

						//if members is null or empty, don't add it to tuple. It means that all members of
						//the hierarchy are selected
						if (members.Count > 0)
						{
							Tuple tuple = new Tuple(new OlapElementCollection<IMember>(members));
							tuples.Add(tuple);
						}

						if (tuples.Count > 0)
						{
							// Slicer sets carry no exception members: only explicitly selected
							// members restrict the slice.
							QueryMemberSet querySet = new QueryMemberSet(
								new System.Collections.ObjectModel.ReadOnlyCollection<ITuple>(tuples),
								null,
								filterItem.ParentInFront);
							querySets.Add(querySet);
						}
					}
				}

				// With exactly one measure the measure goes to the slicer; with more, GetQueryAxis
				// puts the measure list on the row or column axis instead.
				if (measures.Count == 1)
				{
					foreach (IMeasureViewModel measureViewModel in measures)
					{
						var tuples = new List<ITuple>();
						var members = new List<IMember>();
						// Only the unique name is set, since a member in a query tuple is
						// identified by its unique name.
						Member member = new Member(null, measureViewModel.Measure.UniqueName, null, null, null, 0, null, 0);
						members.Add(member);
						Tuple tuple = new Tuple(new OlapElementCollection<IMember>(members));
						tuples.Add(tuple);
						QueryMemberSet querySet = new QueryMemberSet(
							new System.Collections.ObjectModel.ReadOnlyCollection<ITuple>(tuples),
							null,
							true);
						querySets.Add(querySet);
					}
				}

				//if tuples is not null && not empty array to query axis
				if (querySets.Count > 0)
				{
					return new QueryAxis(new System.Collections.ObjectModel.ReadOnlyCollection<IQuerySet>(querySets), null);
				}
			}
			// Reached both when both lists are empty and when nothing in them produced a query
			// set.
			return null;
		}

		/// <summary>
		/// Builds a row or column axis with one query set for each filter area item and, when more
		/// than one measure is chosen, one measure set for the measure list item; it returns null
		/// when no set was produced.
		/// </summary>
		private static IQueryAxis GetQueryAxis(ICollection<IAreaItemViewModel> items, ICollection<IAreaItemViewModel> measures)
		{
			System.Collections.Generic.List<IQuerySet> querySets = new List<IQuerySet>();

			if (items.Count > 0)
			{
				foreach (IAreaItemViewModel areaItem in items)
				{
					var tuples = new List<ITuple>();
					var members = new List<IMember>();
					var exceptMembers = new List<IMember>();
					IFilterViewModel filterViewModel = areaItem as IFilterViewModel;
					if (filterViewModel != null)
					{
						if (filterViewModel.FilterMembers != null)
						{
							// Fills members with the included top-level members (with their
							// children linked) and exceptMembers with the explicitly unselected
							// children.
							FillMembers(exceptMembers, members, filterViewModel.FilterMembers);
						}
						else
						{
							// When no member tree has been loaded the axis uses the hierarchy's
							// default member at its first level, so the hierarchy still appears;
							// for example a hierarchy whose default is its All member puts that
							// member on the axis.
							Member member = new Member(
								null, // just a fake name
								filterViewModel.Hierarchy.DefaultMember,
								null, // no caption - it's not needed
								null, // no parent - it's not needed
								filterViewModel.Hierarchy.Levels[0].UniqueName,
								0,
								filterViewModel.Hierarchy.Levels[0],
								0
								);
							members.Add(member);
						}

						//if members is null or empty, don't add it to tuple. It means that all members of
						//the hierarchy are selected
						if (members.Count > 0)
						{
							Tuple tuple = new Tuple(new OlapElementCollection<IMember>(members));
							tuples.Add(tuple);
						}

						if (tuples.Count > 0)
						{
							// The excluded members travel with the set so the query can drop them
							// from the included members' descendants.
							QueryMemberSet querySet = new QueryMemberSet(
								new System.Collections.ObjectModel.ReadOnlyCollection<ITuple>(tuples),
								new OlapElementCollection<IMember>(exceptMembers),
								filterViewModel.ParentInFront);
							querySets.Add(querySet);
						}
					}
					else if (measures.Count > 1)
					{
						// An area item that is neither a filter nor a measure list adds no set.
						IMeasureListViewModel measureListViewModel = areaItem as IMeasureListViewModel;
						if (measureListViewModel != null)
						{
							querySets.Add(new QueryMeasureSet(measureListViewModel.Measures));
						}
					}
				}

				//if tuples is not null && not empty array to query axis
				if (querySets.Count > 0)
				{
					return new QueryAxis(new System.Collections.ObjectModel.ReadOnlyCollection<IQuerySet>(querySets), null);
				}
			}
			return null;
		}

		/// <summary>
		/// Common sender for the three member loaders: the caller's restrictions (level name, or
		/// tree operation plus member name) are added after the catalog and cube restrictions, and
		/// userState tells the handler where to put the members.
		/// </summary>
		private void LoadMembersAsyncImpl(ICube cube, object userState, IDictionary<string, object> restrictions)
		{
			Cube ssasCube = cube as Cube;
			if (userState == null || ssasCube == null)
			{
				return;
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			webClient.RequestCompleted += XmlaServiceDiscoverMembersCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaMembersStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, ssasCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, ssasCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, cube.Name);
			// A restriction key already present, such as CATALOG_NAME, would be added a second
			// time, so callers pass only the keys not set above.
			foreach (KeyValuePair<string, object> kvp in restrictions)
			{
				methodDiscover.Restrictions.Add(kvp.Key, kvp.Value);
			}
			webClient.RequestAsync(methodDiscover, userState);
		}

		private void XmlaServiceDiscoverSchemaCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			// A failed request still raises the completed event, with the empty schema and the
			// error.
			OlapSchema schema = e.UserState as OlapSchema;
			if (e.Error == null)
			{
				DiscoverResponseResult drr = e.Result;
				if (drr != null)
				{
					// The catalog name fills the first three constructor arguments, so each
					// database's name, unique name and caption are the same text.
					var rows =
						from c in drr.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
						select
							new Database(
							StringOrNull(c.Element(XName.Get(CatalogNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(CatalogNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(CatalogNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant)))
							);
					foreach (var row in rows)
					{
						AddDatabase(schema, row);
					}
				}
			}
			// The event is raised after all rows are added, so listeners see the full catalog
			// list.
			base.OnLoadSchemaCompleted(new LoadSchemaCompletedEventArgs(schema, e.Error, e.Cancelled, e.UserState));
		}

		private void XmlaServiceDiscoverCubesCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			// The schema comes from the user state, so rows are added to the schema object sent
			// with the request.
			OlapSchema schema = e.UserState as OlapSchema;

			if (schema != null && e.Error == null)
			{
				DiscoverResponseResult drr = e.Result;
				if (drr != null)
				{
					// CUBE_TYPE text equal to "CUBE" maps to CubeType.Cube and "DIMENSION" to
					// CubeType.Dimension; any other value or a missing column gives
					// CubeType.Unknown, and missing update times give DateTime.MinValue.
					var rows =
						from c in drr.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
						select
							new Cube(
							StringOrNull(c.Element(XName.Get(CubeNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(CubeCaptionStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(CubeTypeStringConstant, RowsetNamespaceStringConstant))) == CubeStringConstant
								? CubeType.Cube
								: (string)c.Element(XName.Get(CubeTypeStringConstant, RowsetNamespaceStringConstant)) == DimensionStringConstant
									? CubeType.Dimension
									: CubeType.Unknown,
							StringOrNull(c.Element(XName.Get(CatalogNameStringConstant, RowsetNamespaceStringConstant))),
							DateTimeOrDeafult(c.Element(XName.Get(LastDataUpdateStringConstant, RowsetNamespaceStringConstant)), DateTime.MinValue),
							DateTimeOrDeafult(c.Element(XName.Get(LastSchemaUpdateStringConstant, RowsetNamespaceStringConstant)), DateTime.MinValue)
							);

					// The query is deferred, so Cube objects are built during the foreach after
					// the schema's cubes are cleared, and a reload replaces the list instead of
					// appending to it.
					DataProviderBase.ClearCubes(schema);
					foreach (var row in rows)
					{
						DataProviderBase.AddCube(schema, row);
					}
				}
			}
			// Raised even when the schema is null or the request failed, with the error passed on.
			base.OnLoadCubesCompleted(new LoadCubesCompletedEventArgs(schema, e.Error, e.Cancelled, e.UserState));
		}

		private void XmlaServiceDiscoverMeasuresCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			if (e.Error == null)
			{
				DiscoverResponseResult drr = e.Result;
				// Results are added to the cube passed as user state when the request was sent.
				Cube cube = e.UserState as Cube;
				if (cube == null)
				{
					return;
				}
				// MEASURE_AGGREGATOR is parsed ignoring case; Enum.Parse throws when the column is
				// missing (null) or its text matches no MeasureAggregator name or number.
				var rows =
					from c in drr.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
					select
						new Measure(
						StringOrNull(c.Element(XName.Get(MeasureNameStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(MeasureUniqueNameStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(MeasureCaptionStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DefaultFormatStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(MeasureGroupNameStringConstant, RowsetNamespaceStringConstant))),
						(MeasureAggregator)Enum.Parse(typeof(MeasureAggregator), StringOrNull(c.Element(XName.Get(MeasureAggregatorStringConstant, RowsetNamespaceStringConstant))), true)
						);

				foreach (var row in rows)
				{
					DataProviderBase.AddMeasure(cube, row);
				}
			}
			// Measures are appended to the cube without clearing, so loading the same cube twice
			// adds the rows again.
			base.OnLoadMeasuresCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
		}

		private void XmlaServiceDiscoverDimensionsCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			// An error ends the chain here and is reported through the dimensions-completed event,
			// so no hierarchy or level request is sent.
			if (e.Error != null)
			{
				base.OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
				return;
			}

			Cube dimensionsCube = e.UserState as Cube;
			if (dimensionsCube == null)
			{
				return;
			}

			// DIMENSION_TYPE is converted straight to int, so each row must carry it as an
			// integer; the number is cast to DimensionType.
			var rows =
				from c in e.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
				select
				new Dimension(
						StringOrNull(c.Element(XName.Get(DimensionNameStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DimensionUniqueNameStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DimensionCaptionStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant))),
						(DimensionType)(int)c.Element(XName.Get(DimensionTypeStringConstant, RowsetNamespaceStringConstant))
					);
			foreach (var row in rows)
			{
				// The measures dimension is left out; hierarchy and level rows that refer to it
				// then find no dimension and are skipped as well.
				if (row.DimensionType != DimensionType.Measure)
				{
					DataProviderBase.AddDimension(dimensionsCube, row);
				}
			}
			// Loading dimensions is a chain of three requests: dimensions, then hierarchies, then
			// levels. Hierarchy rows look up their dimension by unique name, and level rows look
			// up their hierarchy, so each step must finish adding its objects before the next
			// request is sent. The dimensions-completed event is raised from the levels handler,
			// or with the error from the step that failed.
			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			webClient.RequestCompleted += XmlaServiceDiscoverHierarchiesCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaHierarchiesStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, dimensionsCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, dimensionsCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, dimensionsCube.Name);
			webClient.RequestAsync(methodDiscover, dimensionsCube);
		}

		private void XmlaServiceDiscoverMeasureGroupDimensionsCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			// State stays null on error, so listeners get either the cube's measure groups or
			// nothing.
			object state = null;
			if (e.Error == null)
			{
				Cube cube = e.UserState as Cube;
				if (cube == null)
				{
					return;
				}

				var rows =
					from c in e.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
					select
					new
					{
						DimensionUniqueName = StringOrNull(c.Element(XName.Get(DimensionUniqueNameStringConstant, RowsetNamespaceStringConstant))),
						MeasureGroupName = StringOrNull(c.Element(XName.Get(MeasureGroupNameStringConstant, RowsetNamespaceStringConstant))),
					};
				foreach (var row in rows)
				{
					// Each pair links a dimension unique name to the named measure group in the
					// cube.
					DataProviderBase.AddMeasureGroupDimensions(cube, row.MeasureGroupName, row.DimensionUniqueName);
				}
				state = cube.MeasureGroups;
			}
			base.OnLoadMeasureGroupDimensionsCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, state));
		}

		private void XmlaServiceDiscoverMeasureGroupsCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			object state = null;
			if (e.Error == null)
			{
				Cube cube = e.UserState as Cube;
				if (cube == null)
				{
					return;
				}

				var rows =
					from c in e.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
					select
						new MeasureGroup(
							StringOrNull(c.Element(XName.Get(MeasureGroupNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(MeasureGroupCaptionStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant)))
						);
				// Count() runs the deferred query once and the foreach runs it again, so the
				// MeasureGroup objects added are the ones built by the second pass.
				if (rows.Count() > 0)
				{
					// The shared all-measure-groups entry is put first, and only when the cube has
					// at least one measure group.
					DataProviderBase.AddMeasureGroup(cube, MeasureGroup.AllMeasureGroup);
				}
				foreach (var row in rows)
				{
					DataProviderBase.AddMeasureGroup(cube, row);
				}
				// The measure group collection, not the cube, is the completed event's user state.
				state = cube.MeasureGroups;
			}
			base.OnLoadMeasureGroupsCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, state));
		}

		private void XmlaServiceDiscoverHierarchiesCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			// Second step of the dimension chain; an error here ends the chain and is reported as
			// a dimensions load error.
			if (e.Error != null)
			{
				base.OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
				return;
			}

			Cube dimensionsCube = e.UserState as Cube;
			if (dimensionsCube == null)
			{
				return;
			}

			// Each hierarchy's parent is looked up among the dimensions added in the previous step
			// by DIMENSION_UNIQUE_NAME; a missing HIERARCHY_ORIGIN is read as
			// HierarchyOrigin.User.
			var rows =
				from c in e.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
				select
				new Hierarchy(
						StringOrNull(c.Element(XName.Get(HierarchyNameStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(HierarchyUniqueNameStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(HierarchyCaptionStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(DefaultMemberStringConstant, RowsetNamespaceStringConstant))),
						StringOrNull(c.Element(XName.Get(AllMemberStringConstant, RowsetNamespaceStringConstant))),
						dimensionsCube.Dimensions[StringOrNull(c.Element(XName.Get(DimensionUniqueNameStringConstant, RowsetNamespaceStringConstant)))],
						StringOrNull(c.Element(XName.Get(HierarchyDisplayFolderStringConstant, RowsetNamespaceStringConstant))),
						(HierarchyOrigin)Enum.Parse(typeof(HierarchyOrigin), EnumValue(c.Element(XName.Get(HierarchyOriginStringConstant, RowsetNamespaceStringConstant)), (int)HierarchyOrigin.User), true)
					);
			foreach (var row in rows)
			{
				// A hierarchy whose dimension was not found, such as one of the skipped measures
				// dimension, is not added.
				if (row.ParentDimension != null)
				{
					DataProviderBase.AddHierarchy(row.ParentDimension as Dimension, row);
				}
			}

			XmlaSoapWebClient<DiscoverResponseResult> webClient = this._xmlaConnection.GetXmlaSoapWebClient<DiscoverResponseResult>();
			webClient.RequestCompleted += XmlaServiceDiscoverLevelsCompleted;
			XmlaSoapMethodDiscover methodDiscover = new XmlaSoapMethodDiscover(XmlaDataProvider.SchemaLevelsStringConstant);
			methodDiscover.Properties.Add(XmlaDataProvider.CatalogPropertyNameStringConstant, dimensionsCube.CatalogName);
			if (!string.IsNullOrEmpty(this.DataSourceInfo))
			{
				methodDiscover.Properties.Add("DataSourceInfo", this.DataSourceInfo);
			}

			methodDiscover.Restrictions.Add(XmlaDataProvider.CatalogNameStringConstant, dimensionsCube.CatalogName);
			methodDiscover.Restrictions.Add(XmlaDataProvider.CubeNameStringConstant, dimensionsCube.Name);
			webClient.RequestAsync(methodDiscover, dimensionsCube);
		}

		private void XmlaServiceDiscoverLevelsCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			if (e.Error == null)
			{
				// Final step of the dimension chain; levels are attached to hierarchies found
				// through their dimension.
				Cube dimensionsCube = e.UserState as Cube;
				if (dimensionsCube == null)
				{
					return;
				}
				// LEVEL_NUMBER must be present, since it is converted straight to int; the parent
				// hierarchy is null when the dimension is not found, and is otherwise looked up in
				// that dimension by HIERARCHY_UNIQUE_NAME.
				var rows =
					from c in e.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
					select
						new Level(
							StringOrNull(c.Element(XName.Get(LevelNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(LevelCaptionStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(LevelUniqueNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(DescriptionStringConstant, RowsetNamespaceStringConstant))),
							(int)c.Element(XName.Get(LevelNumberStringConstant, RowsetNamespaceStringConstant)),
							dimensionsCube.Dimensions[StringOrNull(c.Element(XName.Get(DimensionUniqueNameStringConstant, RowsetNamespaceStringConstant)))] == null
								? null
								: dimensionsCube.Dimensions[StringOrNull(c.Element(XName.Get(DimensionUniqueNameStringConstant, RowsetNamespaceStringConstant)))].
									Hierarchies[StringOrNull(c.Element(XName.Get(HierarchyUniqueNameStringConstant, RowsetNamespaceStringConstant)))]
						);
				foreach (var row in rows)
				{
					// Levels whose hierarchy could not be found are dropped.
					if (row.ParentHierarchy != null)
					{
						DataProviderBase.AddLevel(row.ParentHierarchy as Hierarchy, row);
					}
				}
			}
			// This is where the last step of the dimensions load reports completion, and it fires after
			// dimensions, hierarchies and levels have all been added to the cube.
			base.OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
		}

		private void XmlaServiceDiscoverMembersCompleted(object sender, RequestCompletedEventArgs<DiscoverResponseResult> e)
		{
			if (e.Error == null)
			{
				// The user state is a Level from the level loader, a Member from the member
				// loader, or an IFilterMember from the filter loader; any other state, or a filter
				// member without an XMLA Member, ends the handler.
				Level levelToFill = e.UserState as Level;
				Member parentMember = null;
				if (levelToFill == null)
				{
					parentMember = e.UserState as Member;
					if (parentMember == null)
					{
						IFilterMember filterMember = e.UserState as IFilterMember;
						if (filterMember == null)
						{
							return;
						}
						parentMember = filterMember.Member as Member;
						if (parentMember == null)
						{
							return;
						}
					}
				}

				// Members loaded under a level get that level; children of a member get the next
				// level of the parent's hierarchy, so a parent at depth 1 gives its children
				// Levels[2].
				var members =
					from c in e.Result.Return.Elements(XName.Get(RowStringConstant, RowsetNamespaceStringConstant))
					select
						new Member(
							StringOrNull(c.Element(XName.Get(MemberNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(MemberUniqueNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(MemberCaptionStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(ParentUniqueNameStringConstant, RowsetNamespaceStringConstant))),
							StringOrNull(c.Element(XName.Get(LevelUniqueNameStringConstant, RowsetNamespaceStringConstant))),
							IntValue(c.Element(XName.Get(LevelNumberStringConstant, RowsetNamespaceStringConstant))),
							levelToFill != null ? levelToFill : parentMember.ParentLevel.ParentHierarchy.Levels[parentMember.ParentLevel.Depth + 1],
							IntValue(c.Element(XName.Get(ChildrenCardinalityStringConstant, RowsetNamespaceStringConstant)))
						);
				// The deferred query builds members only during the foreach, after the old
				// children are cleared, so a reload replaces them.
				if (levelToFill != null)
				{
					DataProviderBase.ClearMemberChildren(levelToFill);
				}
				else
				{
					DataProviderBase.ClearMemberChildren(parentMember);
				}
				foreach (var member in members)
				{
					if (levelToFill != null)
					{
						DataProviderBase.AddMember(levelToFill, member);
					}
					else
					{
						XmlaDataProvider.AddMember(parentMember, member);
					}
				}
			}
			// Raised with the original user state (level, member or filter member) so listeners
			// can tell which request finished.
			base.OnLoadMembersCompleted(new AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
		}

		#endregion // Private Methods
	}
}
