using System;
using System.ComponentModel;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Provides data for the event that occurs when a command execution has completed.
    /// </summary>
    public class ExecuteCommandCompletedEventArgs : AsyncCompletedEventArgs
    {
        #region Fields

        private readonly IResult _result;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecuteCommandCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="result">The result of the command.</param>
        /// <param name="error">The error that occurred during the execution, if any.</param>
        /// <param name="cancelled">A value indicating whether the execution was cancelled.</param>
        /// <param name="userState">The state passed to the execution, the query.</param>
        public ExecuteCommandCompletedEventArgs(IResult result, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _result = result;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the result of the command. On an error or a cancel it is the empty result the command reported.
        /// </summary>
        public IResult Result
        {
            get
            {
                return _result;
            }
        }

        #endregion Properties
    }
}
