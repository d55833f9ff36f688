namespace Infragistics.Olap.Data.Xmla
{
    /// <summary>
    /// Represents an OLAP database available on the connected server.
    /// </summary>
    public interface IDatabase : IOlapElement
    {
        /// <summary>
        /// Gets the description of the database.
        /// </summary>
        string Description { get; }
    }
}
