/*
 * Runs a query through a remote service client without blocking, then turns the returned axis and
 * cell data into the OLAP library's Result. ExecuteCommandAsync builds the command text,
 * subscribes a completion handler and starts the call. The handler picks the column and row axes
 * out of the reply and passes them to GenerateResult. GenerateResult builds one ResultAxis per
 * side with GenerateAxis and fills a rows-by-columns cell grid with FillCellData.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Olap;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008;
using Infragistics.Olap.Xmla;
using Member = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Member;
using Tuple = Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Tuple;

namespace CustomDataProvider
{
	public class AdomdCommand : XmlaCommand
	{
		public AdomdCommand(XmlaConnection connection)
			: base(connection) { }

		public override void ExecuteCommandAsync(IQuery query, XmlaConnection connection)
		{
			string commandText = GenerateCommand(query);

			// A pending cancel returns before any service call, so no completion event is raised
			// for this query.
			if (CancelPending)
				return;

			AnalysisAccess.AdomdConnectorClient service = new AnalysisAccess.AdomdConnectorClient();
			service.ExecuteCommandCompleted += (s, args) =>
			{
				// The client is released first on every outcome, including error and cancellation,
				// before any reply data is read.
				AdomdDataProvider.CloseService(service);

				// On error or cancellation the result stays null, but the completion event still
				// fires with the error and the cancelled flag.
				IResult result = null;

				if (args.Error == null && !args.Cancelled)
				{
					AnalysisAccess.AxisData columnAxis = null;
					if (query.ColumnAxis != null)
						columnAxis = args.Result.Axes[0];

					// With both axes in the query, rows come from Axes[1]; with rows only, they
					// come from Axes[0].
					AnalysisAccess.AxisData rowAxis = null;
					if (query.RowAxis != null)
						rowAxis = args.Result.Axes[(columnAxis == null) ? 0 : 1];

					result = GenerateResult(columnAxis, rowAxis, args.Result.Cells);
				}

				OnExecuteCommandCompleted(new ExecuteCommandCompletedEventArgs(result, args.Error, args.Cancelled, query));
			};

			service.ExecuteCommandAsync(((AdomdConnectionSettings)connection.ConnectionSettings).ConnectionString, commandText);
		}

		/// <summary>
		/// A null axis becomes one tuple holding one empty member with depths {1}, so the cell grid
		/// still gets one row or column on that side.
		/// </summary>
		static ResultAxis GenerateAxis(AnalysisAccess.AxisData axis)
		{
			var tuples = new List<ITuple>();
			int[] hierarchizedDepths;

			if (axis == null)
			{
				var members = new List<IMember>();
				var tuple = new Tuple(new OlapElementCollection<IMember>(members));
				var emptyMember = new Member(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, 0, null, 0, false, false, false);

				members.Add(emptyMember);
				tuples.Add(tuple);

				hierarchizedDepths = new[] { 1 };
			}
			else
			{
				AnalysisAccess.PositionData previousPosition = null;

				foreach (AnalysisAccess.PositionData position in axis.Positions)
				{
					var members = new List<IMember>();
					int memberIndex = 0;

					foreach (AnalysisAccess.MemberData memberData in position.Members)
					{
						var parentSameAsPrevious = false;

						// A drilled-down member is always flagged. Otherwise it is flagged when
						// the previous position's member in the same hierarchy slot names this
						// member as its parent, that is, when this member follows its own child.
						if (memberData.DrilledDown)
						{
							parentSameAsPrevious = true;
						}
						else
						{
							if (!memberData.ParentSameAsPrevious
								&& previousPosition != null
								&& previousPosition.Members[memberIndex].ParentUniqueName == memberData.UniqueName)
							{
								parentSameAsPrevious = true;
							}
						}

						// The reported ParentSameAsPrevious is passed through unchanged, while the
						// last argument carries the flag computed above.
						IMember member = new Member(memberData.Name, memberData.UniqueName, memberData.Caption, memberData.ParentUniqueName, memberData.LevelName, memberData.LevelDepth, null,
							memberData.ChildCount, memberData.DrilledDown, memberData.ParentSameAsPrevious, parentSameAsPrevious);

						members.Add(member);

						memberIndex++;
					}

					previousPosition = position;
					ITuple tuple = new Tuple(new OlapElementCollection<IMember>(members));

					tuples.Add(tuple);
				}

				#region hierarchizedDepths calculation

				if (axis.Positions.Count > 0)
				{
					// The width comes from the first position, so every position is expected to
					// hold the same number of members.
					int axisWidth = axis.Positions[0].Members.Count;
					hierarchizedDepths = new int[axisWidth];

					for (int hierarchyIndex = 0; hierarchyIndex < axisWidth; hierarchyIndex++)
					{
						foreach (ITuple tuple in tuples)
						{
							// Each hierarchy's depth is its largest LevelDepth plus one. For
							// example, depths 0, 2 and 1 give 3.
							if (tuple.Members[hierarchyIndex].LevelDepth >= hierarchizedDepths[hierarchyIndex])
								hierarchizedDepths[hierarchyIndex] = tuple.Members[hierarchyIndex].LevelDepth + 1;
						}
					}

					// Make sums
					int sum = 0;
					// Depths are turned into running totals, so {3, 2} becomes {3, 5}.
					for (int hierarchyIndex = 0; hierarchyIndex < hierarchizedDepths.Length; hierarchyIndex++)
					{
						sum += hierarchizedDepths[hierarchyIndex];
						hierarchizedDepths[hierarchyIndex] = sum;
					}
				}
				else
				{
					hierarchizedDepths = new[] { 1 };
				}

				#endregion
			}

			return new ResultAxis(new ReadOnlyCollection<ITuple>(tuples), hierarchizedDepths);
		}

		static void FillCellData(ICell[,] cells, IList<AnalysisAccess.CellData> cellsData)
		{
			if (cellsData == null)
				return;

			// Cells arrive in row-major order. With 3 columns, index 7 lands at row 2, column 1;
			// grid slots with no entry stay null.
			int horizontalCellsCount = cells.GetLength(1);
			var cellIndex = 0;
			while (cellIndex < cellsData.Count)
			{
				var cellData = cellsData[cellIndex];
				var horizontalIndex = cellIndex % horizontalCellsCount;
				var verticalIndex = cellIndex / horizontalCellsCount;

				cells[verticalIndex, horizontalIndex] = new Cell(cellData.Value, cellData.FormattedValue);

				cellIndex++;
			}
		}

		static Result GenerateResult(AnalysisAccess.AxisData columnAxis, AnalysisAccess.AxisData rowAxis, IList<AnalysisAccess.CellData> cellsData)
		{
			ResultAxis horizontalAxis = GenerateAxis(columnAxis);
			ResultAxis verticalAxis = GenerateAxis(rowAxis);

			// The grid has one row per vertical tuple and one column per horizontal tuple.
			ICell[,] cells = new ICell[verticalAxis.Tuples.Count, horizontalAxis.Tuples.Count];
			FillCellData(cells, cellsData);

			return new Result(verticalAxis, horizontalAxis, cells);
		}
	}
}
