using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// The part of a <see cref="RecyclingContainer{T}"/> that <see cref="Infragistics.RecyclingManager.Manager"/> works with,
	/// whatever the element type.
	/// </summary>
	public abstract class RecyclingContainerBase : INotifyPropertyChanged
	{
		#region Constructor

		internal RecyclingContainerBase()
		{
		}

		#endregion //Constructor

		#region Properties

		/// <summary>
		/// Gets or sets whether the attached element was changed for this container only, so that it must not be lent to another
		/// container: the manager then drops it from its panel when it is released, instead of pooling it.
		/// </summary>
		public bool IsDirty
		{
			get;
			set;
		}

		/// <summary>
		/// The element the container holds now, or null.
		/// </summary>
		internal abstract FrameworkElement AttachedElement { get; }

		/// <summary>
		/// The key of the pool the container's elements come from.
		/// </summary>
		internal abstract Type RecyclingKey { get; }

		#endregion //Properties

		#region Internal Methods

		internal abstract FrameworkElement CreateElement();

		internal abstract void Attach(FrameworkElement element);

		internal abstract void Release();

		#endregion //Internal Methods

		#region INotifyPropertyChanged Members

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the <see cref="PropertyChanged"/> event.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion //INotifyPropertyChanged Members
	}
}
