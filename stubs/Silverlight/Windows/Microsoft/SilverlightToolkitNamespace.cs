// Stand-in for the Silverlight Toolkit's Microsoft.Windows namespace, which the grid imports and takes nothing from.
namespace Microsoft.Windows
{
	/// <summary>
	/// Makes the namespace exist, so that its using directives compile.
	/// </summary>
	internal static class SilverlightToolkitNamespace
	{
	}
}
