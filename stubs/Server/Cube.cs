// Stand-in for the XMLA server: a cube of the stand-in's cube model (the data itself is built in SampleCube.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace StandIn
{
    /// <summary>
    /// A cube: dimensions (the measures dimension among them), measures and the fact table they sum.
    /// </summary>
    public sealed class Cube
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Cube"/> class and adds it to the catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="name">The name, as used in FROM [name].</param>
        /// <param name="caption">The caption.</param>
        /// <param name="description">The description.</param>
        /// <param name="lastUpdate">The time of the last schema and data update.</param>
        public Cube(Catalog catalog, string name, string caption, string description, DateTime lastUpdate)
        {
            Name = name;
            Caption = caption;
            Description = description;
            LastUpdate = lastUpdate;
            Dimensions = new List<Dimension>();
            Measures = new List<Measure>();
            Facts = new List<Fact>();
            catalog.Cubes.Add(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Gets the time of the last schema and data update.
        /// </summary>
        public DateTime LastUpdate { get; private set; }

        /// <summary>
        /// Gets the dimensions, the measures dimension included.
        /// </summary>
        public List<Dimension> Dimensions { get; private set; }

        /// <summary>
        /// Gets the measures, in cube order; the first is the default measure.
        /// </summary>
        public List<Measure> Measures { get; private set; }

        /// <summary>
        /// Gets the fact table.
        /// </summary>
        public List<Fact> Facts { get; private set; }

        /// <summary>
        /// Gets all hierarchies of all dimensions.
        /// </summary>
        public IEnumerable<Hierarchy> Hierarchies
        {
            get { return Dimensions.SelectMany(d => d.Hierarchies); }
        }

        /// <summary>
        /// Gets the names of the measure groups, in the order of their first measure.
        /// </summary>
        public IEnumerable<string> MeasureGroups
        {
            get { return Measures.Select(m => m.MeasureGroupName).Distinct(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the dimensions a measure group's facts refer to.
        /// </summary>
        /// <param name="measureGroupName">The measure group name.</param>
        /// <returns>The dimensions, in cube order.</returns>
        public IEnumerable<Dimension> GetMeasureGroupDimensions(string measureGroupName)
        {
            if (!Measures.Any(m => m.MeasureGroupName == measureGroupName))
            {
                return Enumerable.Empty<Dimension>();
            }
            return Dimensions.Where(d => Facts.Any(f => f.Members.Any(m => m.Hierarchy.Dimension == d)));
        }

        /// <summary>
        /// Finds a hierarchy member (a measure's member included) by unique name, ignoring case.
        /// </summary>
        /// <param name="uniqueName">The unique name.</param>
        /// <returns>The member, or null.</returns>
        public Member FindMember(string uniqueName)
        {
            return Hierarchies.SelectMany(h => h.Levels).SelectMany(l => l.Members)
                .FirstOrDefault(m => string.Equals(m.UniqueName, uniqueName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sums a measure over the facts that lie in every given scope.
        /// </summary>
        /// <param name="measure">The measure.</param>
        /// <param name="scopes">One member list per constrained hierarchy; a fact counts when it lies below one member of each list.</param>
        /// <returns>The sum, or null when no fact matches (an empty cell).</returns>
        public double? Sum(Measure measure, IEnumerable<IEnumerable<Member>> scopes)
        {
            double? sum = null;
            foreach (Fact fact in Facts)
            {
                if (scopes.All(fact.IsIn))
                {
                    sum = (sum ?? 0) + fact.Values[measure.Index];
                }
            }
            return sum;
        }

        #endregion
    }
}
