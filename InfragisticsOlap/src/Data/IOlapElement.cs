namespace Infragistics.Olap.Data
{
    /// <summary>
    /// Represents an element of the OLAP metadata: a database, cube, dimension, hierarchy, level,
    /// measure or member.
    /// </summary>
    public interface IOlapElement
    {
        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the unique name of the element, by which it is looked up and addressed in queries.
        /// </summary>
        string UniqueName { get; }

        /// <summary>
        /// Gets the caption shown for the element.
        /// </summary>
        string Caption { get; }
    }
}
