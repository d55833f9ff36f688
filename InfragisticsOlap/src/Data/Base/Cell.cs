namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// Represents a cell of a query result.
    /// </summary>
    public class Cell : ICell
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Cell"/> class.
        /// </summary>
        /// <param name="value">The value of the cell.</param>
        /// <param name="formattedValue">The value formatted by the server.</param>
        public Cell(object value, string formattedValue)
        {
            Value = value;
            FormattedValue = formattedValue;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the value of the cell.
        /// </summary>
        public object Value { get; private set; }

        /// <summary>
        /// Gets the value of the cell formatted by the server.
        /// </summary>
        public string FormattedValue { get; private set; }

        #endregion Properties
    }
}
