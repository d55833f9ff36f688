/*
 * Feeds schema metadata and members to the OLAP library by forwarding each load request to a
 * remote service client and translating the reply into library objects. Each Load method creates a
 * fresh client, subscribes its completion handler and starts the call with the connection string
 * from the AdomdConnection's settings. Each handler first releases the client through
 * CloseService, which AdomdCommand also uses. It builds objects only when there is no error and no
 * cancellation, and always raises the matching completed event. Schema and cube loads return a new
 * OlapSchema, while the other loads add to the cube, level or member passed in.
 */
using System;
using System.ComponentModel;
using System.ServiceModel;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;
using Infragistics.Olap.Xmla;
using Cube = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Cube;
using Dimension = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Dimension;
using Level = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Level;
using Measure = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Measure;
using Member = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Member;
using Hierarchy = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Hierarchy;
using OlapSchema = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.OlapSchema;

namespace CustomDataProvider
{
	public class AdomdDataProvider : XmlaDataProvider
	{
		public AdomdDataProvider(IOlapConnection connection)
			: base(connection)
		{
			// The connection must be an AdomdConnection; any other type leaves the field null, and
			// ConnectionSettings then throws NullReferenceException.
			_connection = connection as AdomdConnection;
		}

		AdomdConnection _connection;

		#region Overrides of XmlaDataProvider

		public override IConnectionSettings ConnectionSettings
		{
			get { return _connection.ConnectionSettings; }
		}

		protected string ConnectionString
		{
			// Yields null when the settings are not AdomdConnectionSettings, and that null is sent
			// with every service call.
			get
			{
				var settings = ConnectionSettings as AdomdConnectionSettings;

				if (settings != null)
					return settings.ConnectionString;

				return null;
			}
		}

		public override void LoadSchemaAsync()
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.LoadSchemaCompleted += (s, args) =>
			{
				CloseService(service);

				OlapSchema schema = new OlapSchema();

				if (args.Error == null && !args.Cancelled)
				{
					// The reply is a single name, used for all four Database values.
					string name = args.Result;

					AddDatabase(schema, new Database(name, name, name, name));
				}

				OnLoadSchemaCompleted(new LoadSchemaCompletedEventArgs(schema, args.Error, args.Cancelled, schema));
			};

			service.LoadSchemaAsync(ConnectionString);
		}

		public override void LoadCubesAsync(string catalogName)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.LoadCubesCompleted += (s, args) =>
			{
				CloseService(service);

				OlapSchema schema = new OlapSchema();

				if (args.Error == null && !args.Cancelled)
				{
					foreach (AnalysisAccess.AdomdCube adomdCube in args.Result)
					{
						// Only entries whose CubeType is exactly "Cube" are kept; the comparison
						// is case-sensitive and other types are skipped. LastDataUpdate fills both
						// date arguments.
						if (adomdCube.CubeType == "Cube")
						{
							AddCube(schema, new Cube(adomdCube.CubeName, adomdCube.Caption, adomdCube.Description, CubeType.Cube, adomdCube.CatalogName,
								adomdCube.LastDataUpdate, adomdCube.LastDataUpdate));
						}
					}
				}

				OnLoadCubesCompleted(new LoadCubesCompletedEventArgs(schema, args.Error, args.Cancelled, schema));
			};

