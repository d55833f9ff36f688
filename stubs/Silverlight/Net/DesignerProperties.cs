// Stand-in for Silverlight's System.ComponentModel.DesignerProperties: outside a designer host the
// code never runs in a design tool.
namespace System.ComponentModel
{
    /// <summary>
    /// Provides the design-time state of the application.
    /// </summary>
    public static class DesignerProperties
    {
        /// <summary>
        /// Gets whether the code runs inside a design tool.
        /// </summary>
        public static bool IsInDesignTool
        {
            get { return false; }
        }
    }
}
