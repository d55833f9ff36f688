// Stand-in for Silverlight's Application.RootVisual and Application.Host: on the desktop the root visual is the main window, and the host is the desktop, which never zooms the content.
using System.Windows.Interop;

namespace System.Windows
{
	/// <summary>
	/// Gives <see cref="Application"/> the members it has in Silverlight.
	/// </summary>
	public static class ApplicationExtensions
	{
		private static readonly SilverlightHost _host = new SilverlightHost();

		extension(Application application)
		{
			/// <summary>
			/// Gets the root of the application's visual tree: its main window, or null when there is
			/// no application or no main window yet.
			/// </summary>
			public UIElement RootVisual
			{
				get { return application == null ? null : application.MainWindow; }
			}

			/// <summary>
			/// Gets the host that shows the application.
			/// </summary>
			public SilverlightHost Host
			{
				get { return _host; }
			}
		}
	}
}
