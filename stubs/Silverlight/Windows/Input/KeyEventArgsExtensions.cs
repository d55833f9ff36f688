// Stand-in for Silverlight's KeyEventArgs.PlatformKeyCode: the platform's (Win32) virtual-key code of the key.
namespace System.Windows.Input
{
	/// <summary>
	/// Gives <see cref="KeyEventArgs"/> the PlatformKeyCode it has in Silverlight.
	/// </summary>
	public static class KeyEventArgsExtensions
	{
		extension(KeyEventArgs e)
		{
			/// <summary>
			/// Gets the Win32 virtual-key code of the key.
			/// </summary>
			public int PlatformKeyCode
			{
				get { return KeyInterop.VirtualKeyFromKey(e.Key); }
			}
		}
	}
}
