// Stand-in for the XMLA server: evaluates the MDX subset the client generates on the stand-in's cube.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandIn
{
    /// <summary>
    /// Evaluates a statement parsed by <see cref="MdxParser"/> on a cube of the catalog by summing its facts.
    /// Set functions: Hierarchize(set[, POST]), VisualTotals(set), AddCalculatedMembers(set), Except(set, set),
    /// CrossJoin(set, set, ...), DrilldownMember(set, set[, RECURSIVE]); calculated members: Aggregate(set) in the
    /// WITH clause. A parenthesised list of several sets is their cross join; the WHERE clause restricts every cell
    /// to its members (several members of one hierarchy are summed) and may name the measure. With no measure on
    /// an axis or in the slicer, the cube's first measure is used.
    /// </summary>
    public sealed class MdxEvaluator
    {
        #region Fields

        private readonly Catalog _catalog;
        private Cube _cube;
        private Dictionary<string, Member> _calculatedMembers;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="MdxEvaluator"/> class.
        /// </summary>
        /// <param name="catalog">The catalog whose cubes statements name in FROM.</param>
        public MdxEvaluator(Catalog catalog)
        {
            _catalog = catalog;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Parses and evaluates a statement.
        /// </summary>
        /// <param name="mdx">The MDX statement.</param>
        /// <returns>The cellset.</returns>
        public Cellset Evaluate(string mdx)
        {
            MdxQuery query = MdxParser.Parse(mdx);
            _cube = _catalog.FindCube(query.CubeName);

            _calculatedMembers = new Dictionary<string, Member>(StringComparer.OrdinalIgnoreCase);
            foreach (KeyValuePair<string, MdxExpression> definition in query.CalculatedMembers)
            {
                _calculatedMembers[definition.Key] = CreateCalculatedMember(definition.Key, definition.Value);
            }

            for (int i = 0; i < query.Axes.Count; i++)
            {
                if (query.Axes[i].Ordinal != i)
                {
                    throw new StandInException("QuerySyntax", "The axes must be COLUMNS, then ROWS, each once.");
                }
                foreach (string property in query.Axes[i].Properties)
                {
                    if (property.ToUpperInvariant() != "CHILDREN_CARDINALITY" && property.ToUpperInvariant() != "PARENT_UNIQUE_NAME")
                    {
                        throw new StandInException("UnsupportedProperty", "The dimension property '" + property + "' is not supported.");
                    }
                }
            }

            List<List<CellsetTuple>> axes = query.Axes.Select(a => EvaluateSet(a.Set)).ToList();
            Measure slicerMeasure;
            List<List<Member>> slicerScopes = EvaluateSlicer(query.Slicer, out slicerMeasure);

            // The grid of the full axes, column index first.
            int columnCount = axes.Count > 0 ? axes[0].Count : 1;
            int rowCount = axes.Count > 1 ? axes[1].Count : 1;
            double?[,] values = new double?[columnCount, rowCount];
            Measure[,] measures = new Measure[columnCount, rowCount];
            for (int column = 0; column < columnCount; column++)
            {
                for (int row = 0; row < rowCount; row++)
                {
                    List<CellsetMember> members = new List<CellsetMember>();
                    if (axes.Count > 0)
                    {
                        members.AddRange(axes[0][column].Members);
                    }
                    if (axes.Count > 1)
                    {
                        members.AddRange(axes[1][row].Members);
                    }
                    Measure measure = members.Select(m => m.Member.Measure).LastOrDefault(m => m != null) ?? slicerMeasure ?? _cube.Measures[0];
                    IEnumerable<IEnumerable<Member>> scopes = members.Where(m => m.Member.Measure == null).Select(m => m.Scope)
                        .Concat(slicerScopes);
                    measures[column, row] = measure;
                    values[column, row] = _cube.Sum(measure, scopes);
                }
            }

            // NON EMPTY keeps the tuples that have a value with at least one tuple of the other axis.
            List<int> columns = Enumerable.Range(0, columnCount).ToList();
            List<int> rows = Enumerable.Range(0, rowCount).ToList();
            if (axes.Count > 0 && query.Axes[0].NonEmpty)
            {
                columns = columns.Where(c => Enumerable.Range(0, rowCount).Any(r => values[c, r].HasValue)).ToList();
            }
            if (axes.Count > 1 && query.Axes[1].NonEmpty)
            {
                rows = rows.Where(r => Enumerable.Range(0, columnCount).Any(c => values[c, r].HasValue)).ToList();
            }

            List<CellsetAxis> resultAxes = new List<CellsetAxis>();
            if (axes.Count > 0)
            {
                resultAxes.Add(CreateAxis("Axis0", columns.Select(c => axes[0][c]).ToList(), query.Axes[0].Properties));
            }
            if (axes.Count > 1)
            {
                resultAxes.Add(CreateAxis("Axis1", rows.Select(r => axes[1][r]).ToList(), query.Axes[1].Properties));
            }

            List<CellsetCell> cells = new List<CellsetCell>();
            foreach (int row in rows)
            {
                foreach (int column in columns)
                {
                    double? value = values[column, row];
                    string formatted = value.HasValue ? value.Value.ToString(measures[column, row].FormatString, CultureInfo.InvariantCulture) : null;
                    cells.Add(new CellsetCell(cells.Count, value, formatted));
                }
            }
            return new Cellset(resultAxes, cells);
        }

        /// <summary>
        /// Creates the calculated member of WITH MEMBER [Dim].[Hier].[Name] AS Aggregate({members}): a member on top of
        /// the hierarchy that its name starts with, summing the listed members.
        /// </summary>
        private Member CreateCalculatedMember(string uniqueName, MdxExpression definition)
        {
            Hierarchy hierarchy = _cube.Hierarchies.FirstOrDefault(h => uniqueName.StartsWith(h.UniqueName + ".", StringComparison.OrdinalIgnoreCase));
            if (hierarchy == null)
            {
                throw new StandInException("UnknownHierarchy", "The calculated member '" + uniqueName + "' names no hierarchy of the cube '" + _cube.Name + "'.");
            }
            if (definition.Kind != MdxExpressionKind.Function || !IsFunction(definition, "Aggregate") || definition.Arguments.Count != 1)
            {
                throw new StandInException("UnsupportedExpression", "The calculated member '" + uniqueName + "' must be defined as Aggregate(set).");
            }
            List<Member> members = EvaluateSet(definition.Arguments[0]).SelectMany(t => t.Members).Select(m => m.Member).ToList();
            if (members.Count == 0 || members.Any(m => m.Hierarchy != hierarchy))
            {
                throw new StandInException("UnsupportedExpression", "Aggregate in '" + uniqueName + "' must list members of " + hierarchy.UniqueName + ".");
            }
            string name = uniqueName.Substring(hierarchy.UniqueName.Length + 1).Trim('[', ']');
            return new Member(hierarchy, name, uniqueName, members);
        }

        /// <summary>
        /// Evaluates the WHERE clause: the members of each hierarchy become one scope, and a measure names the measure.
        /// </summary>
        private List<List<Member>> EvaluateSlicer(MdxExpression slicer, out Measure measure)
        {
            measure = null;
            List<List<Member>> scopes = new List<List<Member>>();
            if (slicer == null)
            {
                return scopes;
            }
            List<Member> members = EvaluateSet(slicer).SelectMany(t => t.Members).Select(m => m.Member).Distinct().ToList();
            List<Measure> slicerMeasures = members.Where(m => m.Measure != null).Select(m => m.Measure).ToList();
            if (slicerMeasures.Count > 1)
            {
                throw new StandInException("UnsupportedExpression", "The WHERE clause names more than one measure.");
            }
            measure = slicerMeasures.FirstOrDefault();
            foreach (IGrouping<Hierarchy, Member> hierarchyMembers in members.Where(m => m.Measure == null).GroupBy(m => m.Hierarchy))
            {
                scopes.Add(hierarchyMembers.ToList());
            }
            return scopes;
        }

        /// <summary>
        /// Evaluates a set expression into its tuples.
        /// </summary>
        private List<CellsetTuple> EvaluateSet(MdxExpression expression)
        {
            switch (expression.Kind)
            {
                case MdxExpressionKind.Name:
                    return new List<CellsetTuple> { new CellsetTuple(new[] { new CellsetMember(FindMember(expression.Text), null) }) };
                case MdxExpressionKind.Set:
                    return expression.Arguments.SelectMany(EvaluateSet).ToList();
                case MdxExpressionKind.Tuple:
                    return expression.Arguments.Count == 1 ? EvaluateSet(expression.Arguments[0]) : CrossJoin(expression.Arguments.Select(EvaluateSet).ToList());
                case MdxExpressionKind.Function:
                    return EvaluateFunction(expression);
                default:
                    throw new StandInException("QuerySyntax", "Query (1, " + expression.Position + "): '" + expression.Text + "' is not a set.");
            }
        }

        private List<CellsetTuple> EvaluateFunction(MdxExpression function)
        {
            List<MdxExpression> arguments = function.Arguments;
            if (IsFunction(function, "Hierarchize"))
            {
                CheckArguments(function, 1, 2, "POST");
                return Hierarchize(EvaluateSet(arguments[0]), arguments.Count == 2);
            }
            if (IsFunction(function, "VisualTotals"))
            {
                CheckArguments(function, 1, 1, null);
                return VisualTotals(EvaluateSet(arguments[0]));
            }
            if (IsFunction(function, "AddCalculatedMembers"))
            {
                // The cube defines no calculated members: the set stays as it is.
                CheckArguments(function, 1, 1, null);
                return EvaluateSet(arguments[0]);
            }
            if (IsFunction(function, "Except"))
            {
                CheckArguments(function, 2, 2, null);
                HashSet<string> removed = new HashSet<string>(EvaluateSet(arguments[1]).Select(t => t.Key));
                return EvaluateSet(arguments[0]).Where(t => !removed.Contains(t.Key)).ToList();
            }
            if (IsFunction(function, "CrossJoin"))
            {
                CheckArguments(function, 2, int.MaxValue, null);
                return CrossJoin(arguments.Select(EvaluateSet).ToList());
            }
            if (IsFunction(function, "DrilldownMember"))
            {
                CheckArguments(function, 2, 3, "RECURSIVE");
                HashSet<Member> drilled = new HashSet<Member>(EvaluateSet(arguments[1]).SelectMany(t => t.Members).Select(m => m.Member));
                List<CellsetTuple> result = new List<CellsetTuple>();
                foreach (CellsetTuple tuple in EvaluateSet(arguments[0]))
                {
                    DrilldownMember(result, tuple, drilled, arguments.Count == 3);
                }
                return result;
            }
            throw new StandInException("UnsupportedFunction", "Query (1, " + function.Position + "): the function '" + function.Text + "' is not supported here.");
        }

        private static bool IsFunction(MdxExpression function, string name)
        {
            return string.Equals(function.Text, name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks the argument count; a last optional argument must be the given flag keyword.
        /// </summary>
        private static void CheckArguments(MdxExpression function, int min, int max, string flag)
        {
            int count = function.Arguments.Count;
            bool flagged = flag != null && count == max;
            if (count < min || count > max
                || (flagged && (function.Arguments[count - 1].Kind != MdxExpressionKind.Keyword || function.Arguments[count - 1].Text != flag))
                || function.Arguments.Take(flagged ? count - 1 : count).Any(a => a.Kind == MdxExpressionKind.Keyword))
            {
                throw new StandInException("QuerySyntax", "Query (1, " + function.Position + "): wrong arguments for " + function.Text
                    + (flag != null ? " (a set or sets, then optionally " + flag + ")." : "."));
            }
        }

        private Member FindMember(string uniqueName)
        {
            Member member;
            if (_calculatedMembers.TryGetValue(uniqueName, out member))
            {
                return member;
            }
            member = _cube.FindMember(uniqueName);
            if (member == null)
            {
                throw new StandInException("UnknownMember", "The member '" + uniqueName + "' was not found in the cube '" + _cube.Name + "'.");
            }
            return member;
        }

        /// <summary>
        /// The cross join of sets: every combination of their tuples, the first set varying slowest.
        /// </summary>
        private static List<CellsetTuple> CrossJoin(List<List<CellsetTuple>> sets)
        {
            List<CellsetTuple> result = new List<CellsetTuple> { new CellsetTuple(new CellsetMember[0]) };
            foreach (List<CellsetTuple> set in sets)
            {
                result = result.SelectMany(left => set.Select(right => new CellsetTuple(left.Members.Concat(right.Members)))).ToList();
            }
            return result;
        }

        /// <summary>
        /// Orders tuples in hierarchy order: by the first member, then the next...; a parent comes before its
        /// descendants, or after them with POST; siblings keep the cube order.
        /// </summary>
        private static List<CellsetTuple> Hierarchize(List<CellsetTuple> set, bool post)
        {
            Comparison<CellsetTuple> compare = (a, b) =>
            {
                for (int i = 0; i < Math.Min(a.Members.Count, b.Members.Count); i++)
                {
                    int result = ComparePaths(a.Members[i].Member.GetPath(), b.Members[i].Member.GetPath(), post);
                    if (result != 0)
                    {
                        return result;
                    }
                }
                return 0;
            };
            return set.OrderBy(t => t, Comparer<CellsetTuple>.Create(compare)).ToList();
        }

        private static int ComparePaths(List<int> a, List<int> b, bool post)
        {
            for (int i = 0; i < Math.Min(a.Count, b.Count); i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            // One is an ancestor of the other (or both are the same member).
            return post ? b.Count.CompareTo(a.Count) : a.Count.CompareTo(b.Count);
        }

        /// <summary>
        /// Makes each member that has descendants in the set sum only its lowest descendants in the set, so a total
        /// shows the members the set holds (a child removed by Except no longer counts).
        /// </summary>
        private static List<CellsetTuple> VisualTotals(List<CellsetTuple> set)
        {
            List<CellsetTuple> result = set.Select(t => new CellsetTuple(t.Members)).ToList();
            int width = set.Count > 0 ? set[0].Members.Count : 0;
            for (int position = 0; position < width; position++)
            {
                List<CellsetMember> present = new List<CellsetMember>();
                foreach (CellsetTuple tuple in set)
                {
                    if (!present.Any(p => p.Member == tuple.Members[position].Member))
                    {
                        present.Add(tuple.Members[position]);
                    }
                }
                foreach (CellsetTuple tuple in result)
                {
                    Member member = tuple.Members[position].Member;
                    List<CellsetMember> descendants = present.Where(p => p.Member != member && member.IsSelfOrAncestorOf(p.Member)).ToList();
                    List<CellsetMember> lowest = descendants.Where(d => !descendants.Any(o => o != d && d.Member.IsSelfOrAncestorOf(o.Member))).ToList();
                    if (lowest.Count > 0)
                    {
                        tuple.Members[position] = new CellsetMember(member, lowest.SelectMany(d => d.Scope));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Adds the tuple and, when its first member is in the drilled set, the tuples of that member's children right
        /// after it (drilled in turn when recursive).
        /// </summary>
        private static void DrilldownMember(List<CellsetTuple> result, CellsetTuple tuple, HashSet<Member> drilled, bool recursive)
        {
            result.Add(tuple);
            Member member = tuple.Members[0].Member;
            if (!drilled.Contains(member))
            {
                return;
            }
            foreach (Member child in member.Children)
            {
                CellsetTuple childTuple = new CellsetTuple(new[] { new CellsetMember(child, null) }.Concat(tuple.Members.Skip(1)));
                if (recursive)
                {
                    DrilldownMember(result, childTuple, drilled, true);
                }
                else
                {
                    result.Add(childTuple);
                }
            }
        }

        /// <summary>
        /// Creates a result axis and sets each member's display information from its neighbours.
        /// </summary>
        private static CellsetAxis CreateAxis(string name, List<CellsetTuple> tuples, List<string> properties)
        {
            // Members are copied so that display information belongs to this position alone.
            tuples = tuples.Select(t => new CellsetTuple(t.Members.Select(m => new CellsetMember(m.Member, m.Scope)))).ToList();
            for (int i = 0; i < tuples.Count; i++)
            {
                for (int position = 0; position < tuples[i].Members.Count; position++)
                {
                    CellsetMember member = tuples[i].Members[position];
                    uint displayInfo = (uint)Math.Min(member.ChildCount, 0xFFFF);
                    if ((i > 0 && IsChildAt(tuples[i - 1], tuples[i], position)) || (i + 1 < tuples.Count && IsChildAt(tuples[i + 1], tuples[i], position)))
                    {
                        displayInfo |= 0x10000;
                    }
                    if (i > 0 && tuples[i - 1].Members[position].Member.Parent == member.Member.Parent)
                    {
                        displayInfo |= 0x20000;
                    }
                    member.DisplayInfo = displayInfo;
                }
            }
            return new CellsetAxis(name, tuples, properties);
        }

        /// <summary>
        /// Determines whether the neighbour tuple holds the same members before the position and a child of the
        /// tuple's member at the position.
        /// </summary>
        private static bool IsChildAt(CellsetTuple neighbour, CellsetTuple tuple, int position)
        {
            for (int i = 0; i < position; i++)
            {
                if (neighbour.Members[i].Member != tuple.Members[i].Member)
                {
                    return false;
                }
            }
            return neighbour.Members[position].Member.Parent == tuple.Members[position].Member;
        }

        #endregion
    }
}
