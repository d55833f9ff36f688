using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the hierarchies of a dimension: holds the hierarchy's levels.
    /// </summary>
    public abstract class Hierarchy : OlapElement, IHierarchy
    {
        #region Fields

        private readonly string _defaultMember;
        private readonly IDimension _parentDimension;
        private readonly List<ILevel> _levels = new List<ILevel>();
        private readonly OlapElementCollection<ILevel> _levelsCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Hierarchy"/> class.
        /// </summary>
        /// <param name="name">The name of the hierarchy.</param>
        /// <param name="uniqueName">The unique name of the hierarchy.</param>
        /// <param name="caption">The caption of the hierarchy.</param>
        /// <param name="description">The description of the hierarchy.</param>
        /// <param name="defaultMember">The unique name of the default member.</param>
        /// <param name="parentDimension">The dimension the hierarchy belongs to.</param>
        protected Hierarchy(string name, string uniqueName, string caption, string description, string defaultMember, IDimension parentDimension)
            : base(name, uniqueName, caption, description)
        {
            _defaultMember = defaultMember;
            _parentDimension = parentDimension;
            _levelsCollection = new OlapElementCollection<ILevel>(_levels);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the dimension the hierarchy belongs to.
        /// </summary>
        public IDimension ParentDimension
        {
            get
            {
                return _parentDimension;
            }
        }

        /// <summary>
        /// Gets the unique name of the hierarchy's default member.
        /// </summary>
        public string DefaultMember
        {
            get
            {
                return _defaultMember;
            }
        }

        /// <summary>
        /// Gets the levels of the hierarchy, in the order of their depth.
        /// </summary>
        public OlapElementCollection<ILevel> Levels
        {
            get
            {
                return _levelsCollection;
            }
        }

        #endregion Properties

        #region Internal Methods

        internal void AddLevel(ILevel level)
        {
            _levels.Add(level);
        }

        #endregion Internal Methods
    }
}
