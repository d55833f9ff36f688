namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps a Xmla property.
    /// </summary>
    public class XmlaPropertyType
    {
        /// <summary>
        /// The type attribute name.
        /// </summary>
        public const string TypeAttributeName = "type";

        /// <summary>
        /// Initializes a new instance of <see cref="XmlaPropertyType"/>.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The type.</param>
        public XmlaPropertyType(string name, string type)
        {
            // The type is kept as a raw string and is never parsed.
            Name = name;
            PropertyType = type;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the property type.
        /// </summary>
        public string PropertyType { get; private set; }
    }
}
