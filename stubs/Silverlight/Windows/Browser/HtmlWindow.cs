// Stand-in for Silverlight's System.Windows.Browser.HtmlWindow: Navigate hands the address to the shell's browser.
using System.Diagnostics;

namespace System.Windows.Browser
{
	/// <summary>
	/// The browser window that <see cref="HtmlPage.Window"/> returns.
	/// </summary>
	public sealed class HtmlWindow
	{
		internal HtmlWindow()
		{
		}

		/// <summary>
		/// Opens the given address. A desktop application has no frames of its own, so every target
		/// ("_blank", "_self" or a frame name) opens the address in the shell's default browser.
		/// </summary>
		/// <param name="navigateToUri">The address to open; a relative one is taken against the application's folder.</param>
		/// <param name="target">The frame the page asked for.</param>
		/// <returns>The window that shows the address.</returns>
		public HtmlWindow Navigate(Uri navigateToUri, string target)
		{
			if (navigateToUri == null)
			{
				throw new ArgumentNullException("navigateToUri");
			}

			Uri address = navigateToUri.IsAbsoluteUri ? navigateToUri : new Uri(new Uri(AppDomain.CurrentDomain.BaseDirectory), navigateToUri);
			Process.Start(new ProcessStartInfo(address.AbsoluteUri) { UseShellExecute = true });
			return this;
		}
	}
}
