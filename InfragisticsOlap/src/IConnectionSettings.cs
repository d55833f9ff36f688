namespace Infragistics.Olap
{
    /// <summary>
    /// Marks the settings a user gives to reach an OLAP source. The runtime type of the settings
    /// selects, in every <see cref="OlapContainer{T}"/>, the composition that builds the parts
    /// working with them.
    /// </summary>
    public interface IConnectionSettings
    {
    }
}
