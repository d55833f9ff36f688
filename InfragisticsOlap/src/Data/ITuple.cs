namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents an ordered combination of members, one from each hierarchy of a set.
    /// </summary>
    public interface ITuple
    {
        /// <summary>
        /// Gets the members of the tuple.
        /// </summary>
        OlapElementCollection<IMember> Members { get; }
    }
}
