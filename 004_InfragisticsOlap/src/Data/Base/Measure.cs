namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// The base of the measures of a cube.
    /// </summary>
    public abstract class Measure : IMeasure
    {
        #region Fields

        private readonly string _name;
        private readonly string _uniqueName;
        private readonly string _caption;
        private readonly string _description;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Measure"/> class.
        /// </summary>
        /// <param name="name">The name of the measure.</param>
        /// <param name="uniqueName">The unique name of the measure.</param>
        /// <param name="caption">The caption of the measure.</param>
        /// <param name="description">The description of the measure.</param>
        protected Measure(string name, string uniqueName, string caption, string description)
        {
            _name = name;
            _uniqueName = uniqueName;
            _caption = caption;
            _description = description;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the name of the measure.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the unique name of the measure.
        /// </summary>
        public string UniqueName
        {
            get
            {
                return _uniqueName;
            }
        }

        /// <summary>
        /// Gets the caption of the measure.
        /// </summary>
        public string Caption
        {
            get
            {
                return _caption;
            }
        }

        /// <summary>
        /// Gets the description of the measure.
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }

        #endregion Properties
    }
}
