namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a query against a cube: its row, column and slicer axes.
    /// </summary>
    public class Query : IQuery
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Query"/> class.
        /// </summary>
        /// <param name="rowAxis">The row axis, or null.</param>
        /// <param name="columnAxis">The column axis, or null.</param>
        /// <param name="slicerAxis">The slicer axis, or null.</param>
        /// <param name="cube">The cube the query runs against.</param>
        public Query(IQueryAxis rowAxis, IQueryAxis columnAxis, IQueryAxis slicerAxis, ICube cube)
        {
            RowAxis = rowAxis;
            ColumnAxis = columnAxis;
            SlicerAxis = slicerAxis;
            Cube = cube;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the row axis.
        /// </summary>
        public IQueryAxis RowAxis { get; private set; }

        /// <summary>
        /// Gets the column axis.
        /// </summary>
        public IQueryAxis ColumnAxis { get; private set; }

        /// <summary>
        /// Gets the slicer axis.
        /// </summary>
        public IQueryAxis SlicerAxis { get; private set; }

        /// <summary>
        /// Gets the cube the query runs against.
        /// </summary>
        public ICube Cube { get; private set; }

        #endregion Properties
    }
}
