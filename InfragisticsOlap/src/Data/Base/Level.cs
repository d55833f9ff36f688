using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the levels of a hierarchy: holds the level's members once they are loaded.
    /// </summary>
    public abstract class Level : OlapElement, ILevel
    {
        #region Fields

        private readonly int _depth;
        private readonly IHierarchy _parentHierarchy;
        private readonly List<IMember> _members = new List<IMember>();
        private readonly OlapElementCollection<IMember> _membersCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Level"/> class.
        /// </summary>
        /// <param name="name">The name of the level.</param>
        /// <param name="uniqueName">The unique name of the level.</param>
        /// <param name="caption">The caption of the level.</param>
        /// <param name="description">The description of the level.</param>
        /// <param name="depth">The depth of the level in its hierarchy; the top level has depth 0.</param>
        /// <param name="parentHierarchy">The hierarchy the level belongs to.</param>
        protected Level(string name, string uniqueName, string caption, string description, int depth, IHierarchy parentHierarchy)
            : base(name, uniqueName, caption, description)
        {
            _depth = depth;
            _parentHierarchy = parentHierarchy;
            _membersCollection = new OlapElementCollection<IMember>(_members);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the hierarchy the level belongs to.
        /// </summary>
        public IHierarchy ParentHierarchy
        {
            get
            {
                return _parentHierarchy;
            }
        }

        /// <summary>
        /// Gets the depth of the level in its hierarchy.
        /// </summary>
        public int Depth
        {
            get
            {
                return _depth;
            }
        }

        /// <summary>
        /// Gets the members of the level.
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
