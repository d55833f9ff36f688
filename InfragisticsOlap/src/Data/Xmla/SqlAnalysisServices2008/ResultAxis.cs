using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a row or column axis of a query result.
    /// </summary>
    public class ResultAxis : IResultAxis
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultAxis"/> class.
        /// </summary>
        /// <param name="tuples">The tuples of the axis.</param>
        /// <param name="levels">The cumulative header depth for each tuple position.</param>
        public ResultAxis(ReadOnlyCollection<ITuple> tuples, int[] levels)
        {
            Tuples = tuples;
            MaxDepthAxis = levels;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the tuples of the axis.
        /// </summary>
        public ReadOnlyCollection<ITuple> Tuples { get; private set; }

        /// <summary>
        /// Gets the cumulative header depth for each tuple position.
        /// </summary>
        public int[] MaxDepthAxis { get; private set; }

        #endregion Properties
    }
}
