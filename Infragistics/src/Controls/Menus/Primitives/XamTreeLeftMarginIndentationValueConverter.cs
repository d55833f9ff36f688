using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace Infragistics.Controls.Menus.Primitives
{
	/// <summary>
	/// Value converter that is bound to the padding of the main part of the tree item. This margin will get bound to the LevelIndentation of the tree.
	/// </summary>
	public class XamTreeLeftMarginIndentationValueConverter : IValueConverter
	{
		#region IValueConverter Members

		/// <summary>
		/// Converts a level into a left <see cref="Thickness"/> for xaml binding.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use. It is used here as the indentation for the left margin.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>A Thickness with the left margin set to the level times the indentation.</returns>
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only an int level with a string parameter is converted; any other input gives a zero
			// Thickness.
			if (value is int && parameter is string)
			{
				int level = (int)value;
				// The parameter comes from markup, so it is parsed with the invariant culture: a
				// decimal indentation uses a period whatever the current culture.
				double indentation = double.Parse(parameter.ToString(), System.Globalization.CultureInfo.InvariantCulture);

				// Example: level 3 with parameter "16" gives a left margin of 48.
				return new Thickness(level * indentation, 0, 0, 0);
			}
			return new Thickness();
		}

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		public object ConvertBack(object value, Type targetType,
			object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
