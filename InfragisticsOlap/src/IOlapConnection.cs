namespace Infragistics.Olap
{
    /// <summary>
    /// Marks a connection to an OLAP source, built from <see cref="IConnectionSettings"/> and handed
    /// to the data provider and the commands.
    /// </summary>
    public interface IOlapConnection
    {
    }
}
