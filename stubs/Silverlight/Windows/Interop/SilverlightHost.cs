// Stand-in for Silverlight's System.Windows.Interop.SilverlightHost: the desktop host of a WPF application.
namespace System.Windows.Interop
{
	/// <summary>
	/// The host that shows the application, which <see cref="ApplicationExtensions"/> hands out as
	/// Application.Host.
	/// </summary>
	public sealed class SilverlightHost
	{
		private readonly Content _content = new Content();

		internal SilverlightHost()
		{
		}

		/// <summary>
		/// Gets the area the application's content is shown in.
		/// </summary>
		public Content Content
		{
			get { return _content; }
		}
	}
}
