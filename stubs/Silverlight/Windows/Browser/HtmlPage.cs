// Stand-in for Silverlight's System.Windows.Browser.HtmlPage: on the desktop the page is the shell's browser.
namespace System.Windows.Browser
{
	/// <summary>
	/// Gives access to the browser that shows the application's links.
	/// </summary>
	public static class HtmlPage
	{
		private static readonly HtmlWindow _window = new HtmlWindow();

		/// <summary>
		/// Gets the browser window that links are opened in.
		/// </summary>
		public static HtmlWindow Window
		{
			get { return _window; }
		}
	}
}
