using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics
{
	/// <summary>
	/// Converts a string, for example a XAML attribute, to a nullable enumeration value: an empty string or "null" gives null,
	/// any other text the enumeration member of that name.
	/// </summary>
	/// <typeparam name="T">The enumeration type.</typeparam>
	public class NullableEnumTypeConverter<T> : TypeConverter where T : struct
	{
		/// <summary>
		/// Returns whether the converter converts from the given type; it converts from strings.
		/// </summary>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		/// <summary>
		/// Converts a string to a nullable <typeparamref name="T"/>.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string text = value as string;
			if (text == null)
			{
				return base.ConvertFrom(context, culture, value);
			}

			text = text.Trim();
			if (text.Length == 0 || string.Equals(text, "null", StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}

			return Enum.Parse(typeof(T), text, true);
		}
	}
}
