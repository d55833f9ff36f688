namespace Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents a tuple of members returned by or sent to an Analysis Services server.
    /// </summary>
    public class Tuple : Base.Tuple
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tuple"/> class.
        /// </summary>
        /// <param name="members">The members of the tuple.</param>
        public Tuple(OlapElementCollection<IMember> members)
            : base(members)
        {
        }
    }
}
