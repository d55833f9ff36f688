using System;
using System.Globalization;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents an exception thrown when a parent element has no value, and an operation is done over a
    /// missing value.
    /// </summary>
    public class NullElementException : DeserializeException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NullElementException"/>.
        /// </summary>
        public NullElementException() : base(string.Format(CultureInfo.CurrentCulture, Infragistics.Olap.Xmla.XmlaResources.GetString("NullElementException"))) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullElementException"/>.
        /// </summary>
        /// <param name="tagName">The element which is null and caused the exception.</param>
        public NullElementException(string tagName) : base(string.Format(CultureInfo.CurrentCulture, Infragistics.Olap.Xmla.XmlaResources.GetString("NullElementExceptionWithTag"), tagName)) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="NullElementException"/>
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public NullElementException(string message, Exception innerException) : base(message, innerException) { }
    }
}
