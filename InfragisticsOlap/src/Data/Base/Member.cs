using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the members: a member of a level as loaded from the metadata or returned on a
    /// result axis, with the child members loaded or attached under it.
    /// </summary>
    public abstract class Member : OlapElement, IMember
    {
        #region Fields

        private readonly string _parentUniqueName;
        private readonly string _levelName;
        private readonly int _levelDepth;
        private readonly ILevel _parentLevel;
        private readonly int _childCount;
        private readonly bool _drilledDown;
        private readonly bool _parentSameAsPrevious;
        private bool _isTotal;
        private readonly List<IMember> _members = new List<IMember>();
        private readonly OlapElementCollection<IMember> _membersCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Member"/> class.
        /// </summary>
        /// <param name="name">The name of the member.</param>
        /// <param name="uniqueName">The unique name of the member.</param>
        /// <param name="caption">The caption of the member.</param>
        /// <param name="parentUniqueName">The unique name of the parent member.</param>
        /// <param name="levelName">The unique name of the member's level.</param>
        /// <param name="levelDepth">The depth of the member's level.</param>
        /// <param name="parentLevel">The level the member belongs to.</param>
        /// <param name="childCount">The number of children the member has on the server.</param>
        /// <param name="drilledDown">Whether the member is drilled down on its axis.</param>
        /// <param name="parentSameAsPrevious">Whether the member has the same parent as the member before it.</param>
        /// <param name="isTotal">Whether the member stands for a total.</param>
        protected Member(string name, string uniqueName, string caption, string parentUniqueName, string levelName, int levelDepth, ILevel parentLevel, int childCount, bool drilledDown, bool parentSameAsPrevious, bool isTotal)
            : base(name, uniqueName, caption, null)
        {
            _parentUniqueName = parentUniqueName;
            _levelName = levelName;
            _levelDepth = levelDepth;
            _parentLevel = parentLevel;
            _childCount = childCount;
            _drilledDown = drilledDown;
            _parentSameAsPrevious = parentSameAsPrevious;
            _isTotal = isTotal;
            _membersCollection = new OlapElementCollection<IMember>(_members);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the unique name of the parent member.
        /// </summary>
        public string ParentUniqueName
        {
            get
            {
                return _parentUniqueName;
            }
        }

        /// <summary>
        /// Gets the unique name of the member's level.
        /// </summary>
        public string LevelName
        {
            get
            {
                return _levelName;
            }
        }

        /// <summary>
        /// Gets the depth of the member's level; the top level has depth 0.
        /// </summary>
        public int LevelDepth
        {
            get
            {
                return _levelDepth;
            }
        }

        /// <summary>
        /// Gets the level the member belongs to.
        /// </summary>
        public ILevel ParentLevel
        {
            get
            {
                return _parentLevel;
            }
        }

        /// <summary>
        /// Gets the number of children the member has on the server.
        /// </summary>
        public int ChildCount
        {
            get
            {
                return _childCount;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the member is drilled down on its axis.
        /// </summary>
        public bool DrilledDown
        {
            get
            {
                return _drilledDown;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the member has the same parent as the member before it on its axis.
        /// </summary>
        public bool ParentSameAsPrevious
        {
            get
            {
                return _parentSameAsPrevious;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the member stands for a total of members shown with it.
        /// </summary>
        public bool IsTotal
        {
            get
            {
                return _isTotal;
            }

            internal set
            {
                _isTotal = value;
            }
        }

        /// <summary>
        /// Gets the child members loaded or attached under the member.
        /// </summary>
        public OlapElementCollection<IMember> Members
        {
            get
            {
                return _membersCollection;
            }
        }

        #endregion Properties

        #region Internal Methods

        internal void AddMember(IMember member)
        {
            _members.Add(member);
        }

        internal void ClearMembers()
        {
            _members.Clear();
        }

        #endregion Internal Methods
    }
}
