namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents a measure of a cube.
    /// </summary>
    public interface IMeasure : IOlapElement
    {
    }
}
