namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// Represents the result of a query: its row and column axes and the cells between them.
    /// </summary>
    public class Result : IResult
    {
        #region Fields

        private static readonly Result _empty = new Result(null, null, new ICell[0, 0]);

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Result"/> class.
        /// </summary>
        /// <param name="rowAxis">The row axis.</param>
        /// <param name="columnAxis">The column axis.</param>
        /// <param name="cells">The cells, indexed [row tuple index, column tuple index].</param>
        public Result(IResultAxis rowAxis, IResultAxis columnAxis, ICell[,] cells)
        {
            RowAxis = rowAxis;
            ColumnAxis = columnAxis;
            Cells = cells;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the result that has no axes and no cells; it stands for a failed or cancelled query.
        /// </summary>
        public static Result Empty
        {
            get
            {
                return _empty;
            }
        }

        /// <summary>
        /// Gets the row axis.
        /// </summary>
        public IResultAxis RowAxis { get; private set; }

        /// <summary>
        /// Gets the column axis.
        /// </summary>
        public IResultAxis ColumnAxis { get; private set; }

        /// <summary>
        /// Gets the cells, indexed [row tuple index, column tuple index].
        /// </summary>
        public ICell[,] Cells { get; private set; }

        #endregion Properties
    }
}
