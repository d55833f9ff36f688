namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a measure of a cube of an XMLA server.
    /// </summary>
    public class Measure : Data.Base.Measure
    {
        #region Fields

        private readonly string _measureGroupName;
        private readonly MeasureAggregator _aggregator;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="Measure"/> class.
        /// </summary>
        /// <param name="name">The name of the measure.</param>
        /// <param name="uniqueName">The unique name of the measure.</param>
        /// <param name="caption">The caption of the measure.</param>
        /// <param name="description">The description of the measure.</param>
        /// <param name="defaultFormatString">The format string of the measure's values.</param>
        /// <param name="measureGroupName">The name of the measure group the measure belongs to.</param>
        /// <param name="aggregator">How the measure is aggregated.</param>
        public Measure(string name, string uniqueName, string caption, string description, string defaultFormatString, string measureGroupName, MeasureAggregator aggregator)
            : base(name, uniqueName, caption, description)
        {
            _measureGroupName = measureGroupName;
            _aggregator = aggregator;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the name of the measure group the measure belongs to.
        /// </summary>
        public string MeasureGroupName
        {
            get
            {
                return _measureGroupName;
            }
        }

        /// <summary>
        /// Gets how the measure is aggregated.
        /// </summary>
        public MeasureAggregator Aggregator
        {
            get
            {
                return _aggregator;
            }
        }

        #endregion Properties
    }
}
