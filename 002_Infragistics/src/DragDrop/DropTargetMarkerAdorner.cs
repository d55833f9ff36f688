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
		private const double MarkerThickness = 2;

		private readonly Pen _pen;

		public DropTargetMarkerAdorner(UIElement adornedElement, Brush brush)
			: base(adornedElement)
		{
			_pen = new Pen(brush, MarkerThickness);
			this.IsHitTestVisible = false;
		}

		protected override void OnRender(DrawingContext drawingContext)
		{
			Size size = this.AdornedElement.RenderSize;
			drawingContext.DrawRectangle(null, _pen, new Rect(MarkerThickness / 2, MarkerThickness / 2,
				System.Math.Max(0, size.Width - MarkerThickness), System.Math.Max(0, size.Height - MarkerThickness)));
		}
	}
}
