using System;
using System.ComponentModel;
using Infragistics.Olap.Data.Base;

namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Provides data for the event that occurs when loading the cubes has completed.
    /// </summary>
    public class LoadCubesCompletedEventArgs : AsyncCompletedEventArgs
    {
        #region Fields

        private readonly OlapSchema _result;

        #endregion Fields

        #region Ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="LoadCubesCompletedEventArgs"/> class.
        /// </summary>
        /// <param name="schema">The schema holding the cubes of a database.</param>
        /// <param name="error">The error that occurred during the load, if any.</param>
        /// <param name="cancelled">A value indicating whether the load was cancelled.</param>
        /// <param name="userState">The state passed to the load.</param>
        public LoadCubesCompletedEventArgs(OlapSchema schema, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            _result = schema;
        }

        #endregion Ctors

        #region Properties

        /// <summary>
        /// Gets the schema holding the cubes of a database; on an error or a cancel it holds what was loaded, if anything.
        /// </summary>
        public OlapSchema Result
        {
            get
            {
                return _result;
            }
        }

        #endregion Properties
    }
}
