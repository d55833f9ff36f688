/// <summary>
///   Represents collection of localisable strings from the current assembly.
/// </summary>
internal static class SR
{
    
    private static System.Resources.ResourceManager _ResourceManager;
    
    private static System.Resources.ResourceManager ResourceManager {
        get {
            return _ResourceManager;
        }
        set {
            _ResourceManager = value;
        }
    }
    
    /// <summary>
    /// Initializes the <see cref="SR"/> class.
    /// </summary>
    static SR() {
        object[] attributes = typeof(SR).Assembly.GetCustomAttributes(typeof(Infragistics.StringResourceLocationAttribute), true);
        Infragistics.StringResourceLocationAttribute stringResourceLocationAttribute = attributes[0] as Infragistics.StringResourceLocationAttribute;
        ResourceManager = new System.Resources.ResourceManager(stringResourceLocationAttribute.Location, typeof(SR).Assembly);
    }
    
    /// <summary>
    /// Gets the localised string value.
    /// </summary>
    /// <param name="resourceName">Name of the localisable string resource.</param>
    /// <returns>Returns the localised string of null if not found.</returns>
    internal static string GetString(string resourceName) {
        return ResourceManager.GetString(resourceName);
    }
}
