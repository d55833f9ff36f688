// Stand-in for Silverlight's FocusManager.GetFocusedElement(): the element with keyboard focus.
namespace System.Windows.Input
{
	/// <summary>
	/// Gives <see cref="FocusManager"/> the parameterless GetFocusedElement it has in Silverlight.
	/// </summary>
	public static class FocusManagerExtensions
	{
		extension(FocusManager)
		{
			/// <summary>
			/// Gets the element that has keyboard focus, or null.
			/// </summary>
			public static object GetFocusedElement()
			{
				return Keyboard.FocusedElement;
			}
		}
	}
}
