using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents the measures of a layout as one item on the rows or columns. A data source puts it
    /// there while two or more measures are in its measures area.
    /// </summary>
    public class MeasureListViewModel : IMeasureListViewModel
    {
        #region Fields

        private readonly AreaItemsCollection _measuresArea;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasureListViewModel"/> class.
        /// </summary>
        /// <param name="measuresArea">The measures area the list shows.</param>
        public MeasureListViewModel(AreaItemsCollection measuresArea)
        {
            _measuresArea = measuresArea;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the measures of the measures area, in its order.
        /// </summary>
        public ReadOnlyCollection<IMeasure> Measures
        {
            get
            {
                return new ReadOnlyCollection<IMeasure>(
                    _measuresArea.OfType<IMeasureViewModel>().Select(m => m.Measure).ToList());
            }
        }

        #endregion Properties
    }
}
