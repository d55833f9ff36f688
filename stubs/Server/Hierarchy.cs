// Stand-in for the XMLA server: a hierarchy of the stand-in's cube model.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A hierarchy: its levels, from the top level (number 0) down.
    /// </summary>
    public sealed class Hierarchy
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Hierarchy"/> class.
        /// </summary>
        /// <param name="dimension">The dimension the hierarchy belongs to.</param>
        /// <param name="name">The name; the unique name is the dimension's unique name followed by the bracketed name,
        /// or the dimension's unique name alone when both names are equal and the dimension is the measures dimension.</param>
        /// <param name="caption">The caption.</param>
        public Hierarchy(Dimension dimension, string name, string caption)
        {
            Dimension = dimension;
            Name = name;
            UniqueName = dimension.IsMeasures ? dimension.UniqueName : dimension.UniqueName + ".[" + name + "]";
            Caption = caption;
            Levels = new List<Level>();
            dimension.Hierarchies.Add(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the dimension.
        /// </summary>
        public Dimension Dimension { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the unique name, e.g. [Product].[Product].
        /// </summary>
        public string UniqueName { get; private set; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the levels, ordered by level number.
        /// </summary>
        public List<Level> Levels { get; private set; }

        /// <summary>
        /// Gets the first member of the top level: the All member of a hierarchy with an All level.
        /// </summary>
        public Member DefaultMember
        {
            get { return Levels[0].Members[0]; }
        }

        /// <summary>
        /// Gets the All member, or null when the top level is not an All level.
        /// </summary>
        public Member AllMember
        {
            get { return Levels[0].IsAll ? Levels[0].Members[0] : null; }
        }

        #endregion
    }
}
