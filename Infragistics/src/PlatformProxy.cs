using System.Windows;
using System.Windows.Media;

namespace Infragistics
{
	/// <summary>
	/// Answers the questions whose answer differs between the platforms the library runs on.
	/// </summary>
	public static class PlatformProxy
	{
		/// <summary>
		/// Returns the root visual of the element's tree: the one that mouse positions taken without an element
		/// (<c>GetPosition(null)</c>) are measured against.
		/// </summary>
		/// <param name="element">An element in the tree.</param>
		/// <returns>The root of the presentation source that shows the element, or the topmost ancestor when it is not shown.</returns>
		public static Visual GetRootVisual(DependencyObject element)
		{
			PresentationSource source = PresentationSource.FromDependencyObject(element);
			if (source != null && source.RootVisual != null)
			{
				return source.RootVisual;
			}

			DependencyObject current = element;
			DependencyObject parent = current is Visual ? VisualTreeHelper.GetParent(current) : null;
			while (parent != null)
			{
				current = parent;
				parent = VisualTreeHelper.GetParent(current);
			}

			return current as Visual;
		}
	}
}
