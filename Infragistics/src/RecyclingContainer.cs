using System;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// A data object (a row or a cell) that borrows a UI element from its panel's pool while it is shown.
	/// </summary>
	/// <remarks>
	/// <para class="body"><see cref="Infragistics.RecyclingManager.Manager.AttachElement"/> gives the container a pooled element of the same
	/// <see cref="RecyclingElementType"/>, or one made by <see cref="CreateInstanceOfRecyclingElement"/>, and calls <see cref="OnElementAttached"/>;
	/// <see cref="Infragistics.RecyclingManager.Manager.ReleaseElement"/> calls <see cref="OnElementReleased"/> and puts the element back.</para>
	/// </remarks>
	/// <typeparam name="T">The element type.</typeparam>
	public abstract class RecyclingContainer<T> : RecyclingContainerBase where T : FrameworkElement
	{
		#region Members

		private T _element;

		#endregion //Members

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="RecyclingContainer{T}"/> class.
		/// </summary>
		protected RecyclingContainer()
		{
		}

		#endregion //Constructor

		#region Protected

		/// <summary>
		/// Creates a new element for the container when its pool has none free.
		/// </summary>
		protected abstract T CreateInstanceOfRecyclingElement();

		/// <summary>
		/// Gets the key of the pool the container's elements come from; containers that need different elements return different keys.
		/// By default each container type has its own pool.
		/// </summary>
		protected virtual Type RecyclingElementType
		{
			get { return this.GetType(); }
		}

		/// <summary>
		/// Called when an element has been attached to the container. By default the element shows the container as its data context.
		/// </summary>
		/// <param name="element">The attached element.</param>
		protected virtual void OnElementAttached(T element)
		{
			element.DataContext = this;
		}

		/// <summary>
		/// Called when the container's element has been freed up for reuse. By default the element stops showing the container.
		/// </summary>
		/// <param name="element">The released element.</param>
		protected virtual void OnElementReleased(T element)
		{
			element.ClearValue(FrameworkElement.DataContextProperty);
		}

		#endregion //Protected

		#region RecyclingContainerBase Members

		internal override FrameworkElement AttachedElement
		{
			get { return _element; }
		}

		internal override Type RecyclingKey
		{
			get { return this.RecyclingElementType; }
		}

		internal override FrameworkElement CreateElement()
		{
			return this.CreateInstanceOfRecyclingElement();
		}

		internal override void Attach(FrameworkElement element)
		{
			_element = (T)element;
			this.OnElementAttached(_element);
		}

		internal override void Release()
		{
			T element = _element;
			_element = null;
			this.OnElementReleased(element);
		}

		#endregion //RecyclingContainerBase Members
	}
}
