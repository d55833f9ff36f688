using System;
using System.ComponentModel;
using System.Globalization;

namespace Infragistics.Olap.Data.Xmla
{
    /// <summary>
    /// Converts a database name into a <see cref="StringDatabase"/>, so a database can be set by name
    /// before the server's databases are loaded.
    /// </summary>
    public class StringToDatabaseConverter : TypeConverter
    {
        #region Methods

        /// <summary>
        /// Returns whether an object of the given type can be converted into a database.
        /// </summary>
        /// <param name="context">The format context.</param>
        /// <param name="sourceType">The type to convert from.</param>
        /// <returns>True for a string.</returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Converts a database name into a <see cref="StringDatabase"/>.
        /// </summary>
        /// <param name="context">The format context.</param>
        /// <param name="culture">The culture.</param>
        /// <param name="value">The name of the database.</param>
        /// <returns>The database of that name.</returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string name = value as string;
            if (name != null)
            {
                return new StringDatabase(name);
            }

            return base.ConvertFrom(context, culture, value);
        }

        #endregion Methods
    }
}