			service.LoadCubesAsync(ConnectionString);
		}

		public override void LoadDimensionsAsync(ICube cube)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.LoadDimensionsCompleted += (s, args) =>
			{
				CloseService(service);

				if (args.Error == null && !args.Cancelled)
				{
					foreach (AnalysisAccess.AdomdDimension dimensionData in args.Result)
					{
						// The type name is parsed case-insensitively. A name with no matching
						// DimensionType makes Enum.Parse throw inside the handler, before the
						// completed event is raised.
						DimensionType type = (DimensionType)Enum.Parse(typeof(DimensionType), dimensionData.DimensionType.ToString(), true);
						Dimension dimension = new Dimension(dimensionData.Name, dimensionData.UniqueName, dimensionData.Caption, dimensionData.Description, type);

						foreach (AnalysisAccess.AdomdHierarchy hierarchyData in dimensionData.Hierarchies)
						{
							// Every hierarchy is marked as an attribute hierarchy, and
							// DefaultMember fills two arguments.
							var hier = new Hierarchy(hierarchyData.Name, hierarchyData.UniqueName, hierarchyData.Caption, hierarchyData.Description, 
								hierarchyData.DefaultMember, hierarchyData.DefaultMember, dimension, string.Empty, HierarchyOrigin.AttributeHierarchy);
							foreach (AnalysisAccess.AdomdLevel levelData in hierarchyData.Levels)
							{
								Level level = new Level(levelData.Name, levelData.Caption, levelData.UniqueName, levelData.Description, levelData.Number, hier);
								// Levels are attached before their hierarchy joins the dimension,
								// and the dimension is added to the cube last. The cast needs the
								// concrete Cube type.
								DataProviderBase.AddLevel(hier, level);
							}
							DataProviderBase.AddHierarchy(dimension, hier);
						}
						DataProviderBase.AddDimension((Cube)cube, dimension);
					}
				}
				OnLoadDimensionsCompleted(new AsyncCompletedEventArgs(args.Error, args.Cancelled, cube));
			};

			service.LoadDimensionsAsync(ConnectionString, cube.Name);
		}

		public override void LoadMeasuresAsync(ICube cube)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.LoadMeasuresCompleted += (s, args) =>
			{
				CloseService(service);

				if (args.Error == null && !args.Cancelled)
				{
					foreach (AnalysisAccess.AdomdMeasure measureData in args.Result)
					{
						// Parsed case-insensitively. An unknown aggregator name throws before the
						// completed event.
						MeasureAggregator aggregator = (MeasureAggregator)Enum.Parse(typeof(MeasureAggregator), measureData.Aggregator, true);
						DataProviderBase.AddMeasure((Cube)cube, new Measure(measureData.Name, measureData.UniqueName, measureData.Caption, measureData.Description,
							measureData.DefaultFormatString, measureData.MeasureGroupName, aggregator));
					}
				}

				OnLoadMeasuresCompleted(new AsyncCompletedEventArgs(args.Error, args.Cancelled, args.UserState));
			};

			// The cube passed as user state returns as args.UserState, so the completed event
			// carries it.
			service.LoadMeasuresAsync(ConnectionString, cube.Name, cube);
		}

		public override void LoadMembersAsync(ICube cube, IFilterMember filterMember)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();

			service.LoadFilterMemberMembersCompleted += (s, args) =>
			{
				CloseService(service);

				if (args.Error == null && !args.Cancelled)
				{
					Member filterMemberAsLogicalMember = filterMember.Member as Member;

					// Existing children are cleared first, so repeated loads replace the list
					// rather than append to it.
					DataProviderBase.ClearMemberChildren(filterMemberAsLogicalMember);
					foreach (AnalysisAccess.AdomdMember member in args.Result)
					{
						// Each member's level is found by using LevelNumber as an index into the
						// hierarchy's Levels.
						Member m = new Member(member.Name, member.UniqueName, member.Caption, member.ParentUniqueName, member.LevelUniqueName, member.LevelNumber, filterMember.Member.ParentLevel.ParentHierarchy.Levels[member.LevelNumber], member.ChildrenCardinality,
							false, false, false);

						DataProviderBase.AddMember(filterMemberAsLogicalMember, m);
					}
				}

				OnLoadMembersCompleted(new AsyncCompletedEventArgs(args.Error, args.Cancelled, filterMember));
			};

			// Requests members one level below the filter member. A member on a level of depth 2
			// asks for depth 3.
			service.LoadFilterMemberMembersAsync(ConnectionString, cube.Name, filterMember.Member.UniqueName, filterMember.Member.ParentLevel.Depth + 1);
		}

		public override void LoadMembersAsync(ICube cube, ILevel level)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();

			service.LoadLevelMembersCompleted += (s, args) =>
			{
				CloseService(service);

				if (args.Error == null && !args.Cancelled)
				{
					// Clearing first makes a reload replace the level's members.
					DataProviderBase.ClearMemberChildren(level as Level);
					foreach (AnalysisAccess.AdomdMember member in args.Result)
					{
						Member m = new Member(member.Name, member.UniqueName, member.Caption, member.ParentUniqueName, member.LevelUniqueName, member.LevelNumber, level.ParentHierarchy.Levels[member.LevelNumber], member.ChildrenCardinality,
							false, false, false);

						DataProviderBase.AddMember(level as Level, m);
					}
				}

				OnLoadMembersCompleted(new AsyncCompletedEventArgs(args.Error, args.Cancelled, level));
			};

			service.LoadLevelMembersAsync(ConnectionString, cube.Name, level.UniqueName);
		}

		public override void LoadMeasureGroupsAsync(ICube cube)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.LoadMeasureGroupsCompleted += (s, args) =>
			{
				CloseService(service);

				if (args.Error == null && !args.Cancelled)
				{
					// The all-groups entry is added first, and only when at least one group came
					// back; an empty reply adds no groups.
					if (args.Result.Count > 0)
						DataProviderBase.AddMeasureGroup((Cube)cube, MeasureGroup.AllMeasureGroup);

					foreach (var name in args.Result)
					{
						// Each name fills all three MeasureGroup values.
						DataProviderBase.AddMeasureGroup((Cube)cube, new MeasureGroup(name, name, name));
					}
				}

				// The event's state is the cube's MeasureGroups collection, not the cube itself.
				OnLoadMeasureGroupsCompleted(new AsyncCompletedEventArgs(args.Error, args.Cancelled, cube.MeasureGroups));
			};

			service.LoadMeasureGroupsAsync(ConnectionString, cube.Name, cube);
		}

		public override void LoadMeasureGroupDimensionsAsync(ICube cube)
		{
			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.LoadMeasureGroupDimensionsCompleted += (s, args) =>
			{
				CloseService(service);

				if (args.Error == null && !args.Cancelled)
				{
					// Each entry pairs a measure group key with its list of dimensions, and every
					// pair is added separately.
					foreach (var kvp in args.Result)
					{
						foreach (var dimension in kvp.Value)
						{
							DataProviderBase.AddMeasureGroupDimensions((Cube)cube, kvp.Key, dimension);
						}
					}
				}

				OnLoadMeasureGroupDimensionsCompleted(new AsyncCompletedEventArgs(args.Error, args.Cancelled, cube.MeasureGroups));
			};

			
			// The catalog name is read from the concrete Cube, so this cast must succeed.
			service.LoadMeasureGroupDimensionsAsync(ConnectionString, cube.Name, ((Cube)cube).CatalogName);
		}

		#endregion

		#region CloseService

		/// <summary>
		/// Releases a service client whose call has ended, on success and on error alike: a faulted
		/// channel is aborted, since closing it throws; any other is closed.
		/// </summary>
		internal static void CloseService(AnalysisAccess.AdomdConnectorClient service)
		{
			if (service.State == CommunicationState.Faulted)
				service.Abort();
			else
				service.Close();
		}

		#endregion
	}
}
