// Stand-in for Silverlight's Control.TabNavigation: WPF keeps it in the KeyboardNavigation.TabNavigation attached property.
using System.Windows.Input;

namespace System.Windows.Controls
{
	/// <summary>
	/// Gives <see cref="Control"/> the TabNavigation property it has in Silverlight.
	/// </summary>
	public static class ControlExtensions
	{
		extension(Control control)
		{
			/// <summary>
			/// Gets or sets how Tab moves the focus through the control and its children.
			/// </summary>
			public KeyboardNavigationMode TabNavigation
			{
				get { return KeyboardNavigation.GetTabNavigation(control); }
				set { KeyboardNavigation.SetTabNavigation(control, value); }
			}
		}
	}
}
