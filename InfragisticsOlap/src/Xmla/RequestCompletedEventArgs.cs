using System;
using System.ComponentModel;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Wraps the Xmla request result and exception returned by the Xmla web client.
    /// </summary>
    public class RequestCompletedEventArgs<T> : AsyncCompletedEventArgs
        where T : IXmlaMethodResult
    {
        private T _result = default(T);

        /// <summary>
        /// Initializes a new instance of the <see cref="RequestCompletedEventArgs{T}"/> type.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="exception">The exception.</param>
        /// <param name="cancelled">Whether the operation was cancelled.</param>
        /// <param name="userState">The user state.</param>
        public RequestCompletedEventArgs(T result, Exception exception, bool cancelled, object userState)
            : base(exception, cancelled, userState)
        {
            _result = result;
        }

        /// <summary>
        /// Returns the Xmla result.
        /// </summary>
        public T Result
        {
            get
            {
                // Throws the stored exception, or InvalidOperationException when the request was
                // cancelled, before the result is returned.
                base.RaiseExceptionIfNecessary();
                return _result;
            }
        }
    }
}
