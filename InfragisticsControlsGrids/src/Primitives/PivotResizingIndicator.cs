using System.Windows.Controls;
namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Represents the column resize indicator.
    /// </summary>
    public class PivotResizingIndicator : Control
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ResizingIndicator class.
        /// </summary>
        public PivotResizingIndicator()
        {
            // Points the control at the default template for this type rather than one keyed by a
            // derived type.
            this.DefaultStyleKey = typeof(PivotResizingIndicator);
        }

        #endregion //Constructor
    }
}
