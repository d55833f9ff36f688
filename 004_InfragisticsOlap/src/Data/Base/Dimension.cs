using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the dimensions of a cube: holds the dimension's hierarchies.
    /// </summary>
    public abstract class Dimension : IDimension
    {
        #region Fields

        private readonly string _name;
        private readonly string _uniqueName;
        private readonly string _caption;
        private readonly string _description;
        private readonly List<IHierarchy> _hierarchies = new List<IHierarchy>();
        private readonly OlapElementCollection<IHierarchy> _hierarchiesCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Dimension"/> class.
        /// </summary>
        /// <param name="name">The name of the dimension.</param>
        /// <param name="uniqueName">The unique name of the dimension.</param>
        /// <param name="caption">The caption of the dimension.</param>
        /// <param name="description">The description of the dimension.</param>
        protected Dimension(string name, string uniqueName, string caption, string description)
        {
            _name = name;
            _uniqueName = uniqueName;
            _caption = caption;
            _description = description;
            _hierarchiesCollection = new OlapElementCollection<IHierarchy>(_hierarchies);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the name of the dimension.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the unique name of the dimension.
        /// </summary>
        public string UniqueName
        {
            get
            {
                return _uniqueName;
            }
        }

        /// <summary>
        /// Gets the caption of the dimension.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        /// <summary>
        /// Gets the description of the dimension.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        /// <summary>
        /// Gets the hierarchies of the dimension.
        /// </summary>
        public OlapElementCollection<IHierarchy> Hierarchies
        {
            get
            {
                return _hierarchiesCollection;
            }
        }

        #endregion Properties

        #region Internal Methods

        internal void AddHierarchy(IHierarchy hierarchy)
        {
            _hierarchies.Add(hierarchy);
        }

        #endregion Internal Methods
    }
}
