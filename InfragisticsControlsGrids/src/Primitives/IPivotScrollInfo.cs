using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Grids.Primitives
{
    /// <summary>
    /// Exposes scrollbars of RowLayoutPanel and ColumnLayoutPanel.
    /// </summary>
    public interface IPivotScrollInfo
    {
        /// <summary>
        /// Gets vertical scrollbar in the XamPivotGrid layout.
        /// </summary>
        ScrollBar VerticalScrollBar { get; }

        /// <summary>
        /// Gets horizontal scrollbar in the XamPivotGrid layout.
        /// </summary>
        ScrollBar HorizontalScrollBar { get; }
    }
}
