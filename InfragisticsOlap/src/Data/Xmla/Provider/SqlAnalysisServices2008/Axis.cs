using System.Collections.Generic;

namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Represents an Axis element of the Xmla response.
    /// </summary>
    public class Axis
    {
        /// <summary>
        /// The tag name that the deserializer uses.
        /// </summary>
        public const string TagName = "Axis";

        /// <summary>
        /// The name of the name attribute.
        /// </summary>
        public const string NameAttribute = "name";

        /// <summary>
        /// Initializes a new instance of <see cref="Axis"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="setTypes">The sets of tuples.</param>
        public Axis(string name, IEnumerable<ISetType> setTypes)
        {
            // Name comes from the optional name attribute, so it is null when the attribute is
            // absent.
            Name = name;
            // When built by the deserializer this is a deferred query of Tuples elements,
            // re-evaluated each time it is enumerated.
            SetTypes = setTypes;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the set types.
        /// </summary>
        public IEnumerable<ISetType> SetTypes { get; private set; }
    }
}
