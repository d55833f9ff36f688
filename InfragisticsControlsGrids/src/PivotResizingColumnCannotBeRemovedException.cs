using System;
using System.Globalization;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Exception that occurs when you try to remove column which is being resized
    /// </summary>
    public class PivotResizingColumnCannotBeRemovedException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the<see cref="PivotResizingColumnCannotBeRemovedException"/> class.
        /// </summary>
        public PivotResizingColumnCannotBeRemovedException()
            : base(string.Format(CultureInfo.CurrentCulture, Resources.GetString("PivotResizingColumnCannotBeRemovedException"))) { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PivotResizingColumnCannotBeRemovedException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The messange of exception.</param>
        public PivotResizingColumnCannotBeRemovedException(string message)
            : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotResizingColumnCannotBeRemovedException"/> class with a specified error message and important exception that indirectly created the current one.
        /// </summary>
        /// <param name="message">The messange of exception.</param>
        /// <param name="innerException">The exception that has occurred.</param>
        public PivotResizingColumnCannotBeRemovedException(string message, Exception innerException)
            : base(message, innerException) { }
    }
}
