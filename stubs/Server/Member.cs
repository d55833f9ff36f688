// Stand-in for the XMLA server: a member of the stand-in's cube model.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A hierarchy member, or a calculated member that a query defines (WITH MEMBER ... AS Aggregate(...)).
    /// </summary>
    public sealed class Member
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Member"/> class and adds it to its level and to its parent's children.
        /// </summary>
        /// <param name="level">The level of the member.</param>
        /// <param name="parent">The parent member, or null for a top-level member.</param>
        /// <param name="name">The name.</param>
        /// <param name="uniqueName">The unique name.</param>
        /// <param name="caption">The caption.</param>
        public Member(Level level, Member parent, string name, string uniqueName, string caption)
        {
            Level = level;
            Parent = parent;
            Name = name;
            UniqueName = uniqueName;
            Caption = caption;
            Children = new List<Member>();
            Aggregated = new List<Member>();
            Ordinal = parent != null ? parent.Children.Count : level.Members.Count;
            level.Members.Add(this);
            if (parent != null)
            {
                parent.Children.Add(this);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Member"/> class as a calculated member on the top level of a
        /// hierarchy that aggregates the given members; it belongs to no level's member list.
        /// </summary>
        /// <param name="hierarchy">The hierarchy of the calculated member.</param>
        /// <param name="name">The name.</param>
        /// <param name="uniqueName">The unique name.</param>
        /// <param name="aggregated">The members whose facts the calculated member sums.</param>
        public Member(Hierarchy hierarchy, string name, string uniqueName, IEnumerable<Member> aggregated)
        {
            Level = hierarchy.Levels[0];
            Name = name;
            UniqueName = uniqueName;
            Caption = name;
            Children = new List<Member>();
            Aggregated = new List<Member>(aggregated);
            Ordinal = int.MaxValue;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the unique name, e.g. [Product].[Product].&amp;[Bikes].
        /// </summary>
        public string UniqueName { get; private set; }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption { get; private set; }

        /// <summary>
        /// Gets the level.
        /// </summary>
        public Level Level { get; private set; }

        /// <summary>
        /// Gets the hierarchy.
        /// </summary>
        public Hierarchy Hierarchy
        {
            get { return Level.Hierarchy; }
        }

        /// <summary>
        /// Gets the parent member, or null for a top-level or calculated member.
        /// </summary>
        public Member Parent { get; private set; }

        /// <summary>
        /// Gets the children, in hierarchy order.
        /// </summary>
        public List<Member> Children { get; private set; }

        /// <summary>
        /// Gets the position of the member among its siblings.
        /// </summary>
        public int Ordinal { get; private set; }

        /// <summary>
        /// Gets the measure this member stands for, when it is a member of the measures hierarchy.
        /// </summary>
        public Measure Measure { get; internal set; }

        /// <summary>
        /// Gets whether this is a calculated member.
        /// </summary>
        public bool IsCalculated
        {
            get { return Aggregated.Count > 0; }
        }

        /// <summary>
        /// Gets the members a calculated member aggregates; empty for a hierarchy member.
        /// </summary>
        public List<Member> Aggregated { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Determines whether this member is the given member or one of its ancestors.
        /// </summary>
        /// <param name="member">The member to test.</param>
        /// <returns>True when <paramref name="member"/> is this member or lies below it.</returns>
        public bool IsSelfOrAncestorOf(Member member)
        {
            for (Member m = member; m != null; m = m.Parent)
            {
                if (m == this)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the sibling positions from the top level down to this member, the member's place in hierarchy order.
        /// </summary>
        /// <returns>The positions, top level first.</returns>
        public List<int> GetPath()
        {
            List<int> path = new List<int>();
            for (Member m = this; m != null; m = m.Parent)
            {
                path.Insert(0, m.Ordinal);
            }
            return path;
        }

        #endregion
    }
}
