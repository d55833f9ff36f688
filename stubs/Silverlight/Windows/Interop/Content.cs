// Stand-in for Silverlight's System.Windows.Interop.Content: the content area of the desktop host.
namespace System.Windows.Interop
{
	/// <summary>
	/// The area of the host that shows the application's content.
	/// </summary>
	public sealed class Content
	{
		internal Content()
		{
		}

		/// <summary>
		/// Gets how much the host zooms the content. A browser zooms a page's plug-in; a desktop
		/// window shows its content in device-independent units at full size, so positions and sizes
		/// taken from the layout are already the ones shown, and the factor is 1.
		/// </summary>
		public double ZoomFactor
		{
			get { return 1d; }
		}
	}
}
