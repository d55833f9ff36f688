using System.ComponentModel;
using System.Windows;

namespace Infragistics
{
	/// <summary>
	/// A <see cref="DependencyObject"/> that tells listeners of its property changes through <see cref="INotifyPropertyChanged"/>.
	/// </summary>
	public class DependencyObjectNotifier : DependencyObject, INotifyPropertyChanged
	{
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
