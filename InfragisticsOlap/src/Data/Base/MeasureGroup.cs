using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// Represents a measure group of a cube: measures that share the same dimensions.
    /// </summary>
    public class MeasureGroup : OlapElement
    {
        #region Fields

        private static readonly MeasureGroup _allMeasureGroup = new MeasureGroup("(All)", "All", "All the measures of the cube.");

        private readonly List<string> _dimensions = new List<string>();
        private readonly ReadOnlyCollection<string> _dimensionsCollection;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureGroup"/> class.
        /// </summary>
        /// <param name="name">The name of the measure group, which is also its unique name.</param>
        /// <param name="caption">The caption of the measure group.</param>
        /// <param name="description">The description of the measure group.</param>
        public MeasureGroup(string name, string caption, string description)
            : base(name, name, caption, description)
        {
            _dimensionsCollection = new ReadOnlyCollection<string>(_dimensions);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the group that stands for all the measures of a cube; it is listed before the
        /// cube's own measure groups.
        /// </summary>
        public static MeasureGroup AllMeasureGroup
        {
            get
            {
                return _allMeasureGroup;
            }
        }

        /// <summary>
        /// Gets the unique names of the dimensions the measure group uses.
        /// </summary>
        public ReadOnlyCollection<string> Dimensions
        {
            get
            {
                return _dimensionsCollection;
            }
        }

        #endregion Properties

        #region Internal Methods

        internal void AddDimension(string dimensionUniqueName)
        {
            _dimensions.Add(dimensionUniqueName);
        }

        #endregion Internal Methods
    }
}
