namespace Infragistics
{
    /// <summary>
    /// Provides access to the localisable strings of the current assembly.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Gets the localised string value.
        /// </summary>
        /// <param name="resourceName">Name of the localisable string resource.</param>
        /// <returns>Returns the localised string or null if not found.</returns>
        public static string GetString(string resourceName)
        {
            // Returns null when the resource manager has no entry for the name, so callers that
            // format the result must cope with a null message.
            return global::SR.GetString(resourceName);
        }
    }
}
