using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the dimensions of a cube: holds the dimension's hierarchies.
    /// </summary>
    public abstract class Dimension : OlapElement, IDimension
    {
        #region Fields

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
            : base(name, uniqueName, caption, description)
        {
            _hierarchiesCollection = new OlapElementCollection<IHierarchy>(_hierarchies);
        }

        #endregion Ctors

        #region Properties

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
