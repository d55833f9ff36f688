// Stand-in for Silverlight's VisualTreeHelper.FindElementsInHostCoordinates: a hit test of a subtree at a point given in root visual coordinates.
using System.Collections.Generic;

namespace System.Windows.Media
{
	/// <summary>
	/// Gives <see cref="VisualTreeHelper"/> the FindElementsInHostCoordinates it has in Silverlight.
	/// </summary>
	public static class VisualTreeHelperExtensions
	{
		extension(VisualTreeHelper)
		{
			/// <summary>
			/// Returns the elements of the subtree under a point, the topmost first, each followed by
			/// its ancestors up to the subtree's root.
			/// </summary>
			/// <param name="intersectingPoint">The point, relative to the root visual of the subtree's window.</param>
			/// <param name="subtree">The element whose subtree is searched.</param>
			/// <returns>The elements under the point; none when the subtree is not shown in a window.</returns>
			public static IEnumerable<UIElement> FindElementsInHostCoordinates(Point intersectingPoint, UIElement subtree)
			{
				if (subtree == null)
				{
					throw new ArgumentNullException("subtree");
				}

				List<UIElement> elements = new List<UIElement>();

				PresentationSource source = PresentationSource.FromVisual(subtree);
				if (source == null || source.RootVisual == null)
				{
					return elements;
				}

				Point point = source.RootVisual.TransformToDescendant(subtree).Transform(intersectingPoint);

				VisualTreeHelper.HitTest(
					subtree,
					null,
					result =>
					{
						DependencyObject current = result.VisualHit;
						while (current != null)
						{
							UIElement element = current as UIElement;
							if (element != null && !elements.Contains(element))
							{
								elements.Add(element);
							}

							if (current == subtree)
							{
								break;
							}

							current = VisualTreeHelper.GetParent(current);
						}

						return HitTestResultBehavior.Continue;
					},
					new PointHitTestParameters(point));

				return elements;
			}
		}
	}
}
