using System.Collections.ObjectModel;

namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents an axis of a query: the sets crossed on it.
    /// </summary>
    public class QueryAxis : IQueryAxis
    {
        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryAxis"/> class.
        /// </summary>
        /// <param name="sets">The sets of the axis.</param>
        /// <param name="name">The name of the axis, or null.</param>
        public QueryAxis(ReadOnlyCollection<IQuerySet> sets, string name)
        {
            Sets = sets;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the sets of the axis.
        /// </summary>
        public ReadOnlyCollection<IQuerySet> Sets { get; private set; }

        #endregion Properties
    }
}
