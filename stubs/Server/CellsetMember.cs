// Stand-in for the XMLA server: a member as it stands in a tuple of an MDX result.
using System.Collections.Generic;

namespace StandIn
{
    /// <summary>
    /// A member in a result tuple: the cube member, the members whose facts it sums there (itself, or what
    /// VisualTotals or a calculated member make of it) and its display information.
    /// </summary>
    public sealed class CellsetMember
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CellsetMember"/> class.
        /// </summary>
        /// <param name="member">The cube member.</param>
        /// <param name="scope">The members whose facts the member sums; null for the member itself.</param>
        public CellsetMember(Member member, IEnumerable<Member> scope)
        {
            Member = member;
            Scope = scope != null ? new List<Member>(scope) : new List<Member> { member };
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the cube member.
        /// </summary>
        public Member Member { get; private set; }

        /// <summary>
        /// Gets the members whose facts the member sums at this position.
        /// </summary>
        public List<Member> Scope { get; private set; }

        /// <summary>
        /// Gets the display information: the child count (at most 0xFFFF) in the low 16 bits, 0x10000 when a child of
        /// the member follows or precedes it in the next or previous tuple (drilled down), 0x20000 when the member
        /// has the same parent as the member at the same place of the previous tuple.
        /// </summary>
        public uint DisplayInfo { get; internal set; }

        /// <summary>
        /// Gets the unique name.
        /// </summary>
        public string UniqueName
        {
            get { return Member.UniqueName; }
        }

        /// <summary>
        /// Gets the caption.
        /// </summary>
        public string Caption
        {
            get { return Member.Caption; }
        }

        /// <summary>
        /// Gets the level unique name.
        /// </summary>
        public string LevelUniqueName
        {
            get { return Member.Level.UniqueName; }
        }

        /// <summary>
        /// Gets the level number.
        /// </summary>
        public int LevelNumber
        {
            get { return Member.Level.Number; }
        }

        /// <summary>
        /// Gets the parent's unique name, or an empty string for a member without parent.
        /// </summary>
        public string ParentUniqueName
        {
            get { return Member.Parent != null ? Member.Parent.UniqueName : string.Empty; }
        }

        /// <summary>
        /// Gets the number of children.
        /// </summary>
        public int ChildCount
        {
            get { return Member.Children.Count; }
        }

        /// <summary>
        /// Gets whether the member is drilled down (DisplayInfo bit 0x10000).
        /// </summary>
        public bool DrilledDown
        {
            get { return (DisplayInfo & 0x10000) != 0; }
        }

        /// <summary>
        /// Gets whether the member's parent is the previous tuple's member's parent (DisplayInfo bit 0x20000).
        /// </summary>
        public bool ParentSameAsPrevious
        {
            get { return (DisplayInfo & 0x20000) != 0; }
        }

        #endregion
    }
}
