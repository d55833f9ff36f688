namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a dimension of a cube of an XMLA server.
    /// </summary>
    public class Dimension : Data.Base.Dimension
    {
        #region Fields

        private readonly DimensionType _dimensionType;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Dimension"/> class.
        /// </summary>
        /// <param name="name">The name of the dimension.</param>
        /// <param name="uniqueName">The unique name of the dimension.</param>
        /// <param name="caption">The caption of the dimension.</param>
        /// <param name="description">The description of the dimension.</param>
        /// <param name="type">The type of the dimension.</param>
        public Dimension(string name, string uniqueName, string caption, string description, DimensionType type)
            : base(name, uniqueName, caption, description)
        {
            _dimensionType = type;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the type of the dimension.
        /// </summary>
        public DimensionType DimensionType
        {
            get
            {
                return _dimensionType;
            }
        }

        #endregion Properties
    }
}
