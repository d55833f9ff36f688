/*
 * Lets a control expose the OLAP view model it displays as DataSource.
 */
using Infragistics.Olap;

namespace Infragistics.Controls.Grids
{
    public interface IPivotViewModel
    {
        IOlapViewModel DataSource { get; set; }
    }
}
