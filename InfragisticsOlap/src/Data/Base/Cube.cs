using System.Collections.Generic;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the OLAP cubes: holds the cube's dimensions, measures and measure groups as the
    /// data provider loads them.
    /// </summary>
    public abstract class Cube : OlapElement, ICube
    {
        #region Fields

        private readonly List<IDimension> _dimensions = new List<IDimension>();
        private readonly List<IMeasure> _measures = new List<IMeasure>();
        private readonly List<MeasureGroup> _measureGroups = new List<MeasureGroup>();
        private readonly OlapElementCollection<IDimension> _dimensionsCollection;
        private readonly OlapElementCollection<IMeasure> _measuresCollection;
        private readonly OlapElementCollection<MeasureGroup> _measureGroupsCollection;

        // The dimensions of each measure group by group name. The measure groups and their
        // dimensions are loaded by separate requests that may complete in either order, so the
        // dimensions are kept here and given to a group that is added later.
        private readonly Dictionary<string, List<string>> _measureGroupDimensions = new Dictionary<string, List<string>>();

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Cube"/> class.
        /// </summary>
        /// <param name="name">The name of the cube, which is also its unique name.</param>
        /// <param name="caption">The caption of the cube.</param>
        /// <param name="description">The description of the cube.</param>
        protected Cube(string name, string caption, string description)
            : base(name, name, caption, description)
        {
            _dimensionsCollection = new OlapElementCollection<IDimension>(_dimensions);
            _measuresCollection = new OlapElementCollection<IMeasure>(_measures);
            _measureGroupsCollection = new OlapElementCollection<MeasureGroup>(_measureGroups);
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the dimensions of the cube.
        /// </summary>
        public OlapElementCollection<IDimension> Dimensions
        {
            get
            {
                return _dimensionsCollection;
            }
        }

        /// <summary>
        /// Gets the measures of the cube.
        /// </summary>
        public OlapElementCollection<IMeasure> Measures
        {
            get
            {
                return _measuresCollection;
            }
        }

        /// <summary>
        /// Gets the measure groups of the cube.
        /// </summary>
        public OlapElementCollection<MeasureGroup> MeasureGroups
        {
            get
            {
                return _measureGroupsCollection;
            }
        }

        #endregion Properties

        #region Internal Methods

        internal void AddDimension(IDimension dimension)
        {
            _dimensions.Add(dimension);
        }

        internal void AddMeasure(IMeasure measure)
        {
            _measures.Add(measure);
        }

        internal void AddMeasureGroup(MeasureGroup measureGroup)
        {
            lock (_measureGroupDimensions)
            {
                _measureGroups.Add(measureGroup);
                List<string> dimensions;
                if (_measureGroupDimensions.TryGetValue(measureGroup.Name, out dimensions))
                {
                    dimensions.ForEach(measureGroup.AddDimension);
                }
            }
        }

        internal void AddMeasureGroupDimension(string measureGroupName, string dimensionUniqueName)
        {
            lock (_measureGroupDimensions)
            {
                List<string> dimensions;
                if (!_measureGroupDimensions.TryGetValue(measureGroupName, out dimensions))
                {
                    dimensions = new List<string>();
                    _measureGroupDimensions.Add(measureGroupName, dimensions);
                }

                dimensions.Add(dimensionUniqueName);
                MeasureGroup measureGroup = _measureGroupsCollection[measureGroupName];
                if (measureGroup != null)
                {
                    measureGroup.AddDimension(dimensionUniqueName);
                }
            }
        }

        #endregion Internal Methods
    }
}
