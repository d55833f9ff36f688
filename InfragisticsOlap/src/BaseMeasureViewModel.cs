using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a measure placed in the measures area of a data source.
    /// </summary>
    public class BaseMeasureViewModel : IMeasureViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseMeasureViewModel"/> class.
        /// </summary>
        /// <param name="dataSource">The data source whose layout holds the measure.</param>
        /// <param name="dataProvider">The provider of the data source.</param>
        /// <param name="cube">The cube of the measure.</param>
        /// <param name="measure">The measure.</param>
        public BaseMeasureViewModel(IOlapViewModel dataSource, IDataProvider dataProvider, ICube cube, IMeasure measure)
        {
            Measure = measure;
        }

        /// <summary>
        /// Gets the measure.
        /// </summary>
        public IMeasure Measure { get; private set; }
    }
}
