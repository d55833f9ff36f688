using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Infragistics.DragDrop
{
	/// <summary>
	/// Attaches drag sources and drop targets to elements, and finds the drop target under the pointer during a drag.
	/// </summary>
	public static class DragDropManager
	{
		#region DragSource

		/// <summary>
		/// Identifies the DragSource attached property.
		/// </summary>
		public static readonly DependencyProperty DragSourceProperty = DependencyProperty.RegisterAttached(
			"DragSource", typeof(DragSource), typeof(DragDropManager), new PropertyMetadata(null, DragSourceChanged));

		/// <summary>
		/// Gets the drag source attached to the element.
		/// </summary>
		public static DragSource GetDragSource(DependencyObject obj)
		{
			return (DragSource)obj.GetValue(DragSourceProperty);
		}

		/// <summary>
		/// Attaches a drag source to the element, which makes it draggable; null detaches it.
		/// </summary>
		public static void SetDragSource(DependencyObject obj, DragSource value)
		{
			obj.SetValue(DragSourceProperty, value);
		}

		private static void DragSourceChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			DragSource oldSource = e.OldValue as DragSource;
			if (oldSource != null)
			{
				oldSource.Detach();
			}

			DragSource newSource = e.NewValue as DragSource;
			UIElement element = obj as UIElement;
			if (newSource != null && element != null)
			{
				newSource.Attach(element);
			}
		}

		#endregion //DragSource

		#region DropTarget

		/// <summary>
		/// Identifies the DropTarget attached property.
		/// </summary>
		public static readonly DependencyProperty DropTargetProperty = DependencyProperty.RegisterAttached(
			"DropTarget", typeof(DropTarget), typeof(DragDropManager), new PropertyMetadata(null));

		/// <summary>
		/// Gets the drop target attached to the element.
		/// </summary>
		public static DropTarget GetDropTarget(DependencyObject obj)
		{
			return (DropTarget)obj.GetValue(DropTargetProperty);
		}

		/// <summary>
		/// Attaches a drop target to the element; null detaches it.
		/// </summary>
		public static void SetDropTarget(DependencyObject obj, DropTarget value)
		{
			obj.SetValue(DropTargetProperty, value);
		}

		#endregion //DropTarget

		#region Methods

		/// <summary>
		/// Finds the drop target under the pointer again and redraws its outline, for the drag that is running, if any:
		/// called when what the target shows has changed during the drag.
		/// </summary>
		public static void RefreshDragLayout()
		{
			if (ActiveDragSource != null)
			{
				ActiveDragSource.RefreshDrag();
			}
		}

		/// <summary>
		/// The drag source whose drag is running, or null.
		/// </summary>
		internal static DragSource ActiveDragSource { get; set; }

		/// <summary>
		/// Returns the topmost element under the pointer whose drop target takes drops from the source, or null.
		/// </summary>
		internal static UIElement FindDropTarget(DragSource source, MouseEventArgs e)
		{
			UIElement root = PlatformProxy.GetRootVisual(source.AssociatedObject) as UIElement;
			if (root == null)
			{
				return null;
			}

			List<DependencyObject> hits = new List<DependencyObject>();
			VisualTreeHelper.HitTest(root, null,
				result =>
				{
					hits.Add(result.VisualHit);
					return HitTestResultBehavior.Continue;
				},
				new PointHitTestParameters(e.GetPosition(root)));

			foreach (DependencyObject hit in hits)
			{
				for (DependencyObject current = hit; current != null; current = VisualTreeHelper.GetParent(current))
				{
					DropTarget target = GetDropTarget(current);
					if (target != null && target.IsDropTarget && SharesChannel(source, target) && current is UIElement)
					{
						return (UIElement)current;
					}
				}
			}

			return null;
		}

		private static bool SharesChannel(DragSource source, DropTarget target)
		{
			if (source.DragChannels.Count == 0 && target.DropChannels.Count == 0)
			{
				return true;
			}

			foreach (string channel in source.DragChannels)
			{
				if (target.DropChannels.Contains(channel))
				{
					return true;
				}
			}

			return false;
		}

		#endregion //Methods
	}
}
