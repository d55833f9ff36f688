using System;
using System.Globalization;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents an exception that is thrown when there's an error when deserializing th response contet.
    /// </summary>
    public class DeserializeException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeserializeException"/>
        /// </summary>
        public DeserializeException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeserializeException"/>
        /// </summary>
        /// <param name="message">The message.</param>
        public DeserializeException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeserializeException"/>
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="innerException">The inner exception.</param>
        public DeserializeException(string message, Exception innerException) : base(message, innerException) { }
    }
}
