using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// The outline drawn around a drop target while a drag hovers over it.
	/// </summary>
	internal sealed class DropTargetMarkerAdorner : Adorner
	{
		#region Members

		private const double MarkerThickness = 2;

		private readonly Pen _pen;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Creates the outline of the given drop target, drawn with the given brush; it takes no mouse input.
		/// </summary>
		public DropTargetMarkerAdorner(UIElement adornedElement, Brush brush)
			: base(adornedElement)
		{
			_pen = new Pen(brush, MarkerThickness);
			this.IsHitTestVisible = false;
		}

		#endregion //Constructor

		#region Base Class Overrides

		/// <summary>
		/// Draws the outline just inside the bounds of the drop target.
		/// </summary>
		protected override void OnRender(DrawingContext drawingContext)
		{
			Size size = this.AdornedElement.RenderSize;
			drawingContext.DrawRectangle(null, _pen, new Rect(MarkerThickness / 2, MarkerThickness / 2,
				System.Math.Max(0, size.Width - MarkerThickness), System.Math.Max(0, size.Height - MarkerThickness)));
		}

		#endregion //Base Class Overrides
	}
}
