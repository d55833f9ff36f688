// Stand-in for the XMLA server: a level of the stand-in's cube model.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A hierarchy level and its members.
    /// </summary>
    public sealed class Level
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="Level"/> class and adds it as the next level of the hierarchy.
        /// </summary>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="name">The name; the unique name is the hierarchy's unique name followed by the bracketed name.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="isAll">Whether this is the All level, which holds the single All member.</param>
        public Level(Hierarchy hierarchy, string name, string caption, bool isAll)
        {
            Hierarchy = hierarchy;
            Name = name;
            UniqueName = hierarchy.UniqueName + ".[" + name + "]";
            Caption = caption;
            IsAll = isAll;
            Number = hierarchy.Levels.Count;
            Members = new List<Member>();
            hierarchy.Levels.Add(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the hierarchy.
        /// </summary>
        public Hierarchy Hierarchy { get; private set; }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the unique name, e.g. [Product].[Product].[Category].
        /// </summary>
        public string UniqueName { get; private set; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets whether this is the All level.
        /// </summary>
        public bool IsAll { get; private set; }

        /// <summary>
        /// Gets the level number (depth), 0 for the top level.
        /// </summary>
        public int Number { get; private set; }

        /// <summary>
        /// Gets the members of the level, in hierarchy order.
        /// </summary>
        public List<Member> Members { get; private set; }

        #endregion
    }
}
