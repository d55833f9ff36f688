// Stand-in for the XMLA server: the error of a request the stand-in cannot answer, sent back as a SOAP fault.
using System;

namespace StandIn
{
    /// <summary>
    /// A request the stand-in cannot answer: an unknown request type, catalog, cube or member, MDX outside the
    /// subset it evaluates, or a malformed message.
    /// </summary>
    public sealed class StandInException : Exception
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInException"/> class.
        /// </summary>
        /// <param name="code">A short code naming the kind of error, e.g. QuerySyntax or UnknownCube.</param>
        /// <param name="message">The text that says what was wrong.</param>
        public StandInException(string code, string message)
            : base(message)
        {
            Code = code;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the short code naming the kind of error.
        /// </summary>
        public string Code { get; private set; }

        #endregion
    }
}
