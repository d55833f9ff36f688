using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.RecyclingManager
{
	/// <summary>
	/// Lends UI elements to recycling containers. Each panel has its own pool, split by the containers' recycling keys;
	/// a pooled element stays a child of its panel, and the panel parks it out of view.
	/// </summary>
	public static class Manager
	{
		#region Members

		private static readonly ConditionalWeakTable<Panel, PanelPool> _pools = new ConditionalWeakTable<Panel, PanelPool>();

		#endregion //Members

		#region Public Methods

		/// <summary>
		/// Gives the container an element: a free one of its key from the panel's pool, or a new one, added to the panel's children.
		/// A container that already holds an element keeps it.
		/// </summary>
		/// <param name="container">The container that needs an element.</param>
		/// <param name="panel">The panel the element is shown in.</param>
		public static void AttachElement(RecyclingContainerBase container, Panel panel)
		{
			if (container.AttachedElement != null)
			{
				return;
			}

			PanelPool pool = _pools.GetValue(panel, p => new PanelPool());
			Type key = container.RecyclingKey;
			FrameworkElement element = null;

			Stack<FrameworkElement> available;
			if (pool.Available.TryGetValue(key, out available) && available.Count > 0)
			{
				element = available.Pop();
				pool.RecentlyAvailable.Remove(element);
			}
			else
			{
				element = container.CreateElement();
				if (element == null)
				{
					return;
				}

				panel.Children.Add(element);
			}

			IRecyclableElement recyclable = element as IRecyclableElement;
			if (recyclable != null)
			{
				recyclable.OwnerPanel = panel;
			}

			container.Attach(element);
		}

		/// <summary>
		/// Takes the container's element back into the panel's pool.
		/// </summary>
		/// <param name="container">The container that no longer needs its element.</param>
		/// <param name="panel">The panel the element is shown in.</param>
		/// <returns>False if the release asks to keep the element (<see cref="IRecyclableElement.DelayRecycling"/>): it stays in the
		/// panel, out of the pool, and finishes its release itself.</returns>
		public static bool ReleaseElement(RecyclingContainerBase container, Panel panel)
		{
			FrameworkElement element = container.AttachedElement;
			if (element == null)
			{
				return true;
			}

			IRecyclableElement recyclable = element as IRecyclableElement;
			container.Release();

			// The release is what sets the flag (a cell control that is being resized), so it is read afterwards.
			if (recyclable != null && recyclable.DelayRecycling)
			{
				return false;
			}

			if (container.IsDirty)
			{
				// An element changed for this container alone is not lent to another one.
				container.IsDirty = false;
				panel.Children.Remove(element);
				if (recyclable != null)
				{
					recyclable.OwnerPanel = null;
				}

				return true;
			}

			PanelPool pool = _pools.GetValue(panel, p => new PanelPool());
			Stack<FrameworkElement> available;
			if (!pool.Available.TryGetValue(container.RecyclingKey, out available))
			{
				available = new Stack<FrameworkElement>();
				pool.Available.Add(container.RecyclingKey, available);
			}

			available.Push(element);
			pool.RecentlyAvailable.Add(element);
			return true;
		}

		/// <summary>
		/// Returns the elements of the panel's pool that are free now, so the panel can move them out of view.
		/// </summary>
		/// <param name="panel">The panel.</param>
		/// <param name="clear">True to forget them after this call.</param>
		/// <returns>The free elements.</returns>
		public static IEnumerable<UIElement> GetRecentlyAvailableElements(Panel panel, bool clear)
		{
			PanelPool pool;
			if (!_pools.TryGetValue(panel, out pool))
			{
				return new UIElement[0];
			}

			List<UIElement> elements = new List<UIElement>(pool.RecentlyAvailable);
			if (clear)
			{
				pool.RecentlyAvailable.Clear();
			}

			return elements;
		}

		#endregion //Public Methods

		#region PanelPool

		/// <summary>
		/// The free elements of one panel, by recycling key, and those freed since they were last asked for.
		/// </summary>
		private sealed class PanelPool
		{
			public readonly Dictionary<Type, Stack<FrameworkElement>> Available = new Dictionary<Type, Stack<FrameworkElement>>();
			public readonly List<UIElement> RecentlyAvailable = new List<UIElement>();
		}

		#endregion //PanelPool
	}
}
