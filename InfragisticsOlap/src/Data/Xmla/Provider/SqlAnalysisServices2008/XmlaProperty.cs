namespace Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008
{
    /// <summary>
    /// Wraps the xmla properties.
    /// </summary>
    public class XmlaProperty
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaProperty"/> type.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public XmlaProperty(string name, string value)
        {
            // The name is the element's local name only, so the namespace is dropped.
            Name = name;
            Value = value;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the value.
        /// </summary>
        public string Value { get; private set; }
    }
}
