namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// How a measure is aggregated. The values are the numeric MEASURE_AGGREGATOR codes the server
    /// reports, so they must not be renumbered; the names are read from services that send them by
    /// name.
    /// </summary>
    public enum MeasureAggregator
    {
        Unknown = 0,
        Sum = 1,
        Count = 2,
        Min = 3,
        Max = 4,
        Avg = 5,
        Var = 6,
        Std = 7,
        DistinctCount = 8,
        None = 9,
        AverageOfChildren = 10,
        FirstChild = 11,
        LastChild = 12,
        FirstNonEmpty = 13,
        LastNonEmpty = 14,
        ByAccount = 15,
        /// <summary>
        /// The measure is calculated by an expression.
        /// </summary>
        Calculated = 127,
    }
}
