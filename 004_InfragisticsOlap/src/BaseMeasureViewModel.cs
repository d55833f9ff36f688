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
            DataSource = dataSource;
            DataProvider = dataProvider;
            Cube = cube;
            Measure = measure;
        }

        /// <summary>
        /// Gets the data source whose layout holds the measure.
        /// </summary>
        public IOlapViewModel DataSource { get; private set; }

        /// <summary>
        /// Gets the provider of the data source.
        /// </summary>
        public IDataProvider DataProvider { get; private set; }

        /// <summary>
        /// Gets the cube of the measure.
        /// </summary>
        public ICube Cube { get; private set; }

        /// <summary>
        /// Gets the measure.
        /// </summary>
        public IMeasure Measure { get; private set; }
    }
}
