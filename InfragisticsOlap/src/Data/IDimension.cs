namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a dimension of a cube.
    /// </summary>
    public interface IDimension : IOlapElement
    {
        /// <summary>
        /// Gets the hierarchies of the dimension.
        /// </summary>
        OlapElementCollection<IHierarchy> Hierarchies { get; }
    }
}
